using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using Xunit;
using static ZalvoRo.Tests.BehindLicenceCheck;
using ZalvoRo.Extensions;
using ZalvoRo.Models;
using ZalvoRo.Models.Enums;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace ZalvoRo.Tests
{
    /// <summary>
    /// The reader and the writer keep their state per document, so these tests run beside the others.
    /// </summary>
    [CollectionDefinition(nameof(TextTableTests))]
    public class TextTableCollection
    {
    }

    /// <summary>
    /// Text, paragraph and table jobs through the public API. Saving goes through the extractor that
    /// WordDocument's SaveAs uses after its licence check (the check itself stays in force); every
    /// result is checked with the OpenXml validator and read back.
    /// </summary>
    [Collection(nameof(TextTableTests))]
    public class TextTableTests : IDisposable
    {
        // ---------------------------------------------------------------- text runs

        [Fact]
        public void TextRunsKeepTheirStyleAndSpaces()
        {
            var style = new TextStyle
            {
                TextFont = new Font { FontFamily = "Arial", FontSize = 28 },
                Color = new Color("C00000"),
                IsBold = true,
                IsItalic = true,
                Underline = new Underline(),
                Strike = StrikeValue.Strike,
                SmallCaps = true,
                Shading = new Shading { Color = new Color("auto"), Fill = new Color("FFFF00"), ShadingPattern = ShadingPatternValues.Clear },
                Spacing = 20,
                CharacterScale = 120,
                Kern = 24,
                Emphasis = EmphasisMarkValues.Dot,
            };
            var doc = new WordDocument();
            // A theme colour has no hex value of its own.
            var theme = new TextStyle { Color = new Color("accent1") };
            doc.AddParagraph(new Paragraph(new Text("  spaced  words  ") { Style = style }, new Text(" plain "), new Text("theme") { Style = theme }));

            var path = SaveBehindLicence(doc);

            var runs = Body(path).Elements<W.Paragraph>().Single().Elements<W.Run>().ToList();
            Assert.Equal(3, runs.Count);
            var rPr = runs[0].RunProperties;
            Assert.NotNull(rPr.Bold);
            Assert.NotNull(rPr.Italic);
            Assert.Equal(W.UnderlineValues.Single, rPr.Underline.Val.Value);
            Assert.Equal("C00000", rPr.Color.Val.Value);
            Assert.Equal("28", rPr.FontSize.Val.Value);
            Assert.Equal("Arial", rPr.RunFonts.Ascii.Value);
            Assert.NotNull(rPr.Strike);
            Assert.Single(rPr.Elements<W.SmallCaps>());
            Assert.Equal("FFFF00", rPr.Shading.Fill.Value);
            Assert.Equal(20, rPr.Spacing.Val.Value);
            Assert.Equal(120, rPr.CharacterScale.Val.Value);
            Assert.Equal(24u, rPr.Kern.Val.Value);
            Assert.Equal(W.EmphasisMarkValues.Dot, rPr.Emphasis.Val.Value);
            Assert.Null(runs[1].RunProperties);
            Assert.Equal("  spaced  words  ", runs[0].InnerText);
            Assert.Equal(W.ThemeColorValues.Accent1, runs[2].RunProperties.Color.ThemeColor.Value);

            var back = new WordDocument(path);
            Assert.Equal(new[] { "  spaced  words  ", " plain ", "theme" }, back.Texts.Select(t => t.Text));
            var read = back.Texts[0].Style;
            Assert.True(read.IsBold);
            Assert.True(read.IsItalic);
            Assert.True(read.SmallCaps);
            Assert.Equal(StrikeValue.Strike, read.Strike);
            Assert.Equal("C00000", read.Color.ColorValue);
            Assert.Equal(28, read.TextFont.FontSize);
            Assert.Equal("Arial", read.TextFont.FontFamily);
            Assert.Equal(UnderlineValues.Single, read.Underline.LineValue);
            Assert.Equal("FFFF00", read.Shading.Fill.ColorValue);
            Assert.Equal(20, read.Spacing);
            Assert.Equal(120, read.CharacterScale);
            Assert.Equal(EmphasisMarkValues.Dot, read.Emphasis);
        }

        // ---------------------------------------------------------------- paragraphs

        [Fact]
        public void ParagraphsKeepJustificationIndentationSpacingAndBorders()
        {
            var indentation = new ParagraphIndentation();
            indentation.SetLeft(720);
            indentation.SetFirstLine(360);
            var border = new BorderStyle { BorderValue = BorderValues.Single, BorderSize = 4, BorderSpace = 1, BorderColor = new Color("0000FF") };
            var full = new ParagraphStyle
            {
                Justification = JustificationValues.Right,
                Indentation = indentation,
                SpacingBetweenLines = new SpacingBetweenLines { Before = 120, After = 240, Line = 360, LineRule = LineSpacingRuleValues.Auto },
                Borders = new ParagraphBorders { TopBorder = border, BottomBorder = border },
                KeepWithNextParagraph = true,
                AdjustRightIndent = true,
                RightToLeft = true,
            };
            // Only some values set: the others must stay out of the markup.
            var partial = new ParagraphStyle { SpacingBetweenLines = new SpacingBetweenLines { After = 200 } };

            var doc = new WordDocument();
            doc.AddParagraph(new Paragraph(new Text("styled")).SetStyle(full));
            doc.AddParagraph(new Paragraph(new Text("partly styled")).SetStyle(partial));

            var path = SaveBehindLicence(doc);

            var paragraphs = Body(path).Elements<W.Paragraph>().ToList();
            var pPr = paragraphs[0].ParagraphProperties;
            Assert.Equal(W.JustificationValues.Right, pPr.Justification.Val.Value);
            Assert.Equal("720", pPr.Indentation.Left.Value);
            Assert.Equal("360", pPr.Indentation.FirstLine.Value);
            Assert.Null(pPr.Indentation.Hanging);
            Assert.Equal("120", pPr.SpacingBetweenLines.Before.Value);
            Assert.Equal("240", pPr.SpacingBetweenLines.After.Value);
            Assert.Equal("360", pPr.SpacingBetweenLines.Line.Value);
            Assert.Equal(W.LineSpacingRuleValues.Auto, pPr.SpacingBetweenLines.LineRule.Value);
            Assert.Equal(W.BorderValues.Single, pPr.ParagraphBorders.TopBorder.Val.Value);
            Assert.Equal("0000FF", pPr.ParagraphBorders.BottomBorder.Color.Value);
            Assert.NotNull(pPr.KeepNext);
            Assert.NotNull(pPr.AdjustRightIndent);
            Assert.Null(pPr.ContextualSpacing);
            Assert.NotNull(pPr.BiDi);
            var spacing = paragraphs[1].ParagraphProperties.SpacingBetweenLines;
            Assert.Equal("200", spacing.After.Value);
            Assert.Null(spacing.Before);
            Assert.Null(spacing.Line);
            Assert.Null(spacing.LineRule);

            var back = new WordDocument(path);
            Assert.Equal(new[] { "styled", "partly styled" }, back.Texts.Select(t => t.Text));
            var read = back.Paragraphs[0].Style;
            Assert.Equal(JustificationValues.Right, read.Justification);
            Assert.Equal(720, read.Indentation.GetLeft());
            Assert.Equal(360, read.Indentation.GetFirstLine());
            Assert.Equal(240, read.SpacingBetweenLines.After);
            Assert.Equal(LineSpacingRuleValues.Auto, read.SpacingBetweenLines.LineRule);
            Assert.Equal(BorderValues.Single, read.Borders.TopBorder.BorderValue);
            Assert.True(read.KeepWithNextParagraph);
            Assert.True(read.AdjustRightIndent);
            Assert.True(read.RightToLeft);
            Assert.Equal(200, back.Paragraphs[1].Style.SpacingBetweenLines.After);
        }

        [Fact]
        public void ParagraphStyleIdNamesAParagraphStyleOfTheDocument()
        {
            // A new document has no styles part: the id is written as given.
            var fresh = new WordDocument();
            fresh.AddParagraph(new Paragraph(new Text("quoted")).SetStyle(new ParagraphStyle { StyleId = "Quote" }));
            var freshPath = SaveBehindLicence(fresh);
            Assert.Equal("Quote", Body(freshPath).Elements<W.Paragraph>().Single().ParagraphProperties.ParagraphStyleId.Val.Value);

            // In a document with styles, the StyleId is looked up among the paragraph styles' names.
            var styles = new W.Styles(new W.Style(new W.StyleName { Val = "Quote" }) { Type = W.StyleValues.Paragraph, StyleId = "MyQuote" });
            var loaded = new WordDocument(MakeDocx(new[] { Para("first") }, styles));
            loaded.AddParagraph(new Paragraph(new Text("quoted")).SetStyle(new ParagraphStyle { StyleId = "Quote" }));
            var loadedPath = SaveBehindLicence(loaded);
            Assert.Equal("MyQuote", Body(loadedPath).Elements<W.Paragraph>().Last().ParagraphProperties.ParagraphStyleId.Val.Value);
        }

        // ---------------------------------------------------------------- tables built in code

        [Fact]
        public void TableBuiltInCodeHasWidthsBordersZebraColoursAndMergedCells()
        {
            var table = new Table(3, 3) { Zebra = new ZebraColor("EEEEEE", "CCCCCC") };
            table.SetWidth(6, Units.inch);
            table.GetRow(0).Height = 0.5;
            foreach (var cell in table)
            {
                cell.SetWidth(2, Units.inch);
            }
            table[0, 0].Paragraphs[0].AddText("A1");
            table[1, 1].AddParagraph(new Paragraph(new Text("first")));
            table[1, 1].AddParagraph(new Paragraph(new Text("second")));
            table[1, 2].VerticalAlignment = VerticalAlign.Center;
            // A cell's own shading, given without a pattern, comes before the zebra colour.
            table[0, 2].Shading = new Shading { Color = new Color("auto"), Fill = new Color("FF0000") };
            // A table nested in a cell, followed by a paragraph of that cell.
            var inner = new Table(1, 1);
            inner[0, 0].Paragraphs[0].AddText("inner");
            table[0, 1].AddTable(inner);
            table[0, 1].AddParagraph(new Paragraph());
            // Row 3: the first cell spans the first two grid columns.
            table[2, 0].GridSpan = 2;
            table[2, 0].SetWidth(4, Units.inch);
            table.GetRow(2).GetChildByIndex<TableCell>(1).Remove();
            table[2, 1].AddText("C3");

            var doc = new WordDocument();
            doc.AddParagraph(new Paragraph(new Text("before")));
            doc.AddTable(table);
            doc.AddParagraph(new Paragraph(new Text("after")));

            var path = SaveBehindLicence(doc);

            var body = Body(path);
            Assert.Equal(new[] { "p", "tbl", "p" }, body.ChildElements.Where(e => !(e is W.SectionProperties)).Select(e => e.LocalName));
            var tbl = body.Elements<W.Table>().Single();
            Assert.Equal("8640", tbl.GetFirstChild<W.TableProperties>().TableWidth.Width.Value);
            Assert.Equal(3, tbl.GetFirstChild<W.TableGrid>().Elements<W.GridColumn>().Count());
            Assert.Equal(W.BorderValues.Single, tbl.GetFirstChild<W.TableProperties>().TableBorders.TopBorder.Val.Value);
            var rows = tbl.Elements<W.TableRow>().ToList();
            Assert.Equal(new[] { 3, 3, 2 }, rows.Select(r => r.Elements<W.TableCell>().Count()));
            var cells = rows.Select(r => r.Elements<W.TableCell>().ToList()).ToList();
            Assert.Equal(720u, rows[0].TableRowProperties.GetFirstChild<W.TableRowHeight>().Val.Value);
            Assert.Equal("2880", cells[0][0].TableCellProperties.TableCellWidth.Width.Value);
            Assert.Equal(W.BorderValues.Single, cells[0][0].TableCellProperties.TableCellBorders.LeftBorder.Val.Value);
            Assert.Equal("EEEEEE", cells[0][1].TableCellProperties.Shading.Fill.Value);
            Assert.Equal("CCCCCC", cells[1][1].TableCellProperties.Shading.Fill.Value);
            Assert.Equal("EEEEEE", cells[2][0].TableCellProperties.Shading.Fill.Value);
            Assert.Equal(W.TableVerticalAlignmentValues.Center, cells[1][2].TableCellProperties.TableCellVerticalAlignment.Val.Value);
            Assert.Equal("FF0000", cells[0][2].TableCellProperties.Shading.Fill.Value);
            Assert.Equal(W.ShadingPatternValues.Clear, cells[0][2].TableCellProperties.Shading.Val.Value);
            Assert.Equal(2, cells[2][0].TableCellProperties.GridSpan.Val.Value);
            Assert.Equal("5760", cells[2][0].TableCellProperties.TableCellWidth.Width.Value);
            Assert.Equal("A1", cells[0][0].InnerText);
            Assert.Equal(new[] { "p", "tbl", "p" }, cells[0][1].ChildElements.Skip(1).Select(e => e.LocalName));
            Assert.Equal("inner", cells[0][1].Elements<W.Table>().Single().InnerText);
            Assert.Equal(new[] { "", "first", "second" }, cells[1][1].Elements<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal("C3", cells[2][1].InnerText);

            var back = new WordDocument(path);
            var read = back.Tables.Single();
            Assert.Equal(new[] { 3, 3, 2 }, read.Rows.Select(r => r.Cells.Count));
            Assert.Equal(3, read[1, 1].Paragraphs.Count);
            Assert.Equal(new[] { "first", "second" }, read[1, 1].Texts.Select(t => t.Text));
            Assert.Equal(BorderValues.Single, read.Borders.TopBorder.BorderValue);
            Assert.Equal(new[] { "before", "A1", "inner", "first", "second", "C3", "after" }, back.Texts.Select(t => t.Text));

            // Edited in the nested table, the loaded document and, saved a second time, the one built
            // in code change that table only.
            read[0, 1].Tables.Single()[0, 0].Paragraphs[0].Texts[0].Text = "inner, loaded";
            inner[0, 0].Paragraphs[0].Texts[0].Text = "inner, built";
            foreach (var (edited, text) in new[] { (back, "inner, loaded"), (doc, "inner, built") })
            {
                var again = Body(SaveBehindLicence(edited)).Elements<W.Table>().Single().Elements<W.TableRow>().First().Elements<W.TableCell>().ToList();
                Assert.Equal("A1", again[0].InnerText);
                Assert.Equal(text, again[1].Elements<W.Table>().Single().InnerText);
            }
        }

        [Fact]
        public void ClonedTablesAndRowsAreWrittenAsCopies()
        {
            var table = new Table(2, 2);
            table[0, 0].Paragraphs[0].AddText("a");
            table[1, 1].AddParagraph(new Paragraph(new Text("b")));
            var copy = (Table)table.Clone();
            copy.AddRow((TableRow)table.GetRow(0).Clone());
            copy[0, 0].Paragraphs[0].Texts[0].Text = "copy of a";

            var doc = new WordDocument();
            doc.AddTable(table);
            doc.AddParagraph(new Paragraph(new Text("between")));
            doc.AddTable(copy);

            var path = SaveBehindLicence(doc);

            var tables = Body(path).Elements<W.Table>().ToList();
            Assert.Equal(2, tables.Count);
            Assert.Equal(tables[0].GetFirstChild<W.TableProperties>().OuterXml, tables[1].GetFirstChild<W.TableProperties>().OuterXml);
            Assert.Equal(new[] { "a", "", "", "b" }, tables[0].Descendants<W.TableCell>().Select(c => c.InnerText));
            Assert.Equal(new[] { "copy of a", "", "", "b", "a", "" }, tables[1].Descendants<W.TableCell>().Select(c => c.InnerText));
            Assert.Equal(2, tables[1].Descendants<W.TableCell>().ElementAt(3).Elements<W.Paragraph>().Count());
        }

        // ---------------------------------------------------------------- tables read from a file

        [Fact]
        public void TableReadFromFileWithSeveralParagraphsInACellIsEditedInPlace()
        {
            var path = MakeDocx(
                Para("intro"),
                Tbl(new[] { new[] { new[] { "one", "two", "three" }, new[] { "b1" } },
                            new[] { new[] { "a2" }, new[] { "b2" } } }),
                Para("outro"));

            var doc = new WordDocument(path);
            var table = doc.Tables.Single();
            Assert.Equal(2, table.Rows.Count);
            var cell = table[0, 0];
            Assert.Equal(new[] { "one", "two", "three" }, cell.Paragraphs.Select(p => p.Texts.Single().Text));

            // The second and third paragraphs of the cell are edited, then one more is added.
            cell.Paragraphs[1].Texts[0].Text = "TWO";
            cell.Paragraphs[2].AddText(" and more");
            cell.AddParagraph(new Paragraph(new Text("four")));
            table[1, 1].Paragraphs[0].Texts[0].Text = "B2";
            table[1, 0].Paragraphs[0].Replace(new Paragraph(new Text("A2")));
            // An empty row of the same cells goes between the two rows.
            table.GetRow(0).InsertRowAfterSelf();

            var saved = SaveBehindLicence(doc);

            var body = Body(saved);
            Assert.Equal(new[] { "intro", "outro" }, body.Elements<W.Paragraph>().Select(p => p.InnerText));
            var cells = body.Elements<W.Table>().Single().Elements<W.TableRow>().Select(r => r.Elements<W.TableCell>().ToList()).ToList();
            Assert.Equal(new[] { "one", "TWO", "three and more", "four" }, cells[0][0].Elements<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal("b1", cells[0][1].InnerText);
            Assert.Equal(new[] { "", "" }, cells[1].Select(c => c.InnerText));
            Assert.Equal(new[] { "A2", "B2" }, cells[2].Select(c => c.InnerText));

            var back = new WordDocument(saved);
            Assert.Equal(4, back.Tables[0][0, 0].Paragraphs.Count);
        }

        // ---------------------------------------------------------------- editing a loaded document

        [Fact]
        public void LoadedDocumentEditedAndSavedHoldsExactlyTheChanges()
        {
            var path = MakeDocx(
                Para("Title"),
                new W.Paragraph(new W.Run(new W.RunProperties(new W.Italic()), new W.Text("Second"))),
                Tbl(new[] { new[] { new[] { "cell" } } }),
                Para("Tail"),
                new W.SectionProperties(new W.PageSize { Width = 11906, Height = 16838 }));

            var doc = new WordDocument(path);
            doc.Paragraphs[0].Texts[0].Text = "New title";
            doc.Paragraphs[1].Texts[0].Style = new TextStyle { IsBold = true };
            doc.Paragraphs.Single(p => p.Texts.Any(t => t.Text == "Tail")).Remove();
            doc.AddParagraph(new Paragraph(new Text("Added")));
            var added = new Table(1, 2);
            added[0, 1].Paragraphs[0].AddText("new cell");
            doc.AddTable(added);

            var saved = SaveBehindLicence(doc);

            var body = Body(saved);
            Assert.Equal(new[] { "p", "p", "tbl", "p", "tbl", "sectPr" }, body.ChildElements.Select(e => e.LocalName));
            var paragraphs = body.Elements<W.Paragraph>().ToList();
            Assert.Equal(new[] { "New title", "Second", "Added" }, paragraphs.Select(p => p.InnerText));
            var rPr = paragraphs[1].Elements<W.Run>().Single().Elements<W.RunProperties>().Single();
            Assert.NotNull(rPr.Bold);
            Assert.Null(rPr.Italic);
            Assert.Equal("cell", body.Elements<W.Table>().First().InnerText);
            Assert.Equal("new cell", body.Elements<W.Table>().Last().InnerText);

            var back = new WordDocument(saved);
            Assert.Equal(new[] { "New title", "Second", "cell", "Added", "new cell" }, back.Texts.Select(t => t.Text));
            Assert.True(back.Texts[1].Style.IsBold);
        }

        [Fact]
        public void RunsAndTextsAreModifiedInPlace()
        {
            // One run holding two texts, and a paragraph with two runs.
            var path = MakeDocx(
                new W.Paragraph(new W.Run(new W.Text("first"), new W.Break(), new W.Text("second"))),
                new W.Paragraph(new W.Run(new W.Text("left")), new W.Run(new W.Text("right"))));

            var doc = new WordDocument(path);
            doc.Paragraphs[0].Texts[1].Text = "  2nd  ";
            doc.Paragraphs[1].Texts[1].Text = "RIGHT";
            doc.Paragraphs[1].Texts[1].Style = new TextStyle { IsItalic = true };
            // The first run of the second paragraph is replaced by a new one.
            doc.Paragraphs[1].Children[0].Replace(new Run(new Text("LEFT")));

            var saved = SaveBehindLicence(doc);

            var paragraphs = Body(saved).Elements<W.Paragraph>().ToList();
            Assert.Equal(new[] { "first", "  2nd  " }, paragraphs[0].Descendants<W.Text>().Select(t => t.Text));
            Assert.NotNull(paragraphs[0].Descendants<W.Break>().SingleOrDefault());
            var runs = paragraphs[1].Elements<W.Run>().ToList();
            Assert.Equal(new[] { "LEFT", "RIGHT" }, runs.Select(r => r.InnerText));
            Assert.Null(runs[0].RunProperties);
            Assert.NotNull(runs[1].RunProperties.Italic);

            var back = new WordDocument(saved);
            Assert.Equal(new[] { "first", "  2nd  ", "LEFT", "RIGHT" }, back.Texts.Select(t => t.Text));
        }

        [Fact]
        public void RemovedElementsOfALoadedDocumentAreRemoved()
        {
            var path = MakeDocx(
                Para("keep 1"),
                Para("drop"),
                new W.Paragraph(new W.Run(new W.Text("gone"), new W.Break(), new W.Text("stays"))),
                Tbl(new[] { new[] { new[] { "r1" } }, new[] { new[] { "r2" } }, new[] { new[] { "r3", "r3 gone" } } }),
                Para("keep 2"));

            var doc = new WordDocument(path);
            doc.Paragraphs.Single(p => p.Texts.Any(t => t.Text == "drop")).Remove();
            doc.Tables[0][2, 0].Paragraphs[1].Remove();
            doc.Tables[0].RemoveRow(1);
            // One text of a run goes; the text after it is changed in the same save.
            var texts = doc.Paragraphs.Single(p => p.Texts.Any(t => t.Text == "gone")).Texts;
            texts[0].Remove();
            texts[1].Text = "stays, changed";

            var saved = SaveBehindLicence(doc);

            var body = Body(saved);
            Assert.Equal(new[] { "keep 1", "stays, changed", "keep 2" }, body.Elements<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal(new[] { "br", "t" }, body.Elements<W.Paragraph>().ElementAt(1).Elements<W.Run>().Single().ChildElements.Select(e => e.LocalName));
            Assert.Equal(new[] { "r1", "r3" }, body.Elements<W.Table>().Single().Elements<W.TableRow>().Select(r => r.InnerText));
        }

        [Fact]
        public void SavingTwiceWritesEachChangeOnce()
        {
            var path = MakeDocx(Para("one"), Tbl(new[] { new[] { new[] { "c" } } }));
            var doc = new WordDocument(path);
            doc.AddParagraph(new Paragraph(new Text("two")));
            doc.Tables[0][0, 0].AddParagraph(new Paragraph(new Text("c2")));

            var first = SaveBehindLicence(doc);
            var second = SaveBehindLicence(doc);

            Assert.Equal(Body(first).OuterXml, Body(second).OuterXml);
            Assert.Equal(new[] { "one", "two" }, Body(second).Elements<W.Paragraph>().Select(p => p.InnerText));

            // A change made after the first save is written on top of it.
            doc.Paragraphs.Single(p => p.Texts.Any(t => t.Text == "two")).Texts[0].Text = "TWO";
            doc.AddParagraph(new Paragraph(new Text("three")));
            var third = SaveBehindLicence(doc);

            var body = Body(third);
            Assert.Equal(new[] { "one", "TWO", "three" }, body.Elements<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal(new[] { "c", "c2" }, body.Descendants<W.TableCell>().Single().Elements<W.Paragraph>().Select(p => p.InnerText));

            // A paragraph of a section, edited after the save that wrote it, is found in its section.
            var section = new DocumentSection(new Paragraph(new Text("s1")), new Paragraph(new Text("s2")));
            doc.AddSection(section);
            SaveBehindLicence(doc);
            section.Paragraphs[1].Texts[0].Text = "S2";
            Assert.Equal(new[] { "one", "TWO", "three", "s1", "S2" }, Body(SaveBehindLicence(doc)).Elements<W.Paragraph>().Select(p => p.InnerText));
        }

        [Fact]
        public void TwoDocumentsOpenAtOnceKeepTheirOwnContent()
        {
            var first = new WordDocument(MakeDocx(Para("first document")));
            var second = new WordDocument(MakeDocx(Para("second document"), Para("more")));
            first.AddParagraph(new Paragraph(new Text("added to first")));
            second.AddParagraph(new Paragraph(new Text("added to second")));

            var savedFirst = SaveBehindLicence(first);
            var savedSecond = SaveBehindLicence(second);

            Assert.Equal(new[] { "first document", "added to first" }, Body(savedFirst).Elements<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal(new[] { "second document", "more", "added to second" }, Body(savedSecond).Elements<W.Paragraph>().Select(p => p.InnerText));

            // Loaded, edited and saved on several threads at once, each keeps its own content. The
            // documents are long enough for the walks to overlap.
            var sources = Enumerable.Range(0, 8).Select(i => MakeDocx(Enumerable.Range(0, 200).Select(_ => Para("document " + i)).ToArray())).ToArray();
            var saved = new string[sources.Length];
            System.Threading.Tasks.Parallel.For(0, sources.Length, i =>
            {
                var document = new WordDocument(sources[i]);
                document.AddParagraph(new Paragraph(new Text("added to " + i)));
                saved[i] = SaveBehindLicence(document);
            });
            for (int i = 0; i < sources.Length; i++)
            {
                Assert.Equal(Enumerable.Repeat("document " + i, 200).Append("added to " + i), Body(saved[i]).Elements<W.Paragraph>().Select(p => p.InnerText));
            }
        }

        // ---------------------------------------------------------------- loading ordinary documents

        [Fact]
        public void OrdinaryDocumentsLoadWithoutCrashing()
        {
            // Borders with only a value, as Word writes them to switch a side off.
            var borders = MakeDocx(
                new W.Paragraph(
                    new W.ParagraphProperties(new W.ParagraphBorders(new W.TopBorder { Val = W.BorderValues.Nil })),
                    new W.Run(new W.Text("bordered"))),
                new W.Table(
                    new W.TableProperties(new W.TableBorders(new W.TopBorder { Val = W.BorderValues.Nil }, new W.BottomBorder { Val = W.BorderValues.None })),
                    new W.TableGrid(new W.GridColumn { Width = "2000" }),
                    new W.TableRow(new W.TableCell(
                        new W.TableCellProperties(new W.TableCellBorders(new W.LeftBorder { Val = W.BorderValues.Nil }, new W.RightBorder { Val = W.BorderValues.Nil })),
                        Para("in cell")))));
            var doc = new WordDocument(borders);
            Assert.Equal(new[] { "bordered", "in cell" }, doc.Texts.Select(t => t.Text));
            Assert.Equal(BorderValues.Nil, doc.Tables[0].Borders.TopBorder.BorderValue);
            Assert.Equal(BorderValues.Nil, doc.Paragraphs[0].Style.Borders.TopBorder.BorderValue);
            doc.AddParagraph(new Paragraph(new Text("end")));
            Assert.Equal(new[] { "bordered", "end" }, Body(SaveBehindLicence(doc)).Elements<W.Paragraph>().Select(p => p.InnerText));

            // A styles part whose document defaults are empty.
            var emptyDefaults = MakeDocx(new[] { Para("text") },
                new W.Styles(new W.DocDefaults(new W.RunPropertiesDefault(), new W.ParagraphPropertiesDefault())));
            Assert.Equal("text", new WordDocument(emptyDefaults).Texts.Single().Text);

            // An empty body.
            var empty = new WordDocument(MakeDocx());
            Assert.Empty(empty.Paragraphs);
            empty.AddParagraph(new Paragraph(new Text("first words")));
            Assert.Equal("first words", Body(SaveBehindLicence(empty)).InnerText);
        }

        // ---------------------------------------------------------------- 001_BelteLor's label sheet

        [Fact]
        public void LabelSheetCellsAreFilledAsTheLabelPrinterDoes()
        {
            // The template: one table of label slots, columns alternating with narrow gaps, each
            // cell holding one empty paragraph.
            var grid = new W.TableGrid();
            var tbl = new W.Table(
                new W.TableProperties(new W.TableWidth { Width = "11338", Type = W.TableWidthUnitValues.Dxa }, new W.TableLayout { Type = W.TableLayoutValues.Fixed }),
                grid);
            for (int c = 0; c < 9; c++)
            {
                grid.Append(new W.GridColumn { Width = c % 2 == 0 ? "2154" : "142" });
            }
            for (int r = 0; r < 3; r++)
            {
                var row = new W.TableRow(new W.TableRowProperties(new W.TableRowHeight { Val = 981, HeightType = W.HeightRuleValues.Exact }));
                for (int c = 0; c < 9; c++)
                {
                    row.Append(new W.TableCell(
                        new W.TableCellProperties(new W.TableCellWidth { Width = c % 2 == 0 ? "2154" : "142", Type = W.TableWidthUnitValues.Dxa }),
                        new W.Paragraph()));
                }
                tbl.Append(row);
            }
            var template = MakeDocx(tbl);

            // The calls Label2WordProcessor makes, for two positions starting at slot 4 (so the
            // second one goes to the next row).
            var doc = new WordDocument(template);
            var artikelnr = new TextStyle
            {
                TextFont = new Font() { FontSize = 16 },
                Color = Color.FromArgb(115, 151, 81),
                IsBold = true,
                Underline = new Underline(),
            };
            var groessen = new TextStyle
            {
                TextFont = new Font() { FontSize = 12 },
                IsBold = true
            };
            var slots = new[] { (row: 0, column: 8, number: "4711"), (row: 1, column: 0, number: "4712") };
            foreach (var slot in slots)
            {
                var nrTextElement = new Text(@"Art-Nr. " + slot.number) { Style = artikelnr };
                var paraStyle = new ParagraphStyle();
                paraStyle.Justification = JustificationValues.Center;
                var lines = new[] { "20 mm", "Ware", "Rot", "3 Stk" }.Select(line =>
                {
                    var para = new Paragraph(new Text(line) { Style = groessen });
                    para.SetStyle(paraStyle);
                    return para;
                }).ToList();

                var cell = doc.Tables[0].Rows[slot.row].Cells[slot.column];
                cell.Paragraphs[0].AddText(nrTextElement);
                foreach (var para in lines)
                {
                    cell.AddParagraph(para);
                }
            }

            var saved = SaveBehindLicence(doc);

            var rows = Body(saved).Elements<W.Table>().Single().Elements<W.TableRow>().ToList();
            Assert.Equal(3, rows.Count);
            foreach (var slot in slots)
            {
                var cell = rows[slot.row].Elements<W.TableCell>().ElementAt(slot.column);
                var paragraphs = cell.Elements<W.Paragraph>().ToList();
                Assert.Equal(new[] { "Art-Nr. " + slot.number, "20 mm", "Ware", "Rot", "3 Stk" }, paragraphs.Select(p => p.InnerText));
                var number = paragraphs[0].Elements<W.Run>().Single().RunProperties;
                Assert.NotNull(number.Bold);
                Assert.Equal("16", number.FontSize.Val.Value);
                Assert.Equal("739751", number.Color.Val.Value);
                Assert.Equal(W.UnderlineValues.Single, number.Underline.Val.Value);
                foreach (var line in paragraphs.Skip(1))
                {
                    Assert.Equal(W.JustificationValues.Center, line.ParagraphProperties.Justification.Val.Value);
                    Assert.NotNull(line.Elements<W.Run>().Single().RunProperties.Bold);
                    Assert.Equal("12", line.Elements<W.Run>().Single().RunProperties.FontSize.Val.Value);
                }
            }
            // All other slots are left as the template had them.
            var untouched = rows.SelectMany(r => r.Elements<W.TableCell>()).Count(c => c.Elements<W.Paragraph>().Count() == 1 && c.InnerText == "");
            Assert.Equal(27 - slots.Length, untouched);

            var back = new WordDocument(saved);
            Assert.Equal(5, back.Tables[0][0, 8].Paragraphs.Count);
            Assert.Equal("Art-Nr. 4712", back.Tables[0][1, 0].Texts[0].Text);
        }

        // ---------------------------------------------------------------- properties, merges and row borders

        [Fact]
        public void LoadedParagraphTableRowAndCellTakeTheirNewProperties()
        {
            var path = MakeDocx(
                new W.Paragraph(new W.ParagraphProperties(new W.Justification { Val = W.JustificationValues.Center }), new W.Run(new W.Text("centred"))),
                Tbl(new[] { new[] { new[] { "a" }, new[] { "b" } } }));
            var doc = new WordDocument(path);
            doc.Paragraphs[0].SetStyle(new ParagraphStyle { Justification = JustificationValues.Right });
            var table = doc.Tables[0];
            table.SetWidth(3, Units.inch);
            table.GetRow(0).SetHeight(500);
            table[0, 1].SetWidth(1, Units.inch);

            var body = Body(SaveBehindLicence(doc));

            var paragraph = body.Elements<W.Paragraph>().Single();
            Assert.Equal(W.JustificationValues.Right, paragraph.ParagraphProperties.Justification.Val.Value);
            Assert.Equal("centred", paragraph.InnerText);
            var tbl = body.Elements<W.Table>().Single();
            Assert.Equal("4320", tbl.GetFirstChild<W.TableProperties>().TableWidth.Width.Value);
            var row = tbl.Elements<W.TableRow>().Single();
            Assert.Equal(500u, row.TableRowProperties.GetFirstChild<W.TableRowHeight>().Val.Value);
            Assert.Equal(new[] { "2000", "1440" }, row.Elements<W.TableCell>().Select(c => c.TableCellProperties.TableCellWidth.Width.Value));
            Assert.Equal(new[] { "a", "b" }, row.Elements<W.TableCell>().Select(c => c.InnerText));
        }

        [Fact]
        public void MergedAndSplitCellsAreMergedInTheFile()
        {
            var merged = new Table(4, 3);
            merged.MergeCells(1, 0, 2, 0).MergeCells(0, 1, 0, 2);
            merged[0, 2].Paragraphs[0].AddText("joined");
            var split = new Table(2, 2);
            split[1, 1].Split(2, 2);
            var doc = new WordDocument();
            doc.AddTable(merged);
            doc.AddTable(split);

            var path = SaveBehindLicence(doc);

            // Saved again, the merges are not applied twice.
            Assert.Equal(Body(path).OuterXml, Body(SaveBehindLicence(doc)).OuterXml);
            var tables = Body(path).Elements<W.Table>().Select(t => t.Elements<W.TableRow>().Select(r => r.Elements<W.TableCell>().Select(c => c.TableCellProperties).ToList()).ToList()).ToList();
            Assert.Equal(new[] { 2, 3, 3, 3 }, tables[0].Select(r => r.Count));
            Assert.Equal(2, tables[0][0][1].GridSpan.Val.Value);
            Assert.Equal("joined", tables[0][0][1].Parent.InnerText);
            Assert.Equal(W.MergedCellValues.Restart, tables[0][1][0].VerticalMerge.Val.Value);
            Assert.Null(tables[0][2][0].VerticalMerge.Val);
            Assert.Equal(new[] { 2, 3, 3 }, tables[1].Select(r => r.Count));
            Assert.Equal(2, tables[1][0][1].GridSpan.Val.Value);
            Assert.Equal(W.MergedCellValues.Restart, tables[1][1][0].VerticalMerge.Val.Value);
            Assert.Null(tables[1][2][0].VerticalMerge.Val);
        }

        [Fact]
        public void RowBordersAreKeptByTheRowAndItsCopy()
        {
            var table = new Table(2, 1);
            var border = new BorderStyle { BorderValue = BorderValues.Double, BorderSize = 6, BorderColor = new Color("FF0000") };
            table.GetRow(0).SetBorders(new TableBorders { TopBorder = border, BottomBorder = border, LeftBorder = border, RightBorder = border });
            var doc = new WordDocument();
            doc.AddTable(table);
            var loaded = new WordDocument(SaveBehindLicence(doc));
            // Copies of the loaded rows, the second with row properties but no borders of its own.
            loaded.Tables[0].AddRow((TableRow)loaded.Tables[0].GetRow(0).Clone()).AddRow((TableRow)loaded.Tables[0].GetRow(1).Clone());

            var rows = Body(SaveBehindLicence(loaded)).Elements<W.Table>().Single().Elements<W.TableRow>();

            Assert.Equal(new W.BorderValues?[] { W.BorderValues.Double, null, W.BorderValues.Double, null }, rows.Select(r => r.TablePropertyExceptions?.TableBorders.TopBorder.Val.Value));
        }

        // ---------------------------------------------------------------- helpers

        private readonly List<string> files = new List<string>();

        public void Dispose()
        {
            foreach (var file in files)
            {
                File.Delete(file);
            }
        }

        private string NewPath()
        {
            var path = Path.Combine(Path.GetTempPath(), "zalvoro-tt-" + Guid.NewGuid().ToString("N") + ".docx");
            lock (files) files.Add(path);
            return path;
        }

        private string SaveBehindLicence(WordDocument document)
        {
            var path = NewPath();
            SaveBehindLicenceCheck(document, path);
            AssertValid(path);
            return path;
        }

        private static W.Body Body(string path)
        {
            using var package = WordprocessingDocument.Open(path, false);
            return (W.Body)package.MainDocumentPart.Document.Body.CloneNode(true);
        }

        private string MakeDocx(params OpenXmlElement[] bodyContent) => MakeDocx(bodyContent, null);

        private string MakeDocx(OpenXmlElement[] bodyContent, W.Styles styles)
        {
            var path = NewPath();
            using (var package = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                var main = package.AddMainDocumentPart();
                main.Document = new W.Document(new W.Body(bodyContent));
                if (styles != null)
                {
                    main.AddNewPart<StyleDefinitionsPart>().Styles = styles;
                }
            }
            return path;
        }

        private static W.Paragraph Para(string text) => new W.Paragraph(new W.Run(new W.Text(text)));

        /// <summary>
        /// A table from rows of cells of paragraph texts, with a grid and widths as Word writes it.
        /// </summary>
        private static W.Table Tbl(string[][][] rows)
        {
            int columns = rows.Max(r => r.Length);
            var table = new W.Table(
                new W.TableProperties(new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto }),
                new W.TableGrid(Enumerable.Range(0, columns).Select(_ => new W.GridColumn { Width = "2000" })));
            foreach (var row in rows)
            {
                table.Append(new W.TableRow(row.Select(cell => new W.TableCell(
                    new[] { (OpenXmlElement)new W.TableCellProperties(new W.TableCellWidth { Width = "2000", Type = W.TableWidthUnitValues.Dxa }) }
                        .Concat(cell.Select(Para))))));
            }
            return table;
        }
    }
}
