using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2010.Word;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Office2010 = DocumentFormat.OpenXml.Office2010;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using Shadow = DocumentFormat.OpenXml.Wordprocessing.Shadow;
using Color = ZalvoRo.Models.Color;
using Font = ZalvoRo.Models.Font;
using ParagraphStyle = ZalvoRo.Models.ParagraphStyle;
using TextStyle = ZalvoRo.Models.TextStyle;
using Gradient = ZalvoRo.Models.Gradient;
using Bevel = ZalvoRo.Models.Bevel;
using Container = ZalvoRo.Models.Container;
using Units = ZalvoRo.Models.Enums.Units;
using ColorTypeValues = ZalvoRo.Models.Enums.ColorTypeValues;
using StrikeValue = ZalvoRo.Models.Enums.StrikeValue;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Stateless extension methods. Most converters write a property only when the model has a
    /// value for it, so an unset model field produces no element rather than a default one.
    /// </summary>
    internal static class OpenXmlConversionExtensions
    {
        public static ParagraphProperties ToParagraphProperties(this ParagraphStyle DetailsAboutParagraphStyle)
        {
            ParagraphProperties paragraphProperties = new ParagraphProperties();
            // An empty StyleId still passes this check and is written as an empty style reference;
            // only null leaves the element out.
            if (DetailsAboutParagraphStyle.StyleId != null)
            {
                ParagraphStyleId paragraphStyleId = new ParagraphStyleId()
                    { Val = DetailsAboutParagraphStyle.StyleId };
                paragraphProperties.ParagraphStyleId = paragraphStyleId;
            }

            // Before, After and Line are written as text from the model values; unset values and
            // an unset line rule are left out.
            if (DetailsAboutParagraphStyle.SpacingBetweenLines != null)
            {
                paragraphProperties.SpacingBetweenLines = (new SpacingBetweenLines()
                {
                    After = DetailsAboutParagraphStyle.SpacingBetweenLines.After is int after ? (StringValue)after.ToString() : null,
                    Before = DetailsAboutParagraphStyle.SpacingBetweenLines.Before is int before ? (StringValue)before.ToString() : null,
                    AfterLines = DetailsAboutParagraphStyle.SpacingBetweenLines.AfterLines,
                    Line = DetailsAboutParagraphStyle.SpacingBetweenLines.Line is int line ? (StringValue)line.ToString() : null,
                    BeforeLines = DetailsAboutParagraphStyle.SpacingBetweenLines.BeforeLines,
                    BeforeAutoSpacing = DetailsAboutParagraphStyle.SpacingBetweenLines.BeforeAutoSpacing,
                    AfterAutoSpacing = DetailsAboutParagraphStyle.SpacingBetweenLines.AfterAutoSpacing,
                    LineRule = DetailsAboutParagraphStyle.SpacingBetweenLines.LineRule?.ToString().ToEnum<LineSpacingRuleValues>()
                });
            }

            // The outer check guards .Value against null, and the inner one keeps false from
            // producing an element, so false and null give identical output. The blocks below
            // repeat this pattern.
            if (DetailsAboutParagraphStyle.AdjustRightIndent != null)
            {
                if (DetailsAboutParagraphStyle.AdjustRightIndent.Value)
                {
                    paragraphProperties.AdjustRightIndent = new AdjustRightIndent();
                }
            }

            // AutoSpaceLatinAndEast is written as AutoSpaceDE, the element for automatic spacing
            // between Latin and East Asian text.
            if (DetailsAboutParagraphStyle.AutoSpaceLatinAndEast != null)
            {
                if (DetailsAboutParagraphStyle.AutoSpaceLatinAndEast.Value)
                {
                    paragraphProperties.AutoSpaceDE = new AutoSpaceDE();
                }
            }

            // AutoSpaceEastAndNumbers maps to AutoSpaceDN, the spacing adjustment between East
            // Asian text and numbers.
            if (DetailsAboutParagraphStyle.AutoSpaceEastAndNumbers != null)
            {
                if (DetailsAboutParagraphStyle.AutoSpaceEastAndNumbers.Value)
                {
                    paragraphProperties.AutoSpaceDN = new AutoSpaceDN();
                }
            }

            // RightToLeft maps to BiDi, which sets the paragraph's reading order to right to left.
            if (DetailsAboutParagraphStyle.RightToLeft != null)
            {
                if (DetailsAboutParagraphStyle.RightToLeft.Value)
                {
                    paragraphProperties.BiDi = new BiDi();
                }
            }

            if (DetailsAboutParagraphStyle.ContextualSpacing != null)
            {
                if (DetailsAboutParagraphStyle.ContextualSpacing.Value)
                {
                    paragraphProperties.ContextualSpacing = new ContextualSpacing();
                }
            }


            // Every distance is requested in twips; unset ones are left out. The character-based
            // variants are cast to int, which drops any fractional part.
            if (DetailsAboutParagraphStyle.Indentation != null)
            {
                paragraphProperties.Indentation = (new Indentation()
                {
                    Start = DetailsAboutParagraphStyle.Indentation.GetStart(Units.Twips) is double start ? (StringValue)start.ToString() : null,
                    StartCharacters = DetailsAboutParagraphStyle.Indentation.GetStartCharacters(Units.Twips) is double startCharacters ? (int)startCharacters : null,
                    End = DetailsAboutParagraphStyle.Indentation.GetEnd(Units.Twips) is double end ? (StringValue)end.ToString() : null,
                    EndCharacters = DetailsAboutParagraphStyle.Indentation.GetEndCharacters(Units.Twips) is double endCharacters ? (int)endCharacters : null,
                    Right = DetailsAboutParagraphStyle.Indentation.GetRight(Units.Twips) is double right ? (StringValue)right.ToString() : null,
                    RightChars = DetailsAboutParagraphStyle.Indentation.GetRightChars(Units.Twips) is double rightChars ? (int)rightChars : null,
                    Left = DetailsAboutParagraphStyle.Indentation.GetLeft(Units.Twips) is double left ? (StringValue)left.ToString() : null,
                    LeftChars = DetailsAboutParagraphStyle.Indentation.GetLeftChars(Units.Twips) is double leftChars ? (int)leftChars : null,
                    Hanging = DetailsAboutParagraphStyle.Indentation.GetHanging(Units.Twips) is double hanging ? (StringValue)hanging.ToString() : null,
                    HangingChars = DetailsAboutParagraphStyle.Indentation.GetHangingChars(Units.Twips) is double hangingChars ? (int)hangingChars : null,
                    FirstLine = DetailsAboutParagraphStyle.Indentation.GetFirstLine(Units.Twips) is double firstLine ? (StringValue)firstLine.ToString() : null,
                    FirstLineChars = DetailsAboutParagraphStyle.Indentation.GetFirstLineChars(Units.Twips) is double firstLineChars ? (int)firstLineChars : null
                });
            }

            // The model value reaches JustificationValues only as its name string, through ToEnum.
            // The same name-based handoff is used for TextAlignment, LineRule, Emphasis and the
            // other enums in this file, so renaming a model member changes the string ToEnum
            // receives.
            if (DetailsAboutParagraphStyle.Justification != null)
            {
                paragraphProperties.Justification = (new Justification()
                    { Val = DetailsAboutParagraphStyle.Justification.Value.ToString().ToEnum<JustificationValues>() });
            }

            // KeepLinesOnPage maps to KeepLines, and KeepWithNextParagraph below maps to KeepNext.
            if (DetailsAboutParagraphStyle.KeepLinesOnPage != null)
            {
                if (DetailsAboutParagraphStyle.KeepLinesOnPage.Value)
                {
                    paragraphProperties.KeepLines = new KeepLines();
                }
            }

            if (DetailsAboutParagraphStyle.KeepWithNextParagraph != null)
            {
                if (DetailsAboutParagraphStyle.KeepWithNextParagraph.Value)
                {
                    paragraphProperties.KeepNext = new KeepNext();
                }
            }

            if (DetailsAboutParagraphStyle.Kinsoku != null)
            {
                if (DetailsAboutParagraphStyle.Kinsoku.Value)
                {
                    paragraphProperties.Kinsoku = new Kinsoku();
                }
            }

            if (DetailsAboutParagraphStyle.MirrorIndents != null)
            {
                if (DetailsAboutParagraphStyle.MirrorIndents.Value)
                {
                    paragraphProperties.MirrorIndents = new MirrorIndents();
                }
            }

            if (DetailsAboutParagraphStyle.OverflowPunctuation != null)
            {
                if (DetailsAboutParagraphStyle.OverflowPunctuation.Value)
                {
                    paragraphProperties.OverflowPunctuation = new OverflowPunctuation();
                }
            }

            if (DetailsAboutParagraphStyle.PageBreakBefore != null)
            {
                if (DetailsAboutParagraphStyle.PageBreakBefore.Value)
                {
                    paragraphProperties.PageBreakBefore = new PageBreakBefore();
                }
            }

            // ToParagraphBorders adds only the sides the model sets, so a Borders object with no
            // sides still yields an empty ParagraphBorders element.
            if (DetailsAboutParagraphStyle.Borders != null)
            {
                paragraphProperties.ParagraphBorders = DetailsAboutParagraphStyle.Borders.ToParagraphBorders();
            }

            // TextAlignment is the vertical alignment of text on a line. It therefore maps to
            // VerticalTextAlignmentValues, not to the horizontal Justification above.
            if (DetailsAboutParagraphStyle.TextAlignment != null)
            {
                paragraphProperties.TextAlignment = (new TextAlignment()
                { Val = DetailsAboutParagraphStyle.TextAlignment.Value.ToString().ToEnum<VerticalTextAlignmentValues>() });
            }

            if (DetailsAboutParagraphStyle.WordWrap != null)
            {
                if (DetailsAboutParagraphStyle.WordWrap.Value)
                {
                    paragraphProperties.WordWrap = new WordWrap();
                }
            }

            // OutlineLevel is passed straight through with no range check. Null is excluded above,
            // so a written element always carries the model's number.
            if (DetailsAboutParagraphStyle.OutlineLevel != null)
            {
                 paragraphProperties.OutlineLevel = (new OutlineLevel()
                 {
                     Val = DetailsAboutParagraphStyle.OutlineLevel
                 });
            }

            return paragraphProperties;
        }

        public static RunProperties ToRunProperties(this TextStyle DetailsAboutTextStyle)
        {
            RunProperties runProperties = new RunProperties();

            // An empty StyleId still writes a RunStyle; only null skips it.
            if (DetailsAboutTextStyle.StyleId != null)
            {
                RunStyle runStyle = new RunStyle() { Val = DetailsAboutTextStyle.StyleId };
                runProperties.RunStyle = runStyle;
            }

            // Bold and Italic are plain bools, so no explicit off value can be emitted here; false
            // simply writes nothing.
            if (DetailsAboutTextStyle.IsBold)
            {
                runProperties.Bold = new Bold();
            }

            if (DetailsAboutTextStyle.IsItalic)
            {
                runProperties.Italic = new Italic();
            }

            // The underline's colour, line type and theme values are all resolved in ToUnderline.
            if (DetailsAboutTextStyle.Underline != null)
            {
                runProperties.Underline = DetailsAboutTextStyle.Underline.ToUnderline();
            }

            // Font sizes are written with the model value's ToString, so the number passes through
            // in whatever unit the model holds. RunFonts is assigned whenever TextFont is set,
            // even if ToRunFonts finds no names or themes and returns an empty element.
            if (DetailsAboutTextStyle.TextFont != null)
            {
                if (DetailsAboutTextStyle.TextFont.FontSize != null)
                {
                    FontSize fontSize = new FontSize()
                        { Val = DetailsAboutTextStyle.TextFont.FontSize.ToString() };
                    runProperties.FontSize = fontSize;
                }


                // FontSizeComplexScript is the size used for complex-script runs. It is kept
                // separate from FontSize so that the two can differ.
                if (DetailsAboutTextStyle.TextFont.FontSizeComplexScript != null)
                {
                    FontSizeComplexScript fontSizeComplexScript = new FontSizeComplexScript()
                        { Val = DetailsAboutTextStyle.TextFont.FontSizeComplexScript.ToString() };
                    runProperties.FontSizeComplexScript = fontSizeComplexScript;
                }

                runProperties.RunFonts = DetailsAboutTextStyle.TextFont.ToRunFonts();
            }

            if (DetailsAboutTextStyle.Color != null)
            {
                // ToColorElement returns a Wordprocessing Color only for Standard and ThemeColor.
                // For a SchemaColor it returns a SchemeColor, which the as-cast turns into null,
                // so no run colour is set in that case.
                runProperties.Color = DetailsAboutTextStyle.Color.ToColorElement() as DocumentFormat.OpenXml.Wordprocessing.Color;
            }

            // Caps and SmallCaps are written with an explicit Val of true, while Vanish and
            // WebHidden further down use the bare element; both forms mean on.
            if (DetailsAboutTextStyle.Caps)
            {
                runProperties.Caps = new Caps() { Val = true };
            }

            if (DetailsAboutTextStyle.SmallCaps)
            {
                runProperties.SmallCaps = new SmallCaps() { Val = true };
            }

            // Strike and DoubleStrike are mutually exclusive here: the single model value picks
            // one element, and any other StrikeValue member adds neither.
            if (DetailsAboutTextStyle.Strike != null)
            {
                if (DetailsAboutTextStyle.Strike == StrikeValue.Strike)
                {
                    runProperties.Strike = new Strike();
                }
                else if (DetailsAboutTextStyle.Strike == StrikeValue.DoubleStrike)
                {
                    runProperties.DoubleStrike = new DoubleStrike();
                }
            }

            // Outline, Shadow, Emboss and Imprint each add their element with Val true when the
            // model bool is set. The Shadow here is the Wordprocessing one aliased at the top of
            // the file, not the Office 2010 shadow effect below.
            if (DetailsAboutTextStyle.Outline)
            {
                runProperties.Outline = new Outline() { Val = true };
            }

            if (DetailsAboutTextStyle.Shadow)
            {
                runProperties.Shadow = new Shadow() { Val = true };
            }

            // ToShading always writes a pattern and falls back to "auto" colours, so a set Shading
            // always produces Val, Color and Fill.
            if (DetailsAboutTextStyle.Shading != null)
            {
                runProperties.Shading = DetailsAboutTextStyle.Shading.ToShading();
            }

            if (DetailsAboutTextStyle.Emboss)
            {
                runProperties.Emboss = new Emboss() { Val = true };
            }

            // The emphasis mark kind is matched by name to EmphasisMarkValues.
            if (DetailsAboutTextStyle.Emphasis != null)
            {
                runProperties.Emphasis = new Emphasis() { Val = DetailsAboutTextStyle.Emphasis.Value.ToString().ToEnum<EmphasisMarkValues>() };
            }

            if (DetailsAboutTextStyle.Imprint)
            {
                runProperties.Imprint = new Imprint() { Val = true };
            }

            // NoProof and SnapToGrid below are written only when true, each with an explicit Val
            // of true.
            if (DetailsAboutTextStyle.NoProof)
            {
                runProperties.NoProof = new NoProof() { Val = true };
            }

            if (DetailsAboutTextStyle.SnapToGrid)
            {
                runProperties.SnapToGrid = new SnapToGrid() { Val = true };
            }

            // Vanish hides the run, and WebHidden below hides it only in web view; each is written
            // as the bare element.
            if (DetailsAboutTextStyle.Vanish)
            {
                runProperties.Vanish = new Vanish();
            }

            if (DetailsAboutTextStyle.WebHidden)
            {
                runProperties.WebHidden = new WebHidden();
            }

            // Only positive values are written, so zero and negative spacing both leave the
            // element out.
            if (DetailsAboutTextStyle.Spacing > 0)
            {
                runProperties.Spacing = new Spacing() { Val =
                    DetailsAboutTextStyle.Spacing };
            }

            // CharacterScale follows the same rule: zero or negative leaves the element out rather
            // than writing a scale of zero.
            if (DetailsAboutTextStyle.CharacterScale > 0)
            {
                runProperties.CharacterScale = new CharacterScale() { Val =
                    DetailsAboutTextStyle.CharacterScale };
            }

            // The greater-than-zero check also guards the uint cast below. A negative Kern never
            // reaches the cast, where it would otherwise wrap to a huge unsigned value.
            if (DetailsAboutTextStyle.Kern > 0)
            {
                runProperties.Kern = new Kern() { Val =
                    (uint)DetailsAboutTextStyle.Kern };
            }

            // VerticalTextAlignment is the superscript and subscript setting, so it maps to
            // VerticalPositionValues. It is not the paragraph TextAlignment.
            if (DetailsAboutTextStyle.VerticalTextAlignment != null)
            {
                runProperties.VerticalTextAlignment = new VerticalTextAlignment() { Val =
                    DetailsAboutTextStyle.VerticalTextAlignment.Value.ToString().ToEnum<VerticalPositionValues>() };
            }

            // The vertical position is written as the text of the model value, so a value of -6
            // becomes "-6".
            if (DetailsAboutTextStyle.VerticalPosition != null)
            {
                runProperties.Position = new Position() { Val = new StringValue
                    (DetailsAboutTextStyle.VerticalPosition.ToString()) };
            }

            // Languages is written from the model object's ToString, so Val holds whatever text
            // that method returns.
            if (DetailsAboutTextStyle.Languages != null)
            {
                runProperties.Languages = new Languages() { Val = new StringValue
                    (DetailsAboutTextStyle.Languages.ToString()) };
            }

            // OnOffValue.FromBoolean(true) gives the same on value as the true literals used
            // above.
            if (DetailsAboutTextStyle.SpecVanish)
            {
                runProperties.SpecVanish = new SpecVanish() { Val = OnOffValue.FromBoolean(true)};
            }

            // Each text effect is converted only if present. An empty TextEffect object adds
            // nothing. They are appended in the order the schema expects: glow, shadow,
            // reflection, outline, fill, 3D.
            if (DetailsAboutTextStyle.TextEffect != null)
            {
                if (DetailsAboutTextStyle.TextEffect.GlowEffect != null)
                {
                    // Each effect converter returns a new Office 2010 element. Append places it
                    // after all the Wordprocessing properties set above.
                    runProperties.Append(DetailsAboutTextStyle.TextEffect.GlowEffect.ToGlow());
                }

                if (DetailsAboutTextStyle.TextEffect.ShadowEffect != null)
                {
                    runProperties.Append(DetailsAboutTextStyle.TextEffect.ShadowEffect.ToShadow());
                }

                if (DetailsAboutTextStyle.TextEffect.ReflectionEffect != null)
                {
                    runProperties.Append(DetailsAboutTextStyle.TextEffect.ReflectionEffect.ToReflection());
                }
                
                if(DetailsAboutTextStyle.TextEffect.TextOutlineEffect!=null)
                {
                    runProperties.Append(DetailsAboutTextStyle.TextEffect.TextOutlineEffect.ToTextOutlineEffect());
                }

                if (DetailsAboutTextStyle.TextEffect.GradientEffect != null)
                {
                    runProperties.Append(DetailsAboutTextStyle.TextEffect.GradientEffect.ToFillTextEffect());
                }

                if (DetailsAboutTextStyle.TextEffect.Effect3D != null)
                {
                    runProperties.Append(DetailsAboutTextStyle.TextEffect.Effect3D.ToProperties3D());
                }
            }

            return runProperties;
        }


        /// <summary>
        /// Picks the element kind by ColorType. The return type is OpenXmlElement because the
        /// branches return different classes: a Wordprocessing Color for Standard and ThemeColor,
        /// and a DrawingML SchemeColor for SchemaColor. A null colour, or a ColorType outside these
        /// three, returns null, so callers must handle null.
        /// </summary>
        public static OpenXmlElement ToColorElement(this Color DetailsAboutColor)
        {
            if (DetailsAboutColor != null)
            {
                switch (DetailsAboutColor.ColorType)
                {
                    // Standard colours carry only the hex value from ToWordprocessingColor, with
                    // no alpha.
                    case ColorTypeValues.Standard:
                        return DetailsAboutColor.ToWordprocessingColor();
                    // The theme case has no hex value: the required value is "auto", and the
                    // ThemeColor beside it decides the colour.
                    case ColorTypeValues.ThemeColor:
                        return new DocumentFormat.OpenXml.Wordprocessing.Color()
                        {
                            Val = "auto",
                            ThemeColor = DetailsAboutColor.ToThemeColorValue()
                        };
                    // The SchemeColor carries the alpha and modulation children that ToSchemeColor
                    // adds.
                    case ColorTypeValues.SchemaColor:
                        return DetailsAboutColor.ToSchemeColor();
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the model's ThemeColorValue to ThemeColorValues by name. It is used for run
        /// colours and for underline theme colours.
        /// </summary>
        public static ThemeColorValues ToThemeColorValue(this Color DetailsAboutThemeColor)
        {
            return DetailsAboutThemeColor.ThemeColorValue.ToString().ToEnum<ThemeColorValues>();
        }

       

        #region DocumentFormat.OpenXml.Wordprocessing

     

        /// <summary>
        /// Builds an Underline, setting each attribute only when the model has it. Color takes
        /// ColorValue directly, without looking at the colour's ColorType. Shade and tint are
        /// written as two-digit uppercase hex: a ThemeShade of 191 becomes "BF", and a ThemeTint of
        /// 64 is cast to int and becomes "40". Values above 255 give three digits.
        /// </summary>
        public static Underline ToUnderline(this ZalvoRo.Models.Underline DetailsAboutUnderline)
        {
            Underline underline = new Underline();

            if (DetailsAboutUnderline.Color != null)
            {
                underline.Color = DetailsAboutUnderline.Color.ColorValue;
            }

            // A null LineValue leaves Val unset, so no underline type is written.
            if (DetailsAboutUnderline.LineValue != null)
            {
                underline.Val = DetailsAboutUnderline.LineValue.Value.ToString().ToEnum<UnderlineValues>();
            }

            if (DetailsAboutUnderline.ThemeColor != null)
            {
                underline.ThemeColor = DetailsAboutUnderline.ThemeColor.ToThemeColorValue();
            }

            if (DetailsAboutUnderline.ThemeShade != null)
            {
                underline.ThemeShade = DetailsAboutUnderline.ThemeShade.Value.ToString("X2");
            }

            if (DetailsAboutUnderline.ThemeTint != null)
            {
                underline.ThemeTint = ((int)DetailsAboutUnderline.ThemeTint.Value).ToString("X2");
            }

            return underline;
        }

        /// <summary>
        /// Maps the font names and themes onto RunFonts. FontFamily fills the Ascii slot only. Null
        /// or empty names are skipped, and the theme fonts are set independently of the names, by
        /// their XML text (majorHAnsi), which is what the model's theme font names hold.
        /// </summary>
        public static RunFonts ToRunFonts(this Font DetailsAboutFont)
        {
            RunFonts runFonts = new RunFonts();

            if (!String.IsNullOrEmpty(DetailsAboutFont.FontFamily))
            {
                runFonts.Ascii = DetailsAboutFont.FontFamily;
            }

            if (!String.IsNullOrEmpty(DetailsAboutFont.HighAnsi))
            {
                runFonts.HighAnsi = DetailsAboutFont.HighAnsi;
            }

            if (!String.IsNullOrEmpty(DetailsAboutFont.ComplexScript))
            {
                runFonts.ComplexScript = DetailsAboutFont.ComplexScript;
            }

            if (!String.IsNullOrEmpty(DetailsAboutFont.EastAsia))
            {
                runFonts.EastAsia = DetailsAboutFont.EastAsia;
            }

            if (DetailsAboutFont.AsciiTheme != null)
            {
                runFonts.AsciiTheme = new EnumValue<ThemeFontValues> { InnerText = DetailsAboutFont.AsciiTheme.Value.ToString() };
            }

            if (DetailsAboutFont.ComplexScriptTheme != null)
            {
                runFonts.ComplexScriptTheme = new EnumValue<ThemeFontValues> { InnerText = DetailsAboutFont.ComplexScriptTheme.Value.ToString() };
            }

            if (DetailsAboutFont.EastAsiaTheme != null)
            {
                runFonts.EastAsiaTheme = new EnumValue<ThemeFontValues> { InnerText = DetailsAboutFont.EastAsiaTheme.Value.ToString() };
            }

            if (DetailsAboutFont.HighAnsiTheme != null)
            {
                runFonts.HighAnsiTheme = new EnumValue<ThemeFontValues> { InnerText = DetailsAboutFont.HighAnsiTheme.Value.ToString() };
            }

            return runFonts;
        }

        /// <summary>
        /// Builds a Shading whose Val, Color and Fill are always present: the pattern starts as
        /// Clear, and each colour falls back to "auto" when its ColorValue is null. The model's
        /// Color and Fill objects are dereferenced without a check, so both must be set. Theme
        /// attributes are added only when given.
        /// </summary>
        public static Shading ToShading(this ZalvoRo.Models.Shading DetailsAboutShading)
        {
            Shading shading = new Shading() { Val = ShadingPatternValues.Clear };

            if (DetailsAboutShading.Color.ColorValue != null)
            {
                shading.Color = DetailsAboutShading.Color.ColorValue;
            }
            else
            {
                shading.Color = "auto";
            }

            if (DetailsAboutShading.Fill.ColorValue != null)
            {
                shading.Fill = DetailsAboutShading.Fill.ColorValue;
            }
            else
            {
                shading.Fill = "auto";
            }

            // ThemeFillShade is read from a colour object's ColorValue string rather than from a
            // number, so its text is written as held.
            if (DetailsAboutShading.ThemeFillShade != null)
            {
                shading.ThemeFillShade = DetailsAboutShading.ThemeFillShade.ColorValue;
            }

            // ThemeFill and ThemeColor are matched by their ThemeColorValue name to
            // ThemeColorValues.
            if (DetailsAboutShading.ThemeFill != null)
            {
                shading.ThemeFill = DetailsAboutShading.ThemeFill.ThemeColorValue.ToString().ToEnum<ThemeColorValues>();
            }

            if (DetailsAboutShading.ThemeColor != null)
            {
                shading.ThemeColor =
                    DetailsAboutShading.ThemeColor.ThemeColorValue.ToString().ToEnum<ThemeColorValues>();
            }

            // The tint strings are written as given, with none of the hex formatting ToUnderline
            // applies.
            if (DetailsAboutShading.ThemeTint != null)
            {
                shading.ThemeTint = new StringValue(DetailsAboutShading.ThemeTint);
            }

            if (DetailsAboutShading.ThemeFillTint != null)
            {
                shading.ThemeFillTint = new StringValue(DetailsAboutShading.ThemeFillTint);
            }

            // The shading pattern is matched to the markup enum by its name. Without one the
            // required pattern stays Clear, which shows the fill alone.
            if (DetailsAboutShading.ShadingPattern.HasValue)
            {
                shading.Val = DetailsAboutShading.ShadingPattern.ToString().ToEnum<ShadingPatternValues>();
            }

            return shading;
        }

        #endregion

        #region DocumentFormat.OpenXml.Office2010.Word

        /// <summary>
        /// Builds an Office 2010 glow. The radius is requested in EMU and truncated to long. The
        /// colour child is a SchemeColor or an RgbColorModelHex, each carrying the alpha from the
        /// model colour; a ThemeColor-type glow colour adds no child. GlowColor must not be null,
        /// since its ColorType is read directly.
        /// </summary>
        public static Office2010.Word.Glow ToGlow(this ZalvoRo.Models.Glow DetailsAboutGlow)
        {
            Office2010.Word.Glow glow = new Office2010.Word.Glow()
            {
                GlowRadius = (long)DetailsAboutGlow.GetGlowRadius(Units.EMU)
            };
            if (DetailsAboutGlow.GlowColor.ColorType == ColorTypeValues.SchemaColor)
            {
                glow.Append(DetailsAboutGlow.GlowColor.ToSchemeColor());
            }
            else if (DetailsAboutGlow.GlowColor.ColorType == ColorTypeValues.Standard)
            {
                glow.Append(DetailsAboutGlow.GlowColor.ToRgbColorModelHex());
            }

            return glow;
        }

        /// <summary>
        /// Scales each reflection field into the effect's integer units. Lengths are in EMU,
        /// opacities and scale factors are multiplied by 1000, and angles are multiplied by 60000.
        /// For example, a StartingOpacity of 90 becomes 90000, and a DirectionAngle of 90 becomes
        /// 5400000. Each cast truncates any fraction left after scaling.
        /// </summary>
        public static Office2010.Word.Reflection ToReflection(this ZalvoRo.Models.Reflection DetailsAboutReflection)
        {
            Office2010.Word.Reflection reflection = new Office2010.Word.Reflection();

            reflection.BlurRadius = (long)DetailsAboutReflection.GetBlurRadius(Units.EMU);
            reflection.StartingOpacity = (int)(DetailsAboutReflection.StartingOpacity * 1000);
            reflection.StartPosition = (int)DetailsAboutReflection.GetStartPosition(Units.EMU);
            reflection.EndingOpacity = (int)(DetailsAboutReflection.EndingOpacity * 1000);
            reflection.EndPosition = (int)DetailsAboutReflection.GetEndPosition(Units.EMU);
            reflection.DistanceFromText = (long)DetailsAboutReflection.GetDistanceFromText(Units.EMU);
            reflection.DirectionAngle = (int)(DetailsAboutReflection.DirectionAngle * 60000);
            reflection.FadeDirection = (int)(DetailsAboutReflection.FadeDirectionAngle * 60000);
            reflection.HorizontalScalingFactor = (int)(DetailsAboutReflection.HorizontalScalingFactor * 1000);
            reflection.VerticalScalingFactor = (int)(DetailsAboutReflection.VerticalScalingFactor * 1000);
            reflection.HorizontalSkewAngle = (int)(DetailsAboutReflection.HorizontalSkewAngle * 60000);
            reflection.VerticalSkewAngle = (int)(DetailsAboutReflection.VerticalSkewAngle * 60000);
            // The alignment is matched by name to RectangleAlignmentValues.
            reflection.Alignment = DetailsAboutReflection.Alignment.ToString().ToEnum<RectangleAlignmentValues>();

            return reflection;
        }

        /// <summary>
        /// Builds an Office 2010 text fill holding a gradient. The gradient properties get the stop
        /// list first, when the model has stop points, and the linear shading last, the order a
        /// DrawingML gradient fill expects. The angle is in 60000ths of a degree, so 45 becomes
        /// 2700000. Scaled is One only when LinearShadeScaled is exactly true, so null and false
        /// both give Zero.
        /// </summary>
        public static FillTextEffect ToFillTextEffect(this Gradient DetailsAboutGradient)
        {
            FillTextEffect fillTextEffect1 = new FillTextEffect();
            var gradientFillProps = new GradientFillProperties();
            var linearShadeProps = new LinearShadeProperties() { Angle = (int)(DetailsAboutGradient.LinearShadeAngle * 60000), Scaled = (DetailsAboutGradient.LinearShadeScaled == true) ? OnOffValues.One : OnOffValues.Zero };
            if (DetailsAboutGradient.StopPoints != null)
            {
                gradientFillProps.Append(DetailsAboutGradient.ToGradientStopList());
            }

            gradientFillProps.Append(linearShadeProps);
            fillTextEffect1.Append(gradientFillProps);

            return fillTextEffect1;
        }
        /// <summary>
        /// Turns each stop point into a GradientStop, keeping the model's order. The position is
        /// requested in EMU and truncated to int. Only scheme and standard colours produce a colour
        /// child, so a ThemeColor-type stop is written without one. StopPoints must be non-null,
        /// which ToFillTextEffect checks before calling.
        /// </summary>
        public static GradientStopList ToGradientStopList(this Gradient DetailsAboutGradient)
        {
            GradientStopList gradientStopList = new GradientStopList();
            foreach (var DetailsAboutStopPoint in DetailsAboutGradient.StopPoints)
            {
                GradientStop gradientStop = new GradientStop() { StopPosition = (int)DetailsAboutStopPoint.GetStopPoint(Units.EMU) };
                if (DetailsAboutStopPoint.Color.ColorType == ColorTypeValues.SchemaColor)
                {
                    gradientStop.Append(DetailsAboutStopPoint.Color.ToSchemeColor());
                }
                else if (DetailsAboutStopPoint.Color.ColorType == ColorTypeValues.Standard)
                {
                    gradientStop.Append(DetailsAboutStopPoint.Color.ToRgbColorModelHex());
                }

                gradientStopList.Append(gradientStop);
            }

            return gradientStopList;
        }

        /// <summary>
        /// Converts the model shadow. Blur and distance are in EMU, and the direction angle is in
        /// 60000ths of a degree, so 45 becomes 2700000.
        /// </summary>
        public static Office2010.Word.Shadow ToShadow(this ZalvoRo.Models.Shadow DetailsAboutShadow)
        {
            // Scale factors are multiplied by 1000, so 100 becomes 100000. The skew angles use the
            // same 60000 factor as the direction angle.
            Office2010.Word.Shadow shadow = new Office2010.Word.Shadow()
            {
                BlurRadius = (long)DetailsAboutShadow.GetBlurRadius(Units.EMU),
                DistanceFromText = (long)DetailsAboutShadow.GetDistanceFromText(Units.EMU),
                DirectionAngle = (int)(DetailsAboutShadow.DirectionAngle * 60000),
                HorizontalScalingFactor = (int)(DetailsAboutShadow.HorizontalScalingFactor * 1000),
                VerticalScalingFactor = (int)(DetailsAboutShadow.VerticalScalingFactor * 1000),
                HorizontalSkewAngle = (int)(DetailsAboutShadow.HorizontalSkewAngle * 60000),
                VerticalSkewAngle = (int)(DetailsAboutShadow.VerticalSkewAngle * 60000),
                Alignment = DetailsAboutShadow.Alignment.ToString().ToEnum<RectangleAlignmentValues>()
            };
            // The colour comes from the SchemeColor property whatever its type. A SchemaColor
            // becomes a SchemeColor child, a Standard one becomes an RgbColorModelHex child, and
            // any other type leaves the shadow without a colour.
            if (DetailsAboutShadow.SchemeColor.ColorType == ColorTypeValues.SchemaColor)
            {
                shadow.Append(DetailsAboutShadow.SchemeColor.ToSchemeColor());
            }
            else if (DetailsAboutShadow.SchemeColor.ColorType == ColorTypeValues.Standard)
            {
                shadow.Append(DetailsAboutShadow.SchemeColor.ToRgbColorModelHex());
            }

            return shadow;
        }

        /// <summary>
        /// Builds an Office 2010 text outline. Children are appended in the order fill, dash, join,
        /// the sequence the outline element expects: a solid fill in the model colour, the preset
        /// dash, and a bevel line join that is always added and has no model setting. The width is
        /// in EMU and truncated to int; cap, compound and pen alignment are matched by name.
        /// </summary>
        public static TextOutlineEffect ToTextOutlineEffect(this ZalvoRo.Models.TextOutlineEffect DetailsAboutTextOutlineEffect)
        {
            var fillProperties = new SolidColorFillProperties();
            // A ThemeColor-type colour leaves the solid fill empty, since only scheme and standard
            // colours produce a child.
            if (DetailsAboutTextOutlineEffect.Color.ColorType == ColorTypeValues.SchemaColor)
            {
                fillProperties.Append(DetailsAboutTextOutlineEffect.Color.ToSchemeColor());
            }
            else if (DetailsAboutTextOutlineEffect.Color.ColorType == ColorTypeValues.Standard)
            {
                fillProperties.Append(DetailsAboutTextOutlineEffect.Color.ToRgbColorModelHex());
            }

            // presetLineDash is read under its own name and matched by name to
            // PresetLineDashValues.
            var presetDash = new PresetLineDashProperties()
            {
                Val = DetailsAboutTextOutlineEffect.presetLineDash.ToString().ToEnum<PresetLineDashValues>()
            };

            var textEffect = new TextOutlineEffect()
            {
                LineWidth = (int)DetailsAboutTextOutlineEffect.GetLineWidth(Units.EMU),
                CapType = DetailsAboutTextOutlineEffect.LineCapType.ToString().ToEnum<LineCapValues>(),
                Compound = DetailsAboutTextOutlineEffect.CompoundLineType.ToString().ToEnum<CompoundLineValues>(),
                Alignment = DetailsAboutTextOutlineEffect.PenAlignment.ToString().ToEnum<PenAlignmentValues>()
            };

            textEffect.Append(fillProperties);
            textEffect.Append(presetDash);

            var bevel = new BevelEmpty();
            textEffect.Append(bevel);

            return textEffect;
        }

        /// <summary>
        /// Builds the 3D properties. Extrusion height and contour width are in EMU.
        /// </summary>
        public static Properties3D ToProperties3D(this ZalvoRo.Models.Effect3D DetailsAboutEffect3D)
        {
            // The material is matched by name to PresetMaterialTypeValues, and the EMU lengths are
            // truncated to long.
            Properties3D properties3D = new Properties3D()
            {
                ExtrusionHeight = (long)DetailsAboutEffect3D.GetExtrusionHeight(Units.EMU),
                ContourWidth = (long)DetailsAboutEffect3D.GetContourWidth(Units.EMU),
                PresetMaterialType = DetailsAboutEffect3D.PresetMaterialType.ToString().ToEnum<PresetMaterialTypeValues>()
            };

            // Only the bevels that are set are written. They come before the colours, as the
            // schema expects.
            if (DetailsAboutEffect3D.BevelTop != null)
            {
                properties3D.Append(DetailsAboutEffect3D.BevelTop.ToBevelTop());
            }

            if (DetailsAboutEffect3D.BevelBottom != null)
            {
                properties3D.Append(DetailsAboutEffect3D.BevelBottom.ToBevelBottom());
            }

            // The extrusion colour element is appended even when neither branch matches, so a
            // ThemeColor-type colour gives an empty ExtrusionColor. The two checks are separate
            // ifs, but ColorType holds a single value, so at most one child is added.
            if (DetailsAboutEffect3D.ExtrusionColor != null)
            {
                ExtrusionColor extrusionColor = new ExtrusionColor();
                if (DetailsAboutEffect3D.ExtrusionColor.ColorType == ColorTypeValues.SchemaColor)
                {
                    extrusionColor.Append(DetailsAboutEffect3D.ExtrusionColor.ToSchemeColor());
                }

                if (DetailsAboutEffect3D.ExtrusionColor.ColorType == ColorTypeValues.Standard)
                {
                    extrusionColor.Append(DetailsAboutEffect3D.ExtrusionColor.ToRgbColorModelHex());
                }

                properties3D.Append(extrusionColor);
            }

            // ContourColor follows the same rule as ExtrusionColor above, including the empty
            // element for other colour types.
            if (DetailsAboutEffect3D.ContourColor != null)
            {
                var contourColor = new ContourColor();
                if (DetailsAboutEffect3D.ContourColor.ColorType == ColorTypeValues.SchemaColor)
                {
                    contourColor.Append(DetailsAboutEffect3D.ContourColor.ToSchemeColor());
                }

                if (DetailsAboutEffect3D.ContourColor.ColorType == ColorTypeValues.Standard)
                {
                    contourColor.Append(DetailsAboutEffect3D.ContourColor.ToRgbColorModelHex());
                }

                properties3D.Append(contourColor);
            }

            return properties3D;
        }

        /// <summary>
        /// Bevel width and height are requested in EMU and truncated to long, and the profile is
        /// matched by name to BevelPresetTypeValues. ToBevelBottom below differs only in the
        /// element it creates.
        /// </summary>
        public static BevelTop ToBevelTop(this Bevel DetailsAboutBevel)
        {
            BevelTop bevelTop = new BevelTop()
            {
                Width = (long)DetailsAboutBevel.GetWidth(Units.EMU),
                Height = (long)DetailsAboutBevel.GetHeight(Units.EMU),
                PresetProfileType = DetailsAboutBevel.PresetProfileType.ToString().ToEnum<BevelPresetTypeValues>()
            };

            return bevelTop;
        }

        /// <summary>
        /// Uses the same mapping as ToBevelTop, written as the bottom-face bevel element.
        /// </summary>
        public static BevelBottom ToBevelBottom(this Bevel DetailsAboutBevel)
        {
            BevelBottom bevelBottom = new BevelBottom()
            {
                Width = (long)DetailsAboutBevel.GetWidth(Units.EMU),
                Height = (long)DetailsAboutBevel.GetHeight(Units.EMU),
                PresetProfileType = DetailsAboutBevel.PresetProfileType.ToString().ToEnum<BevelPresetTypeValues>()
            };

            return bevelBottom;
        }

        /// <summary>
        /// Builds a DrawingML scheme colour. The alpha value comes from A as (255 - A) / 255 scaled
        /// to 100000: A = 255 gives 0 and no Alpha child, A = 0 gives 100000, and A = 128 gives 127
        /// / 255 * 100000 = 49803.9, truncated to 49803. Luminance and saturation modulation are
        /// appended after the alpha when set.
        /// </summary>
        public static SchemeColor ToSchemeColor(this ZalvoRo.Models.Color DetailsAboutColor)
        {
            // Dividing by the double 255.0 makes the division floating point, so the fraction
            // survives until the int cast below.
            var ColorAlphaAsPercentage = ((255 - DetailsAboutColor.A) / 255.0) * 100000;
            SchemeColor schemeColor = new SchemeColor()
            {
                Val = DetailsAboutColor.SchemaColor.ToString().ToEnum<SchemeColorValues>()
            };

            // The Alpha child is added only for a positive result, so an A of 255 or more writes
            // no alpha.
            if (ColorAlphaAsPercentage > 0)
            {
                var alpha = new Alpha()
                {
                    Val = (int)ColorAlphaAsPercentage
                };
                schemeColor.Append(alpha);
            }

            if (DetailsAboutColor.LuminanceModulation != null)
            {
                LuminanceModulation luminanceModulation = new LuminanceModulation()
                    { Val = DetailsAboutColor.LuminanceModulation ?? null };
                schemeColor.Append(luminanceModulation);
            }

            if (DetailsAboutColor.SaturationModulation != null)
            {
                SaturationModulation saturationModulation = new SaturationModulation()
                    { Val = DetailsAboutColor.SaturationModulation ?? null };
                schemeColor.Append(saturationModulation);
            }


            return schemeColor;
        }

        /// <summary>
        /// Applies the same alpha rule as ToSchemeColor to an RGB colour that carries the
        /// ColorValue hex. No modulation children are added here.
        /// </summary>
        public static RgbColorModelHex ToRgbColorModelHex(this ZalvoRo.Models.Color DetailsAboutColor)
        {
            var ColorAlphaAsPercentage = ((255 - DetailsAboutColor.A) / 255.0) * 100000;
            RgbColorModelHex rgbColor = new RgbColorModelHex()
            {
                Val = DetailsAboutColor.ColorValue
            };
            if (ColorAlphaAsPercentage > 0)
            {
                var alpha = new Alpha()
                {
                    Val = (int)ColorAlphaAsPercentage
                };
                rgbColor.Append(alpha);
            }

            return rgbColor;
        }

        #endregion

        #region DocumentFormat.OpenXml.Wordprocessing

        /// <summary>
        /// Only ColorValue is copied. Alpha and any theme data on the model are not used in this
        /// form.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Color ToWordprocessingColor(
            this ZalvoRo.Models.Color DetailsAboutColor)
        {
            return new DocumentFormat.OpenXml.Wordprocessing.Color()
            {
                Val = DetailsAboutColor.ColorValue
            };
        }

        /// <summary>
        /// Appends a border element for each side the model sets, in the order top, left, bottom,
        /// right, between, matching the paragraph-border sequence. Style is matched by name to
        /// BorderValues. Color takes ColorValue from BorderColor, so BorderColor must not be null
        /// for a set side. Size and Space are copied as they are.
        /// </summary>
        public static ParagraphBorders ToParagraphBorders(this ZalvoRo.Models.ParagraphBorders DetailsAboutBorders)
        {
            ParagraphBorders paragraphBorders = new ParagraphBorders();

            if (DetailsAboutBorders.TopBorder != null)
            {
                TopBorder topBorder = new TopBorder()
                {
                    Val = DetailsAboutBorders.TopBorder.BorderValue.ToString().ToEnum<BorderValues>(),
                    Color = DetailsAboutBorders.TopBorder.BorderColor.ColorValue,
                    Size = DetailsAboutBorders.TopBorder.BorderSize,
                    Space = DetailsAboutBorders.TopBorder.BorderSpace
                };
                paragraphBorders.Append(topBorder);
            }

            if (DetailsAboutBorders.LeftBorder != null)
            {
                LeftBorder leftBorder = new LeftBorder()
                {
                    Val = DetailsAboutBorders.LeftBorder.BorderValue.ToString().ToEnum<BorderValues>(),
                    Color = DetailsAboutBorders.LeftBorder.BorderColor.ColorValue,
                    Size = DetailsAboutBorders.LeftBorder.BorderSize,
                    Space = DetailsAboutBorders.LeftBorder.BorderSpace
                };
                paragraphBorders.Append(leftBorder);
            }

            if (DetailsAboutBorders.BottomBorder != null)
            {
                BottomBorder bottomBorder = new BottomBorder()
                {
                    Val = DetailsAboutBorders.BottomBorder.BorderValue.ToString().ToEnum<BorderValues>(),
                    Color = DetailsAboutBorders.BottomBorder.BorderColor.ColorValue,
                    Size = DetailsAboutBorders.BottomBorder.BorderSize,
                    Space = DetailsAboutBorders.BottomBorder.BorderSpace
                };
                paragraphBorders.Append(bottomBorder);
            }

            if (DetailsAboutBorders.RightBorder != null)
            {
                RightBorder rightBorder = new RightBorder()
                {
                    Val = DetailsAboutBorders.RightBorder.BorderValue.ToString().ToEnum<BorderValues>(),
                    Color = DetailsAboutBorders.RightBorder.BorderColor.ColorValue,
                    Size = DetailsAboutBorders.RightBorder.BorderSize,
                    Space = DetailsAboutBorders.RightBorder.BorderSpace
                };
                paragraphBorders.Append(rightBorder);
            }

            if (DetailsAboutBorders.BetweenBorder != null)
            {
                BetweenBorder betweenBorder = new BetweenBorder()
                {
                    Val = DetailsAboutBorders.BetweenBorder.BorderValue.ToString().ToEnum<BorderValues>(),
                    Color = DetailsAboutBorders.BetweenBorder.BorderColor.ColorValue,
                    Size = DetailsAboutBorders.BetweenBorder.BorderSize,
                    Space = DetailsAboutBorders.BetweenBorder.BorderSpace
                };
                paragraphBorders.Append(betweenBorder);
            }

            return paragraphBorders;
        }

        /// <summary>
        /// Creates a new style from the model. StyleType is read with .Value, so a null StyleType
        /// throws InvalidOperationException. Empty or null name, base and next-style strings leave
        /// those elements out. Paragraph properties are appended before run properties.
        /// </summary>
        public static Style ToOpenXmlStyle(this ZalvoRo.Models.Style DetailsAboutStyle)
        {
            Style style = new Style();
            style.Type = DetailsAboutStyle.StyleType.Value.ToString().ToEnum<StyleValues>();
            style.StyleId = DetailsAboutStyle.StyleId;
            style.StyleName = !String.IsNullOrEmpty(DetailsAboutStyle.StyleName)
                ? new StyleName() { Val = DetailsAboutStyle.StyleName }
                : null;
            style.BasedOn = !String.IsNullOrEmpty(DetailsAboutStyle.BasedOn)
                ? new BasedOn() { Val = DetailsAboutStyle.BasedOn }
                : null;
            style.NextParagraphStyle = !String.IsNullOrEmpty(DetailsAboutStyle.NextParagraphStyle)
                ? new NextParagraphStyle() { Val = DetailsAboutStyle.NextParagraphStyle }
                : null;

            // Every style built here is flagged as custom, whether or not its id matches a
            // built-in style.
            style.CustomStyle = true;
            if (DetailsAboutStyle.ParagraphStyle != null)
            {
                // Paragraph and run properties are converted to their style-specific element types
                // with ConvertTo, because a style holds those types rather than the plain ones.
                style.Append(DetailsAboutStyle.ParagraphStyle.ToParagraphProperties().ConvertTo<StyleParagraphProperties>());
            }

            if (DetailsAboutStyle.TextStyle != null)
            {
                style.Append(DetailsAboutStyle.TextStyle.ToRunProperties().ConvertTo<StyleRunProperties>());
            }

            return style;
        }

        /// <summary>
        /// Rewrites an existing style in place from the model and returns the same instance.
        /// StyleId and CustomStyle are left as they were, and every other field handled here is
        /// replaced. An empty model string or null sub-style assigns null, which removes the
        /// existing child. Paragraph and run properties are regenerated whole rather than merged
        /// with what the style held.
        /// </summary>
        public static Style ApplyStyle(this DocumentFormat.OpenXml.Wordprocessing.Style DetailsAboutStyle,
            ZalvoRo.Models.Style DetailsAboutLibraryStyle)
        {
            // As in ToOpenXmlStyle, StyleType must be set, since .Value is read on it.
            DetailsAboutStyle.Type = DetailsAboutLibraryStyle.StyleType.Value.ToString().ToEnum<StyleValues>();
            DetailsAboutStyle.StyleName = !String.IsNullOrEmpty(DetailsAboutLibraryStyle.StyleName)
                ? new StyleName() { Val = DetailsAboutLibraryStyle.StyleName }
                : null;
            DetailsAboutStyle.BasedOn = !String.IsNullOrEmpty(DetailsAboutLibraryStyle.BasedOn)
                ? new BasedOn() { Val = DetailsAboutLibraryStyle.BasedOn }
                : null;
            DetailsAboutStyle.NextParagraphStyle = !String.IsNullOrEmpty(DetailsAboutLibraryStyle.NextParagraphStyle)
                ? new NextParagraphStyle() { Val = DetailsAboutLibraryStyle.NextParagraphStyle }
                : null;

            DetailsAboutStyle.StyleParagraphProperties = DetailsAboutLibraryStyle.ParagraphStyle != null
                ? DetailsAboutLibraryStyle.ParagraphStyle.ToParagraphProperties().ConvertTo<StyleParagraphProperties>()
                : null;
            DetailsAboutStyle.StyleRunProperties = DetailsAboutLibraryStyle.TextStyle != null
                ? DetailsAboutLibraryStyle.TextStyle.ToRunProperties().ConvertTo<StyleRunProperties>()
                : null;


            return DetailsAboutStyle;
        }

        /// <summary>
        /// Reports whether the part's Styles root holds a Style child whose StyleId equals the
        /// given id. A missing part, or a part without Styles, gives false rather than throwing.
        /// Only direct Style children are searched, and the comparison is an exact, case-sensitive
        /// string match.
        /// </summary>
        public static bool HasStyle(this StyleDefinitionsPart DetailsAboutStylesPart, string StyleId)
        {
            if (DetailsAboutStylesPart == null)
            {
                return false;
            }

            var styles = DetailsAboutStylesPart.Styles;
            if (styles == null)
            {
                return false;
            }

            return styles.Elements<Style>()
                .Any(s => s.StyleId == StyleId);
        }

        /// <summary>
        /// Builds document defaults from the container's default text and paragraph styles. Run
        /// defaults are appended before paragraph defaults, the order docDefaults expects. Either
        /// part is skipped when its model style is null, so if both are null the result is an empty
        /// DocDefaults.
        /// </summary>
        public static DocDefaults ToDocDefaults(this Container LibraryContainer)
        {
            DocDefaults docDefaults = new DocDefaults();
            if (LibraryContainer.TextsDefaultStyle != null)
            {
                RunPropertiesDefault runPropertiesDefault = new RunPropertiesDefault();
                // ConvertTo recasts the RunProperties from ToRunProperties into
                // RunPropertiesBaseStyle, the type a run-properties default holds.
                RunPropertiesBaseStyle runProperties = LibraryContainer.TextsDefaultStyle.ToRunProperties().ConvertTo<RunPropertiesBaseStyle>();
                runPropertiesDefault.Append(runProperties);
                docDefaults.Append(runPropertiesDefault);
            }

            if (LibraryContainer.ParagraphsDefaultStyle != null)
            {
                ParagraphPropertiesDefault paragraphPropertiesDefault = new ParagraphPropertiesDefault();
                // The paragraph side is recast the same way, into ParagraphPropertiesBaseStyle,
                // for the paragraph-properties default.
                ParagraphPropertiesBaseStyle paragraphProperties = LibraryContainer.ParagraphsDefaultStyle.ToParagraphProperties().ConvertTo<ParagraphPropertiesBaseStyle>();
                paragraphPropertiesDefault.Append(paragraphProperties);
                docDefaults.Append(paragraphPropertiesDefault);
            }

            return docDefaults;
        }

        #endregion
    }
}
