using System;

namespace ZalvoRo.Models.Enums;

/// <summary>
/// Represents an attribute used to associate a hexadecimal value with an enum field.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class HexValueAttribute : Attribute
{
    /// <summary>
    /// Gets or sets the hexadecimal value.
    /// </summary>
    public string HexValue { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="HexValueAttribute"/> class.
    /// </summary>
    /// <param name="hexValue">The hexadecimal value.</param>
    public HexValueAttribute(string hexValue)
    {
        // Kept exactly as given; this constructor does not check the string's format.
        HexValue = hexValue;
    }
}
