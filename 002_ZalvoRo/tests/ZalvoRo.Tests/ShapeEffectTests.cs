using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using static ZalvoRo.Tests.BehindLicenceCheck;
using ZalvoRo.Models;
using ZalvoRo.Models.Enums;
using A = DocumentFormat.OpenXml.Drawing;
using W14 = DocumentFormat.OpenXml.Office2010.Word;
using Color = ZalvoRo.Models.Color;
using Paragraph = ZalvoRo.Models.Paragraph;
using Shape = ZalvoRo.Models.Shape;

namespace ZalvoRo.Tests;

[Collection(nameof(DocumentPartsTests))]
public class ShapeEffectTests
{
    [Fact]
    public void Two_shapes_and_text_effects_are_saved_with_the_values_their_models_hold()
    {
        var document = new WordDocument();
        document.AddParagraph(new Paragraph()).AddText("effects").Style = new TextStyle
        {
            TextEffect = new TextEffect
            {
                Effect3D = new Effect3D { PresetMaterialType = PresetMaterialTypeValues.Metal, BevelTop = new Bevel { Width = 2, PresetProfileType = BevelPresetTypeValues.Circle } },
                ShadowEffect = new Shadow { Alignment = RectangleAlignmentValues.TopRight, SchemeColor = Color.FromArgb(0, 0, 0) }
            }
        };
        document.AddShape(new Shape { Width = 100, Height = 50, FillColor = new Color("FF0000"), StrokeColor = new Color("0000FF"), StrokeWeight = 2 });
        document.AddShape(new Shape { Width = 40, Height = 30, FillColor = new Color("00FF00"), StrokeColor = new Color("000000"), StrokeWeight = 3 });
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".docx");
        try
        {
            SaveBehindLicenceCheck(document, path);

            AssertValid(path);
            using var package = WordprocessingDocument.Open(path, false);
            var body = package.MainDocumentPart.Document.Body;
            var shapeProperties = body.Descendants<DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeProperties>().ToList();
            Assert.Equal(new[] { "FF0000", "00FF00" }, shapeProperties.Select(p => p.GetFirstChild<A.SolidFill>().RgbColorModelHex.Val.Value));
            Assert.Equal(new[] { "0000FF", "000000" }, shapeProperties.Select(p => p.GetFirstChild<A.Outline>().GetFirstChild<A.SolidFill>().RgbColorModelHex.Val.Value));
            Assert.Equal(new[] { 2 * 12700, 3 * 12700 }, shapeProperties.Select(p => p.GetFirstChild<A.Outline>().Width.Value));
            var rectangles = body.Descendants<DocumentFormat.OpenXml.Vml.Rectangle>().ToList();
            Assert.Contains("width:100pt;height:50pt;", rectangles[0].Style.Value);
            Assert.Contains("width:40pt;height:30pt;", rectangles[1].Style.Value);
            var properties3D = body.Descendants<W14.Properties3D>().Single();
            Assert.Equal(W14.PresetMaterialTypeValues.Metal, properties3D.PresetMaterialType.Value);
            Assert.NotNull(properties3D.GetFirstChild<W14.BevelTop>());
            Assert.Null(properties3D.GetFirstChild<W14.BevelBottom>());
            Assert.Equal(W14.RectangleAlignmentValues.TopRight, body.Descendants<W14.Shadow>().Single().Alignment.Value);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
