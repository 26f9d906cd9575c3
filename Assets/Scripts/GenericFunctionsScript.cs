using System.Globalization;

/// <summary>
/// Text helpers for money and time shown in the menu and the race.
/// </summary>
public class GenericFunctionsScript
{
    /// <summary>
    /// Groups thousands with the separator, e.g. 12345 with "." gives "12.345".
    /// </summary>
    public static string AddSeparatorInInt(int value, string separator)
    {
        return value.ToString("#,0", new NumberFormatInfo { NumberGroupSeparator = separator });
    }

    /// <summary>
    /// Milliseconds as m:ss, e.g. 18000 gives "0:18".
    /// </summary>
    public static string ConvertTimeToStringMSS(int milliseconds)
    {
        return (milliseconds / 60000) + ":" + (milliseconds / 1000 % 60).ToString("00");
    }
}
