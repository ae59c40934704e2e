namespace ZalvoRo.Models.Enums;

/// <summary>
/// Mirrors DocumentFormat.OpenXml.Wordprocessing.ShadingPatternValues: it holds the member names of
/// that enum, in its order, and the reader and writer convert between the two by name.
/// </summary>
public enum ShadingPatternValues
{
    /// <summary>
    /// Nil is 0 and so the default. The Percent steps are not regular: Percent12, Percent37,
    /// Percent62 and Percent87 sit among the steps of five, and none may be dropped, since
    /// conversion goes by name.
    /// </summary>
    Nil,
    Clear,
    Solid,
    HorizontalStripe,
    VerticalStripe,
    ReverseDiagonalStripe,
    DiagonalStripe,
    HorizontalCross,
    DiagonalCross,
    ThinHorizontalStripe,
    ThinVerticalStripe,
    ThinReverseDiagonalStripe,
    ThinDiagonalStripe,
    ThinHorizontalCross,
    ThinDiagonalCross,
    Percent5,
    Percent10,
    Percent12,
    Percent15,
    Percent20,
    Percent25,
    Percent30,
    Percent35,
    Percent37,
    Percent40,
    Percent45,
    Percent50,
    Percent55,
    Percent60,
    Percent62,
    Percent65,
    Percent70,
    Percent75,
    Percent80,
    Percent85,
    Percent87,
    Percent90,
    Percent95
}
