/*
 * Serializable data tying a buy button and price label to the money and item type it grants.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable()]
public class Product
{
    public Button buyButton;
    public Text priceText;

    public int moneyToAdd;
    public MarketManager.ItemTypes itemType;

    [HideInInspector]
    public string productId;
}
