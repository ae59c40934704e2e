#region

using ZalvoRo.Extensions;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;
using ZalvoRo.Models.Properties;

#endregion

namespace ZalvoRo.Models;

/// <summary>
/// Character settings for a run of text. Reset sets the plain flags to false and most nullable or
/// reference members to null.
/// </summary>
public class TextStyle : DocumentStyle, ITextStyle
{
    /// <summary>
    /// Gets or sets the font of the text.
    /// </summary>
    public Font TextFont { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is bold.
    /// </summary>
    public bool IsBold { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is italic.
    /// </summary>
    public bool IsItalic { get; set; }

    /// <summary>
    /// Gets or sets the color of the text.
    /// </summary>
    public Color Color { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is displayed in capital letters.
    /// </summary>
    public bool Caps { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether the text is displayed in small capital letters.
    /// </summary>
    public bool SmallCaps { get; set; }

    /// <summary>
    /// Gets or sets the strike value of the text.
    /// </summary>
    public StrikeValue? Strike { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text has an outline.
    /// </summary>
    public bool Outline { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text has a shadow.
    /// </summary>
    public bool Shadow { get; set; }

    /// <summary>
    /// Gets or sets the shading of the text.
    /// </summary>
    public Shading Shading { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is embossed.
    /// </summary>
    public bool Emboss { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is imprinted.
    /// </summary>
    public bool Imprint { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is marked as no proof.
    /// </summary>
    public bool NoProof { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is snapped to the grid.
    /// </summary>
    public bool SnapToGrid { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is vanishing.
    /// </summary>
    public bool Vanish { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text is hidden from web browsers.
    /// </summary>
    public bool WebHidden { get; set; }

    /// <summary>
    /// Gets or sets the character spacing value of the text.
    /// </summary>
    public int? Spacing { get; set; }

    /// <summary>
    /// Gets or sets the character scale value of the text.
    /// </summary>
    public int? CharacterScale { get; set; }

    /// <summary>
    /// Gets or sets the kerning value of the text.
    /// </summary>
    public int? Kern { get; set; }

    /// <summary>
    /// Gets or sets the vertical position of the text.
    /// </summary>
    public double? VerticalPosition { get; set; }

    /// <summary>
    /// Gets or sets the underline style of the text.
    /// </summary>
    public Underline Underline { get; set; }

    /// <summary>
    /// Gets or sets the text effect of the text.
    /// </summary>
    public TextEffect TextEffect { get; set; }

    /// <summary>
    /// Gets or sets the vertical alignment of the text.
    /// </summary>
    public VerticalPositionValues? VerticalTextAlignment { get; set; }

    /// <summary>
    /// Gets or sets the emphasis style of the text.
    /// </summary>
    public EmphasisMarkValues? Emphasis { get; set; }

    /// <summary>
    /// Gets or sets the language of the text.
    /// </summary>
    public string Languages { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the text spec vanish is enabled.
    /// </summary>
    public bool SpecVanish { get; set; }
    /// <summary>
    /// Going through Reset keeps a new style identical to a reset one.
    /// </summary>
    public TextStyle() => Reset();

    /// Resets the consumer style to its default settings.
    /// <returns>
    /// The current instance of the <see cref="TextStyle" /> class.
    /// </returns>
    public TextStyle Reset() {
        // Reset assigns every member below. It returns this so calls can be chained.
        TextFont            = null;
        IsBold              = false;
        IsItalic            = false;
        Caps                = false;
        SmallCaps           = false;
        // Strike gets StrikeValue.None rather than null, although the property is nullable.
        Strike              = StrikeValue.None;
        Outline             = false;
        Shadow              = false;
        Shading             = null;
        Emboss              = false;
        Imprint             = false;
        NoProof             = false;
        SnapToGrid          = false;
        Vanish              = false;
        WebHidden           = false;
        Color               = null;
        Spacing             = null;
        CharacterScale      = null;
        Kern                = null;
        VerticalPosition    = null;
        Underline           = null;
        TextEffect          = null;
        VerticalTextAlignment    = null;
        Emphasis            = null;
        // Languages is set to Strings.x_none, not to null.
        Languages           = Strings.x_none;
        SpecVanish          = false;

        return this;
    }

    /// Clones the current instance of the <see cref="TextStyle"/> class.
    /// /// <returns>A clone of the current instance of the <see cref="TextStyle"/> class.</returns>
    public TextStyle Clone() => ObjectExtensions.DeepClone<TextStyle>(this);
}
