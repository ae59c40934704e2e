namespace ZalvoRo.Models;

/// <summary>
/// Groups the optional effects for a text style. With no constructor, each effect stays null until
/// assigned, and TextStyle.Reset sets the whole object back to null.
/// </summary>
public class TextEffect
{
    /// <summary>
    ///     Gets or sets the shadow effect.
    /// </summary>
    public Shadow ShadowEffect { get; set; }

    /// <summary>
    ///     Gets or sets the text outline effect.
    /// </summary>
    public TextOutlineEffect TextOutlineEffect { get; set; }

    /// <summary>
    ///     Gets or sets the glow effect.
    /// </summary>
    public Glow GlowEffect { get; set; }

    /// <summary>
    ///     Gets or sets the reflection effect.
    /// </summary>
    public Reflection ReflectionEffect { get; set; }

    /// <summary>
    ///     Gets or sets the 3D effect.
    /// </summary>
    public Effect3D Effect3D { get; set; }

    /// <summary>
    ///     Gets or sets the gradient effect.
    /// </summary>
    public Gradient GradientEffect { get; set; }
}
