using UnityEngine;

/// <summary>
/// An Inspector heading over a group of fields.
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute(string title)
    {
        this.title = title;
    }
}
