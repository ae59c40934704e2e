using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using ObmerenSoftware.Drawing;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Metadata;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using static ZalvoRo.Tests.BehindLicenceCheck;
using ZalvoRo.Extensions;
using ZalvoRo.Models;
using ZalvoRo.Models.Enums;
using ZalvoRo.Models.Exceptions;
using Dw = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;
using W14 = DocumentFormat.OpenXml.Office2010.Word;
using Color = ZalvoRo.Models.Color;
using Image = ZalvoRo.Models.Image;
using NumberFormatValues = ZalvoRo.Models.Enums.NumberFormatValues;
using Paragraph = ZalvoRo.Models.Paragraph;
using Shape = ZalvoRo.Models.Shape;
using StyleValues = ZalvoRo.Models.Enums.StyleValues;
using Text = ZalvoRo.Models.Text;

namespace ZalvoRo.Tests;

/// <summary>
/// The reader and the writer keep their state per document, so these tests run beside the others.
/// </summary>
[CollectionDefinition(nameof(DocumentPartsTests))]
public class DocumentPartsCollection
{
}

/// <summary>
/// Images, shapes, lists, sections, styles and text effects, and WordDocument's remaining members.
/// Each document is saved behind the licence check: WordDocument's own extractor writes the
/// WordDocument's own container, as SaveAs does once the check has passed.
/// </summary>
[Collection(nameof(DocumentPartsTests))]
public class DocumentPartsTests : IDisposable
{
    private readonly List<string> files = new List<string>();

    public void Dispose()
    {
        foreach (var file in files)
        {
            File.Delete(file);
        }
    }

