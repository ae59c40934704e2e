using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using Xunit;
using ZalvoRo.Extensions;
using ZalvoRo.Models;
using ZalvoRo.Models.Enums;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace ZalvoRo.Tests;

/// <summary>
/// The reader and writer behind the licence check: each test uses the extractor the way
/// WordDocument does (DocumentHandler: CreateNew or Load, then Save(container) and SaveAs(path)).
/// </summary>
public class ReadWriteTests : IDisposable
{
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "zalvoro-rw-" + Guid.NewGuid().ToString("N"));

    public ReadWriteTests() => Directory.CreateDirectory(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public void NewDocumentSavesValidDocxThatReadsBackWithSameText()
    {
        var path = Path.Combine(_dir, "new.docx");
        DocumentHandlerBase extractor = new DocumentHandler();
        extractor.CreateNew();
        var container = new Container(
            new Paragraph(new Text("First paragraph")),
            new Paragraph(new Text("Hello "), new Text("world")),
            new Paragraph(new Run(new Text("  Indented and trailing  "))));

        extractor.Save(container);
        extractor.SaveAs(path);

        using (var saved = WordprocessingDocument.Open(path, false))
        {
            Assert.Empty(new OpenXmlValidator().Validate(saved));
            Assert.Equal(
                new[] { "First paragraph", "Hello world", "  Indented and trailing  " },
                saved.MainDocumentPart.Document.Body.Elements<W.Paragraph>().Select(p => p.InnerText));
            // Leading and trailing spaces are kept by a word processor only where the text says so.
            Assert.All(saved.MainDocumentPart.Document.Body.Descendants<W.Text>().Where(t => t.Text != t.Text.Trim()),
                t => Assert.Equal(SpaceProcessingModeValues.Preserve, t.Space?.Value));
        }

        var reread = (Container)new DocumentHandler().Load(path);
        Assert.Equal(
            new[] { "First paragraph", "Hello world", "  Indented and trailing  " },
            reread.Children.Cast<Paragraph>().Select(p => string.Concat(p.Texts.Select(t => t.Text))));
    }

    [Fact]
    public void ExistingDocxLoadsIntoModel()
    {
        var path = Path.Combine(_dir, "existing.docx");
        CreateSampleDocx(path);

        var document = new WordDocument(path);

        Assert.Equal(new[] { "Title", "bold", " intro", "A1", "B1", "A2", "A2 second", "B2", "Remove me", "Closing" },
            document.Texts.Select(t => t.Text));
        Assert.Equal(new[] { "Titlebold intro", "A1", "B1", "A2", "A2 second", "B2", "Remove me", "Closing" },
            document.Paragraphs.Select(p => string.Concat(p.Texts.Select(t => t.Text))));
        var table = Assert.Single(document.Tables);
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal(new[] { 2, 1 }, table.Rows[1].Cells.Select(c => c.Paragraphs.Count));
        Assert.Equal(BorderValues.Single, table.Borders.TopBorder.BorderValue);
        Assert.True(((Run)document.Paragraphs[0].Children[1]).Style.IsBold);
    }

    [Fact]
    public void ChangedDocxSavesWithExactlyThoseChanges()
    {
        AssertChangesSaved(
            container =>
            {
                var table = container.ExtractElements<Table>().Single();
                table.GetCell(1, 0).Paragraphs[1].AddText(" added");
                table.GetCell(0, 1).AddParagraph(new Paragraph(new Text("New in B1")));
                container.Children.OfType<Paragraph>().Single(p => p.Texts.Any(t => t.Text == "Remove me")).Remove();
            },
            body =>
            {
                var cells = Cells(body);
                cells[1][0].Elements<W.Paragraph>().ElementAt(1)
                    .AppendChild(new W.Run(new W.Text(" added") { Space = SpaceProcessingModeValues.Preserve }));
                cells[0][1].AppendChild(new W.Paragraph(new W.Run(new W.Text("New in B1") { Space = SpaceProcessingModeValues.Preserve })));
                body.Elements<W.Paragraph>().Single(p => p.InnerText == "Remove me").Remove();
            });
    }

    [Fact]
    public void TextStyleCloneCopiesNestedValuesIndependently()
    {
        var style = new TextStyle { IsBold = true, Color = new Color("FF0000"), Underline = new Underline { ThemeShade = 128 } };

        var clone = style.Clone();
        clone.Underline.Color.ColorValue = "00FF00";
        var underlineClone = style.Underline.Clone();
        underlineClone.ThemeShade = 64;

        Assert.True(clone.IsBold);
        Assert.Equal(255, clone.Color.R);
        Assert.Equal(128, clone.Underline.ThemeShade);
        Assert.Equal("000000", style.Underline.Color.ColorValue);
        Assert.Equal(128, style.Underline.ThemeShade);
        Assert.Equal(UnderlineValues.Single, underlineClone.LineValue);
    }

    /// <summary>
    /// Loads the sample as WordDocument(path) does, changes the model, saves it as WordDocument's
    /// SaveAs does, and compares the saved body with the sample changed directly in its markup.
    /// </summary>
    private void AssertChangesSaved(Action<Container> changeModel, Action<W.Body> changeMarkup)
    {
        var path = Path.Combine(_dir, "existing.docx");
        var savedPath = Path.Combine(_dir, "changed.docx");
        var expectedPath = Path.Combine(_dir, "expected.docx");
        CreateSampleDocx(path);
        DocumentHandlerBase extractor = new DocumentHandler();
        var container = new Container(extractor.Load(path).Children.ToArray());

        changeModel(container);
        extractor.Save(container);
        extractor.SaveAs(savedPath);

        CreateSampleDocx(expectedPath);
        using (var expected = WordprocessingDocument.Open(expectedPath, true))
        {
            changeMarkup(expected.MainDocumentPart.Document.Body);
            expected.MainDocumentPart.Document.Save();
        }
        using var saved = WordprocessingDocument.Open(savedPath, false);
        using var want = WordprocessingDocument.Open(expectedPath, false);
        Assert.Empty(new OpenXmlValidator().Validate(saved));
        Assert.Equal(want.MainDocumentPart.Document.Body.OuterXml, saved.MainDocumentPart.Document.Body.OuterXml);
    }

    private static List<List<W.TableCell>> Cells(W.Body body) =>
        body.Elements<W.Table>().Single().Elements<W.TableRow>().Select(r => r.Elements<W.TableCell>().ToList()).ToList();

    /// <summary>
    /// A document as a word processor writes it: a styled run, a bordered table with a grid and a
    /// cell holding two paragraphs, and the body's closing section properties.
    /// </summary>
    private static void CreateSampleDocx(string path)
    {
        using var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document);
        var main = doc.AddMainDocumentPart();
        main.Document = new W.Document(new W.Body(
            new W.Paragraph(
                new W.Run(new W.Text("Title")),
                new W.Run(new W.RunProperties(new W.Bold()), new W.Text("bold")),
                new W.Run(new W.Text(" intro") { Space = SpaceProcessingModeValues.Preserve })),
            new W.Table(
                new W.TableProperties(
                    new W.TableStyle { Val = "TableGrid" },
                    new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto },
                    new W.TableBorders(
                        new W.TopBorder { Val = W.BorderValues.Single, Size = 4, Space = 0 },
                        new W.LeftBorder { Val = W.BorderValues.Single, Size = 4, Space = 0 },
                        new W.BottomBorder { Val = W.BorderValues.Single, Size = 4, Space = 0 },
                        new W.RightBorder { Val = W.BorderValues.Single, Size = 4, Space = 0 })),
                new W.TableGrid(new W.GridColumn { Width = "4500" }, new W.GridColumn { Width = "4500" }),
                new W.TableRow(Cell("A1"), Cell("B1")),
                new W.TableRow(Cell("A2", "A2 second"), Cell("B2"))),
            new W.Paragraph(new W.Run(new W.Text("Remove me"))),
            new W.Paragraph(new W.Run(new W.Text("Closing"))),
            new W.SectionProperties(
                new W.PageSize { Width = 11906U, Height = 16838U },
                new W.PageMargin { Top = 1440, Right = 1440U, Bottom = 1440, Left = 1440U, Header = 708U, Footer = 708U, Gutter = 0U })));
    }

    private static W.TableCell Cell(params string[] paragraphs) =>
        new W.TableCell(new OpenXmlElement[] { new W.TableCellProperties(new W.TableCellWidth { Width = "4500", Type = W.TableWidthUnitValues.Dxa }) }
            .Concat(paragraphs.Select(p => new W.Paragraph(new W.Run(new W.Text(p))))));
}
