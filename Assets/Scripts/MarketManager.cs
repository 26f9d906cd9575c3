public class MarketManager
{
    /// <summary>
    /// What a market Product gives: money, or all the cars.
    /// </summary>
    public enum ItemTypes
    {
        Money,
        AllCars
    }
}