    private string NewPath(string extension = ".docx")
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        files.Add(path);
        return path;
    }

    private static byte[] Png(int width, int height, double dpi)
    {
        using var image = new Image<Rgba32>(width, height, new Rgba32(200, 30, 30));
        image.Metadata.ResolutionUnits = PixelResolutionUnit.PixelsPerInch;
        image.Metadata.HorizontalResolution = dpi;
        image.Metadata.VerticalResolution = dpi;
        using var stream = new MemoryStream();
        image.SaveAsPng(stream);
        return stream.ToArray();
    }

    private static string TextOf(OpenXmlElement element) =>
        string.Concat(element.Descendants<W.Text>().Select(text => text.Text));

    [Fact]
    public void Images_from_a_file_a_stream_and_a_bitmap_are_saved_in_runs_with_their_size_and_type()
    {
        var imagePath = NewPath(".png");
        File.WriteAllBytes(imagePath, Png(192, 96, 96));
        var document = new WordDocument();

        var fromFile = document.AddImage(imagePath);
        document.AddParagraph(new Paragraph(new Text("between")));
        var fromStream = document.AddImage(new MemoryStream(Png(300, 600, 300)));
        var fromBitmap = document.AddImage(AnyBitmap.FromStream(new MemoryStream(Png(48, 48, 72))));
        var pair = new[] { new Image(new MemoryStream(Png(24, 24, 72))), new Image(new MemoryStream(Png(12, 12, 72))) };
        document.AddParagraph(new Paragraph(new Run(pair)));
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        Assert.Equal(new[] { 144.0, 72.0, 48.0 }, new[] { fromFile.Width, fromStream.Width, fromBitmap.Width });
        Assert.Equal(new[] { 72.0, 144.0, 48.0 }, new[] { fromFile.Height, fromStream.Height, fromBitmap.Height });
        Assert.All(new[] { fromFile, fromStream, fromBitmap }, image => Assert.Equal(ImageType.Png, image.Type));
        AssertValid(path);
        using var package = WordprocessingDocument.Open(path, false);
        var drawings = package.MainDocumentPart.Document.Body.Descendants<W.Drawing>().ToList();
        Assert.Equal(5, drawings.Count);
        Assert.All(drawings, drawing => Assert.IsType<W.Run>(drawing.Parent));
        Assert.Equal(5, drawings.Select(drawing => drawing.Descendants<Dw.DocProperties>().Single().Id.Value).Distinct().Count());
        Assert.Equal(new long[] { 144 * 12700, 72 * 12700, 48 * 12700, 24 * 12700, 12 * 12700 }, drawings.Select(drawing => drawing.Descendants<Dw.Extent>().Single().Cx.Value));
        Assert.Equal(new long[] { 72 * 12700, 144 * 12700, 48 * 12700, 24 * 12700, 12 * 12700 }, drawings.Select(drawing => drawing.Descendants<Dw.Extent>().Single().Cy.Value));
        Assert.All(package.MainDocumentPart.ImageParts, part => Assert.Equal("image/png", part.ContentType));
        Assert.Equal("between", TextOf(drawings[1].Ancestors<W.Paragraph>().Single()));

        // Resized after the save, images are found again in their runs, in place, and so is what
        // follows them.
        fromFile.Width = 72;
        fromStream.Width = 36;
        pair[0].Width = 6;
        pair[1].Width = 3;
        var again = NewPath();
        SaveBehindLicenceCheck(document, again);
        AssertValid(again);
        using var resaved = WordprocessingDocument.Open(again, false);
        Assert.Equal(new long[] { 72 * 12700, 36 * 12700, 48 * 12700, 6 * 12700, 3 * 12700 },
            resaved.MainDocumentPart.Document.Body.Descendants<Dw.Extent>().Select(extent => extent.Cx.Value));
    }

    [Fact]
    public void Images_read_from_a_document_keep_their_size_distances_and_data()
    {
        var document = new WordDocument();
        var image = document.AddImage(new MemoryStream(Png(40, 20, 96)));
        image.SetWidth(100, Units.pt);
        image.SetHeight(30, Units.pt);
        image.DistanceFromTop = 1;
        image.DistanceFromBottom = 2;
        image.DistanceFromLeft = 3;
        image.DistanceFromRight = 4;
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        var loaded = new WordDocument(path).Images.Single();

        Assert.Equal(ImageType.Png, loaded.Type);
        Assert.Equal(image.ImageData, loaded.ImageData);
        Assert.Equal(100, loaded.GetWidth(Units.pt), 6);
        Assert.Equal(30, loaded.GetHeight(Units.pt), 6);
        Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 },
            new[] { loaded.DistanceFromTop, loaded.DistanceFromBottom, loaded.DistanceFromLeft, loaded.DistanceFromRight });
        Assert.Equal(ElementStatus.NoChange, loaded.Status);
    }

    [Fact]
    public void An_anchored_image_is_read_with_the_anchor_size_and_position()
    {
        var document = new WordDocument();
        document.AddImage(new MemoryStream(Png(40, 20, 96)));
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);
        using (var package = WordprocessingDocument.Open(path, true))
        {
            // The same picture, placed as Word places a floating image.
            var inline = package.MainDocumentPart.Document.Body.Descendants<Dw.Inline>().Single();
            var anchor = new Dw.Anchor(
                new Dw.SimplePosition { X = 12700, Y = 25400 },
                new Dw.HorizontalPosition(new Dw.PositionOffset("0")) { RelativeFrom = Dw.HorizontalRelativePositionValues.Column },
                new Dw.VerticalPosition(new Dw.PositionOffset("0")) { RelativeFrom = Dw.VerticalRelativePositionValues.Paragraph },
                new Dw.Extent { Cx = 50 * 12700, Cy = 60 * 12700 },
                new Dw.WrapSquare { WrapText = Dw.WrapTextValues.BothSides },
                inline.DocProperties.CloneNode(true),
                inline.Graphic.CloneNode(true))
            {
                DistanceFromTop = 0, DistanceFromBottom = 0, DistanceFromLeft = 0, DistanceFromRight = 0,
                SimplePos = true, RelativeHeight = 1, BehindDoc = false, Locked = false, LayoutInCell = true, AllowOverlap = true
            };
            inline.Parent.ReplaceChild(anchor, inline);
            package.MainDocumentPart.Document.Save();
        }
        AssertValid(path);

        var loaded = new WordDocument(path).Images.Single();

        Assert.Equal(ImageType.Png, loaded.Type);
        Assert.Equal(50, loaded.GetWidth(Units.pt), 6);
        Assert.Equal(60, loaded.GetHeight(Units.pt), 6);
        Assert.Equal(1, loaded.Position.GetXPosition(Units.pt), 6);
        Assert.Equal(2, loaded.Position.GetYPosition(Units.pt), 6);
    }

    [Fact]
    public void An_unreadable_image_is_refused_with_ImageLoadException()
    {
        var document = new WordDocument();

        Assert.Throws<ImageLoadException>(() => document.AddImage(NewPath(".png")));
        Assert.Throws<ImageLoadException>(() => document.AddImage(new MemoryStream(new byte[] { 1, 2, 3 })));
        Assert.Empty(document.Images);
    }

    [Fact]
    public void Shapes_are_saved_with_their_type_size_rotation_distances_and_colours()
    {
        var document = new WordDocument();
        document.AddParagraph(new Paragraph(new Text("shapes")));
        var shape = document.AddShape(new Shape
        {
            Type = ShapeType.Ellipse,
            Width = 100,
            Height = 50,
            Angle = 45,
            FillColor = new Color("FF0000"),
            StrokeColor = new Color("#0000FF"),
            StrokeWeight = 2
        });
        shape.SetDistanceFromLeft(10, Units.pt);
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        AssertValid(path);
        using var package = WordprocessingDocument.Open(path, false);
        var body = package.MainDocumentPart.Document.Body;
        var alternateContent = body.Descendants<AlternateContent>().Single();
        Assert.IsType<W.Run>(alternateContent.Parent);
        Assert.Equal("shapes", TextOf(alternateContent.Ancestors<W.Paragraph>().Single()));
        var anchor = alternateContent.Descendants<Dw.Anchor>().Single();
        Assert.Equal(100 * 12700, anchor.Extent.Cx.Value);
        Assert.Equal(50 * 12700, anchor.Extent.Cy.Value);
        Assert.Equal(10u * 12700, anchor.DistanceFromLeft.Value);
        Assert.Equal(DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Ellipse,
            alternateContent.Descendants<DocumentFormat.OpenXml.Drawing.PresetGeometry>().Single().Preset.Value);
        Assert.Equal(45 * 60000, alternateContent.Descendants<DocumentFormat.OpenXml.Drawing.Transform2D>().Single().Rotation.Value);
        var rectangle = alternateContent.Descendants<DocumentFormat.OpenXml.Vml.Rectangle>().Single();
        Assert.Equal("#FF0000", rectangle.FillColor.Value);
        Assert.Equal("#0000FF", rectangle.StrokeColor.Value);
        Assert.Equal("2pt", rectangle.StrokeWeight.Value);
    }

    [Fact]
    public void Two_multi_level_lists_are_numbered_apart_with_nested_items_one_level_down()
    {
        var nested = new MultiLevelTextList { ListType = NumberFormatValues.LowerLetter, SymbolText = "%2)" };
        nested.AddItem(new ListItem(new Paragraph(new Text("a.1"))));
        var first = new ListItem(new Paragraph(new Text("a")));
        first.AddSubMultiLevelTextList(nested);
        var bullets = new MultiLevelTextList();
        bullets.AddItem(first);
        bullets.AddItem(new ListItem(new Paragraph(new Text("b"))));
        var numbers = new MultiLevelTextList { ListType = NumberFormatValues.Decimal, SymbolText = "%1." };
        numbers.AddItem(new ListItem(new Paragraph(new Text("one"))));
        numbers.AddItem(new ListItem(new Paragraph(new Text("two"))));
        var document = new WordDocument();
        document.AddMultiLevelTextList(bullets);
        document.AddMultiLevelTextList(numbers);
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        AssertValid(path);
        using var package = WordprocessingDocument.Open(path, false);
        var numbering = package.MainDocumentPart.NumberingDefinitionsPart.Numbering;
        var abstractNums = numbering.Elements<W.AbstractNum>().ToList();
        var instances = numbering.Elements<W.NumberingInstance>().ToList();
        Assert.Equal(new[] { "abstractNum", "abstractNum", "num", "num" },
            numbering.ChildElements.Select(e => e.LocalName).Where(n => n == "abstractNum" || n == "num"));
        Assert.All(abstractNums, a => Assert.True(a.AbstractNumberId.Value >= 0));
        Assert.All(instances, n => Assert.True(n.NumberID.Value > 0));
        var numbered = package.MainDocumentPart.Document.Body.Elements<W.Paragraph>()
            .ToDictionary(TextOf, p => p.ParagraphProperties.NumberingProperties);
        Assert.Equal(new[] { "a", "a.1", "b", "one", "two" }, numbered.Keys);
        Assert.Equal(new[] { 0, 1, 0, 0, 0 }, numbered.Values.Select(n => n.NumberingLevelReference.Val.Value));
        var bulletId = numbered["a"].NumberingId.Val.Value;
        var numberId = numbered["one"].NumberingId.Val.Value;
        Assert.NotEqual(bulletId, numberId);
        Assert.Equal(new[] { bulletId, bulletId, bulletId, numberId, numberId }, numbered.Values.Select(n => n.NumberingId.Val.Value));
        W.AbstractNum DefinitionOf(int numId) => abstractNums.Single(a => a.AbstractNumberId.Value ==
            instances.Single(n => n.NumberID.Value == numId).AbstractNumId.Val.Value);
        var bulletLevels = DefinitionOf(bulletId).Elements<W.Level>().ToList();
        Assert.Equal(new[] { W.NumberFormatValues.Bullet, W.NumberFormatValues.LowerLetter }, bulletLevels.Select(l => l.NumberingFormat.Val.Value));
        Assert.Equal(new[] { "•", "%2)" }, bulletLevels.Select(l => l.LevelText.Val.Value));
        var numberLevel = DefinitionOf(numberId).Elements<W.Level>().Single();
        Assert.Equal(W.NumberFormatValues.Decimal, numberLevel.NumberingFormat.Val.Value);
        Assert.Equal("%1.", numberLevel.LevelText.Val.Value);

        // Edited after the save, each list paragraph is found again in its own place.
        document.Texts.Single(t => t.Text == "two").Text = "TWO";
        var again = NewPath();
        SaveBehindLicenceCheck(document, again);
        AssertValid(again);
        using var resaved = WordprocessingDocument.Open(again, false);
        Assert.Equal(new[] { "a", "a.1", "b", "one", "TWO" }, resaved.MainDocumentPart.Document.Body.Elements<W.Paragraph>().Select(TextOf));
    }

    [Fact]
    public void Sections_put_their_page_setup_on_the_last_paragraph_they_close()
    {
        var document = new WordDocument();
        document.AddParagraph(new Paragraph(new Text("portrait")));
        document.AddSection();
        var landscape = new DocumentSection(new Paragraph(new Text("landscape 1")), new Paragraph(new Text("landscape 2")));
        landscape.PageSetup.PaperSize = PaperSize.Letter;
        landscape.PageSetup.Orientation = PageOrientation.Landscape;
        landscape.PageSetup.TopMargin = 0.5;
        landscape.PageSetup.LeftMargin = 2;
        document.AddSection(landscape);
        document.AddParagraph(new Paragraph(new Text("after")));
        document.AddTable(new Table(1, 1));
        document.AddSection();
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        AssertValid(path);
        using var package = WordprocessingDocument.Open(path, false);
        var body = package.MainDocumentPart.Document.Body;
        var paragraphs = body.Elements<W.Paragraph>().ToList();
        Assert.Equal(new[] { "portrait", "landscape 1", "landscape 2", "after", "" }, paragraphs.Select(TextOf));
        Assert.Empty(body.Elements<W.SectionProperties>());
        // A section closing a table is held by an empty paragraph after it, not by a cell's paragraph.
        Assert.IsType<W.Table>(paragraphs[4].PreviousSibling());
        Assert.Empty(body.Elements<W.Table>().Single().Descendants<W.SectionProperties>());
        var sections = paragraphs.Select(p => p.ParagraphProperties?.SectionProperties).ToList();
        Assert.NotNull(sections[0]);
        Assert.Null(sections[1]);
        Assert.NotNull(sections[2]);
        Assert.Null(sections[3]);
        Assert.NotNull(sections[4]);
        var a4 = sections[0].GetFirstChild<W.PageSize>();
        Assert.Equal((11907u, 16839u), (a4.Width.Value, a4.Height.Value));
        var letter = sections[2].GetFirstChild<W.PageSize>();
        Assert.Equal((15840u, 12240u), (letter.Width.Value, letter.Height.Value));
        var margin = sections[2].GetFirstChild<W.PageMargin>();
        Assert.Equal(720, margin.Top.Value);
        Assert.Equal(2880u, margin.Left.Value);
        Assert.All(sections.Where(s => s != null), s => Assert.True(int.TryParse(s.GetFirstChild<W.Columns>().Space.Value, out _)));

        // Saved again with a section ending in a table and one ending in a list: an empty paragraph
        // after each holds its properties.
        document.AddSection(new DocumentSection(new Paragraph(new Text("table section")), new Table(1, 1)));
        var list = new MultiLevelTextList();
        list.AddItem(new ListItem(new Paragraph(new Text("item"))));
        var listSection = new DocumentSection(list);
        listSection.PageSetup.Orientation = PageOrientation.Landscape;
        document.AddSection(listSection);
        var again = NewPath();
        SaveBehindLicenceCheck(document, again);

        AssertValid(again);
        using var resaved = WordprocessingDocument.Open(again, false);
        var added = resaved.MainDocumentPart.Document.Body.Elements<W.Paragraph>().Skip(paragraphs.Count).ToList();
        Assert.Equal(new[] { "table section", "", "item", "" }, added.Select(TextOf));
        Assert.IsType<W.Table>(added[1].PreviousSibling());
        Assert.Equal(new[] { false, true, false, true }, added.Select(p => p.ParagraphProperties?.SectionProperties != null));
        var landscapeSize = added[3].ParagraphProperties.SectionProperties.GetFirstChild<W.PageSize>();
        Assert.True(landscapeSize.Width.Value > landscapeSize.Height.Value);
    }

    [Fact]
    public void Loaded_styles_and_defaults_are_kept_and_their_edits_saved()
    {
        var source = NewPath();
        using (var package = WordprocessingDocument.Create(source, WordprocessingDocumentType.Document))
        {
            var main = package.AddMainDocumentPart();
            main.Document = new W.Document(new W.Body(new W.Paragraph(
                new W.ParagraphProperties(new W.ParagraphStyleId { Val = "Heading1" }),
                new W.Run(new W.Text("title")))));
            main.AddNewPart<StyleDefinitionsPart>().Styles = new W.Styles(
                new W.DocDefaults(
                    new W.RunPropertiesDefault(new W.RunPropertiesBaseStyle(new W.RunFonts { Ascii = "Calibri" }, new W.FontSize { Val = "22" }, new W.Languages { Val = "en-US" })),
                    new W.ParagraphPropertiesDefault(new W.ParagraphPropertiesBaseStyle(new W.KeepNext { Val = true }))),
                new W.Style(
                    new W.StyleName { Val = "heading 1" },
                    new W.PrimaryStyle(),
                    new W.StyleRunProperties(new W.Bold(), new W.FontSize { Val = "32" }))
                { Type = W.StyleValues.Paragraph, StyleId = "Heading1" });
        }
        // The styles live on the document's container.
        var document = new WordDocument(source);
        var container = (Container)Field(document, "_container");

        var heading = container.BuiltInStyles.Single();
        Assert.Equal(("Heading1", "heading 1", StyleValues.Paragraph, ElementStatus.NoChange),
            (heading.StyleId, heading.StyleName, heading.StyleType.Value, heading.Status));
        Assert.True(heading.TextStyle.IsBold);
        // A size is read without a font name.
        Assert.Equal(32, heading.TextStyle.TextFont.FontSize);
        Assert.Equal(22, container.TextsDefaultStyle.TextFont.FontSize);
        Assert.True(container.ParagraphsDefaultStyle.KeepWithNextParagraph);
        // Saved unchanged, the loaded defaults and styles are left as they were.
        var unchanged = NewPath();
        SaveBehindLicenceCheck(document, unchanged);
        using (var original = WordprocessingDocument.Open(source, false))
        using (var resaved = WordprocessingDocument.Open(unchanged, false))
        {
            Assert.Equal(original.MainDocumentPart.StyleDefinitionsPart.Styles.OuterXml, resaved.MainDocumentPart.StyleDefinitionsPart.Styles.OuterXml);
        }

        var italic = heading.TextStyle.Clone();
        italic.IsBold = false;
        italic.IsItalic = true;
        italic.Color = new Color("FF0000");
        heading.TextStyle = italic;
        var added = new Style { StyleName = "My Style", StyleType = StyleValues.Paragraph, TextStyle = new TextStyle { Caps = true } };
        container.BuiltInStyles.Add(added);
        container.TextsDefaultStyle = new TextStyle { TextFont = new Font { FontSize = 28 } };
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        Assert.Equal(ElementStatus.Updated, heading.Status);
        Assert.True(heading.TextStyle.IsItalic);
        AssertValid(path);
        using var saved = WordprocessingDocument.Open(path, false);
        var styles = saved.MainDocumentPart.StyleDefinitionsPart.Styles;
        var savedHeading = styles.Elements<W.Style>().Single(s => s.StyleId == "Heading1");
        Assert.Null(savedHeading.StyleRunProperties.Bold);
        Assert.NotNull(savedHeading.StyleRunProperties.Italic);
        Assert.Equal("FF0000", savedHeading.StyleRunProperties.Color.Val.Value);
        Assert.Equal("32", savedHeading.StyleRunProperties.FontSize.Val.Value);
        var savedAdded = styles.Elements<W.Style>().Single(s => s.StyleId == added.StyleId);
        Assert.StartsWith("MyStyle_", savedAdded.StyleId.Value);
        Assert.Equal("My Style", savedAdded.StyleName.Val.Value);
        Assert.NotNull(savedAdded.StyleRunProperties.Caps);
        Assert.Equal("28", styles.DocDefaults.RunPropertiesDefault.RunPropertiesBaseStyle.FontSize.Val.Value);
        Assert.Equal("title", TextOf(saved.MainDocumentPart.Document.Body));
    }

    [Fact]
    public void Run_fonts_flags_and_underline_shades_are_read_into_the_style_and_theme_fonts_written_back()
    {
        var source = NewPath();
        using (var package = WordprocessingDocument.Create(source, WordprocessingDocumentType.Document))
        {
            var main = package.AddMainDocumentPart();
            main.Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(
                new W.RunProperties(new W.RunFonts
                {
                    AsciiTheme = W.ThemeFontValues.MajorHighAnsi,
                    HighAnsiTheme = W.ThemeFontValues.MajorHighAnsi,
                    EastAsiaTheme = W.ThemeFontValues.MinorEastAsia,
                    ComplexScriptTheme = W.ThemeFontValues.MajorBidi
                }, new W.Bold { Val = false }, new W.Italic(), new W.Caps { Val = true }, new W.Strike { Val = false }, new W.Underline { Val = W.UnderlineValues.Single, ThemeColor = W.ThemeColorValues.Accent1, ThemeShade = "BF", ThemeTint = "99" }),
                new W.Text("themed")))));
        }

        var document = new WordDocument(source);
        var style = document.Texts.Single().Style;
        var font = style.TextFont;
        // A flag written off reads as off; theme shades and tints are hex bytes.
        Assert.Equal((false, true, true, StrikeValue.None), (style.IsBold, style.IsItalic, style.Caps, style.Strike));
        Assert.Equal((191, 153.0), (style.Underline.ThemeShade, style.Underline.ThemeTint));
        document.AddParagraph(new Paragraph()).AddText("written").Style = new TextStyle
        {
            TextFont = new Font { AsciiTheme = ThemeFontValues.minorHAnsi, HighAnsiTheme = ThemeFontValues.majorHAnsi },
            Underline = new Underline { ThemeShade = 191, ThemeTint = 153 }
        };
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        Assert.Equal(ThemeFontValues.majorHAnsi, font.AsciiTheme);
        Assert.Equal(ThemeFontValues.majorHAnsi, font.HighAnsiTheme);
        Assert.Equal(ThemeFontValues.minorEastAsia, font.EastAsiaTheme);
        Assert.Equal(ThemeFontValues.majorBidi, font.ComplexScriptTheme);
        AssertValid(path);
        var written = new WordDocument(path).Texts.Single(t => t.Text == "written").Style;
        Assert.Equal((ThemeFontValues.minorHAnsi, ThemeFontValues.majorHAnsi), (written.TextFont.AsciiTheme, written.TextFont.HighAnsiTheme));
        Assert.Equal((191, 153.0), (written.Underline.ThemeShade, written.Underline.ThemeTint));
    }

    [Fact]
    public void Text_effects_are_saved_as_valid_markup()
    {
        var effects = new TextEffect
        {
            GlowEffect = new Glow { GlowRadius = 5, GlowColor = new Color("00FF00") },
            ShadowEffect = new Shadow
            {
                BlurRadius = 4, DistanceFromText = 3, DirectionAngle = 45, HorizontalScalingFactor = 100,
                VerticalScalingFactor = 100, HorizontalSkewAngle = 10, VerticalSkewAngle = 5, SchemeColor = Color.FromArgb(102, 0, 0, 0)
            },
            ReflectionEffect = new Reflection(),
            TextOutlineEffect = TextOutlineEffect.DefaultEffect,
            Effect3D = Effect3D.DefaultEffect,
            GradientEffect = Gradient.DefaultGray
        };
        var document = new WordDocument();
        var paragraph = document.AddParagraph(new Paragraph());
        paragraph.AddText("effects").Style = new TextStyle { TextEffect = effects, SmallCaps = true };
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        AssertValid(path);
        using var package = WordprocessingDocument.Open(path, false);
        var runProperties = package.MainDocumentPart.Document.Body.Descendants<W.RunProperties>().Single();
        Assert.Single(runProperties.Elements<W.SmallCaps>());
        Assert.Equal(5 * 12700, runProperties.GetFirstChild<W14.Glow>().GlowRadius.Value);
        Assert.Equal("00FF00", runProperties.GetFirstChild<W14.Glow>().GetFirstChild<W14.RgbColorModelHex>().Val.Value);
        var savedShadow = runProperties.GetFirstChild<W14.Shadow>();
        Assert.Equal(10 * 60000, savedShadow.HorizontalSkewAngle.Value);
        Assert.Equal(5 * 60000, savedShadow.VerticalSkewAngle.Value);
        Assert.Equal(45 * 60000, savedShadow.DirectionAngle.Value);
        Assert.NotNull(runProperties.GetFirstChild<W14.Reflection>());
        Assert.NotNull(runProperties.GetFirstChild<W14.TextOutlineEffect>());
        Assert.Equal(2, runProperties.GetFirstChild<W14.FillTextEffect>().Descendants<W14.GradientStop>().Count());
        Assert.NotNull(runProperties.GetFirstChild<W14.Properties3D>().GetFirstChild<W14.BevelTop>());
        Assert.Equal("effects", TextOf(package.MainDocumentPart.Document.Body));
    }

    [Fact]
    public void WordDocument_lists_logs_and_saves_the_children_it_is_given()
    {
        var table = new Table(2, 2);
        var list = new MultiLevelTextList();
        list.AddItem(new ListItem(new Paragraph(new Text("item"))));
        var document = new WordDocument();
        document.AddChild(new Paragraph(new Text("first"), new Text("second")), table, list);
        document.AddShape(new Shape { Type = ShapeType.Rectangle, Width = 20, Height = 10 });
        document.AddImage(new MemoryStream(Png(10, 10, 96)));
        var console = new StringWriter();
        var output = Console.Out;
        Console.SetOut(console);
        try
        {
            document.LogObjectTree();
        }
        finally
        {
            Console.SetOut(output);
        }
        var path = NewPath();
        SaveBehindLicenceCheck(document, path);

        Assert.Equal(new[] { "first", "second", "item" }, document.Texts.Select(t => t.Text));
        Assert.Single(document.Tables);
        Assert.Single(document.MultiLevelTextLists);
        Assert.Single(document.Shapes);
        Assert.Single(document.Images);
        Assert.Empty(document.Charts);
        Assert.Equal(1 + 4 + 1, document.Paragraphs.Count);
        var tree = console.ToString();
        Assert.Contains("Container", tree);
        Assert.Contains("] Table [", tree);
        Assert.Contains("] MultiLevelTextList [", tree);
        Assert.Contains("] Shape [", tree);
        AssertValid(path);
        var loaded = new WordDocument(path);
        Assert.Equal(new[] { "first", "second", "item" }, loaded.Texts.Select(t => t.Text));
        Assert.Single(loaded.Tables);
        Assert.Single(loaded.Images);
    }

    [Fact]
    public void Save_and_Save_path_are_refused_by_the_licence_check_and_write_nothing()
    {
        var source = NewPath();
        SaveBehindLicenceCheck(new WordDocument(new Paragraph(new Text("kept"))), source);
        var before = File.ReadAllBytes(source);
        var document = new WordDocument(source);
        document.AddParagraph(new Paragraph(new Text("added")));
        var target = NewPath();

        var loadedFile = Record.Exception(() => document.Save());
        var otherFile = Record.Exception(() => document.Save(target));

        Assert.Contains("LicenseValidator", loadedFile.StackTrace);
        Assert.Contains("LicenseValidator", otherFile.StackTrace);
        Assert.Equal(before, File.ReadAllBytes(source));
        Assert.False(File.Exists(target));
    }

    [Fact]
    public void A_loaded_document_saved_to_its_own_file_keeps_its_text_and_gains_the_new_paragraph()
    {
        var source = NewPath();
        SaveBehindLicenceCheck(new WordDocument(new Paragraph(new Text("kept"))), source);
        var document = new WordDocument(source);
        document.AddParagraph(new Paragraph(new Text("added")));

        // Save() without a path writes back to the file the document was loaded from.
        SaveBehindLicenceCheck(document, (string)Field(document, "_path"));

        AssertValid(source);
        Assert.Equal(new[] { "kept", "added" }, new WordDocument(source).Paragraphs.Select(p => string.Concat(p.Texts.Select(t => t.Text))));
    }

    public class FormProbe
    {
        public string Name;
    }

    [Fact]
    public void Reading_forms_again_generates_no_further_serializer_assemblies()
    {
        var xml = new System.Xml.XmlDocument();
        xml.LoadXml("<Form><Name>a</Name></Form>");
        int Generated() => AppDomain.CurrentDomain.GetAssemblies().Count(a => a.IsDynamic && a.GetName().Name == "Microsoft.GeneratedCode");
        Assert.Equal("a", xml.DocumentElement.DeserializeFormAs<FormProbe>().Name);
        var before = Generated();

        xml.DocumentElement.DeserializeFormAs<FormProbe>();
        xml.DocumentElement.DeserializeFormAs<FormProbe>();

        Assert.Equal(before, Generated());
    }
}
