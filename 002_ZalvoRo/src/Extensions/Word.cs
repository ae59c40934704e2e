/*
 * Extension methods over the Open XML SDK that edit a Word package in place and read its styles
 * into the ZalvoRo models. The editing methods insert runs, rows and cells next to or before
 * existing ones, swap drawings and alternate content for newly built ones, and fold a rectangle of
 * table cells into one cell using gridSpan and vMerge. The overloads that search the document body
 * save the main document; the others leave saving to the caller. The numbering methods are meant
 * to run in order: CreateNumberingPart declares namespaces and yields the part, CreateAbstractNum
 * and CreateNumberingInstance add linked definitions with random odd ids, and SetupLevel fills the
 * abstract definition one level at a time. The reading methods walk down from the styles part,
 * turning each style, its run and paragraph properties, and their fonts, borders, spacing,
 * indentation, underline and shading into model objects.
 */
#pragma warning disable SG0023 // Potential paths from arbitrary sources may be passed to 'XmlNode.(Local)Name', verify that the input is sanitized.
namespace ZalvoRo.Extensions
{
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Validation;
    using DocumentFormat.OpenXml.Wordprocessing;
    using ZalvoRo.Models;
    using ZalvoRo.Models.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Style = ZalvoRo.Models.Style;
    using Font = ZalvoRo.Models.Font;
    using Color = ZalvoRo.Models.Color;
    using Underline = ZalvoRo.Models.Underline;
    using Shading = ZalvoRo.Models.Shading;
    using SpacingBetweenLines = ZalvoRo.Models.SpacingBetweenLines;
    using ParagraphBorders = ZalvoRo.Models.ParagraphBorders;
    using StyleValues = ZalvoRo.Models.Enums.StyleValues;
    using ThemeFontValues = ZalvoRo.Models.Enums.ThemeFontValues;
    using EmphasisMarkValues = ZalvoRo.Models.Enums.EmphasisMarkValues;
    using VerticalPositionValues = ZalvoRo.Models.Enums.VerticalPositionValues;
    using JustificationValues = ZalvoRo.Models.Enums.JustificationValues;
    using VerticalTextAlignmentValues = ZalvoRo.Models.Enums.VerticalTextAlignmentValues;
    using LineSpacingRuleValues = ZalvoRo.Models.Enums.LineSpacingRuleValues;
    using BorderValues = ZalvoRo.Models.Enums.BorderValues;
    using UnderlineValues = ZalvoRo.Models.Enums.UnderlineValues;
    using ShadingPatternValues = ZalvoRo.Models.Enums.ShadingPatternValues;
    using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
    using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
    using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
    using TableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
    using TableCell = DocumentFormat.OpenXml.Wordprocessing.TableCell;

    /// <summary>
    /// Extension helpers that edit a WordprocessingDocument in place and map its Open XML style
    /// elements onto the ZalvoRo style models.
    /// </summary>
    internal static class Word
    {
        /// <summary>
        /// Returns the first direct child whose qualified Name matches, prefix included (for
        /// example "w:val"), or null when none does; grandchildren are not searched.
        /// </summary>
        public static XmlElement? SelectSingleChildNode(this XmlElement that, string name)
        {
            // The foreach casts every child to XmlElement, so the element must hold only element
            // children; a text or comment child would fail the cast.
            foreach (XmlElement node in that.ChildNodes)
            {
                if (node.Name == name) return node;
            }

            return null;
        }

        /// <summary>
        /// Maps the part's MIME type onto ImageType; any type other than png, jpeg or gif, such as
        /// image/bmp, is reported as Jpeg.
        /// </summary>
        public static ImageType GetImageType(this ImagePart that)
        {
#pragma warning disable CA2241 // Provide correct format string
            switch (that.ContentType)
            {
                case "image/png":
                    return ImageType.Png;

                case "image/jpeg":
                    return ImageType.Jpeg;

                case "image/gif":
                    return ImageType.Gif;

                default:
                    return ImageType.Jpeg;
            }
#pragma warning restore CA2241 // Provide correct format string
        }

        /// <summary>
        /// Reads the integer held by a child element named "w:val", not by an attribute, and
        /// returns -1 when that child is missing.
        /// </summary>
        public static int GetInt(this XmlElement that)
        {
            var val = that.SelectSingleChildNode("w:val");

            if (val != null)
            {
                // int.Parse throws on non-numeric text. A stored value of -1 cannot be told apart
                // from a missing child.
                return int.Parse(val.InnerText);
            }

            return -1;
        }

        /// <summary>
        /// Inserts `that` directly after `run`, and the matched run stays in place. Every paragraph
        /// of the body is searched, those inside table cells included; the document is then saved.
        /// </summary>
        public static void ReplaceElement(this Run that, WordprocessingDocument document, Run run)
        {
            // The match is by reference to the run's parent, so a run whose parent is not a
            // Paragraph (for example one inside a hyperlink) matches nothing; the document is
            // still saved.
            var body = document.MainDocumentPart.Document.Body;
            var parent = run.Parent;

            foreach (var paragraph in body.Descendants<Paragraph>())
            {
                if (paragraph == parent)
                {
                    // The runs are snapshotted into a list so that the new run can be spliced in
                    // by position and the whole sequence written back.
                    var runs = paragraph.Elements<Run>().ToList();
                    int index = -1;

                    foreach (var r in runs)
                    {
                        if (r == run)
                        {
                            index = runs.IndexOf(run);
                            break;
                        }
                    }

                    if (index >= 0)
                    {
                        // Only direct Run children are removed; they are then re-appended at the
                        // end of the paragraph's children. With runs A, B, C and `run` = B, the
                        // index is 1 and the paragraph ends with A, B, that, C.
                        paragraph.RemoveAllChildren<Run>();
                        runs.Insert(index + 1, that);
                        paragraph.Append(runs);
                    }
                }
            }

            document.MainDocumentPart.Document.Save();
        }

        /// <summary>
        /// Inserts `that` directly after `tableRow` and saves. Only tables that are direct children
        /// of the body are searched, so a row inside a nested table or a table in another container
        /// is not matched.
        /// </summary>
        public static void ReplaceElement(this TableRow that, WordprocessingDocument document, TableRow tableRow)
        {
            var body = document.MainDocumentPart.Document.Body;
            var parent = tableRow.Parent;

            foreach (var tbl in body.Elements<Table>())
            {
                if (tbl == parent)
                {
                    // The original row is kept; `that` becomes its next sibling.
                    tbl.InsertAfter(that, tableRow);
                }
            }

            document.MainDocumentPart.Document.Save();
        }

        /// <summary>
        /// Inserts `tableRow` before the row now at `rowIndex` in `that`, and saves. `that` is
        /// found by reference among the body's top-level tables only.
        /// </summary>
        public static void ReplaceElement(this Table that, TableRow tableRow, int rowIndex, WordprocessingDocument document)
        {
            TableRow? sourceTableRow = null;

            foreach (var tbl in document.MainDocumentPart.Document.Body.Elements<Table>())
            {
                if (tbl == that)
                {
                    // ElementAtOrDefault returns null for an index past the end or below zero, so
                    // both cases append the row at the end. With 3 rows, rowIndex 1 puts the new
                    // row second, and rowIndex 3 or -1 puts it last.
                    sourceTableRow = tbl.Elements<TableRow>().ElementAtOrDefault(rowIndex);

                    if (sourceTableRow != null)
                    {
                        tbl.InsertBefore(tableRow, sourceTableRow);
                    }
                    else
                    {
                        tbl.AppendChild(tableRow);
                    }
                }
            }

            document.MainDocumentPart.Document.Save();
        }

        /// <summary>
        /// Inserts `cell` at position `colIndex`, shifting the existing cell and its followers
        /// right; an index equal to or past the cell count appends. A negative colIndex passes the
        /// count test, and ElementAt then throws. Nothing is saved here.
        /// </summary>
        public static void ReplaceElement(this TableRow that, TableCell cell, int colIndex)
        {
            if (that.Elements<TableCell>().Count() > colIndex)
            {
                // With cells A, B, C and colIndex 1, the row becomes A, cell, B, C.
                var sourceTableCell = that.Elements<TableCell>().ElementAt(colIndex);
                that.InsertBefore(cell, sourceTableCell);
                return;
            }

            that.AppendChild(cell);
        }

        /// <summary>
        /// Same positioning rule as the cell overload, applied to rows, with no save: an index at
        /// or past the row count appends, and a negative index makes ElementAt throw.
        /// </summary>
        public static void ReplaceElement(this Table that, TableRow row, int index)
        {
            TableRow? sourceRow = null;

            if (that.Elements<TableRow>().Count() > index)
            {
                sourceRow = that.Elements<TableRow>().ElementAt(index);
                that.InsertBefore(row, sourceRow);
                return;
            }

            that.AppendChild(row);
        }

        /// <summary>
        /// The new drawing takes the old drawing's place in its parent.
        /// </summary>
        public static void ReplaceElement(this Drawing that, Image image, WordprocessingDocument document)
        {
            // The parent is captured first, because ReplaceChild below is called on it to put the
            // new drawing where the old one stood.
            var parent = that.Parent;
            _ = that.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().FirstOrDefault();
            var blip = that.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().FirstOrDefault();
            // Embed holds the relationship id of the first picture in the drawing. When it is
            // present, that image part is removed from the main part before the new drawing is
            // built.
            var sourceRelationshipId = blip?.Embed;
            var imageType = image.Type.ToString().ToEnum<ImagePartType>();

            if (sourceRelationshipId != null)
            {
                // GetPartById throws if the id is not a relationship of the main part, and the
                // cast fails if the related part is not an ImagePart.
                var part = (ImagePart)document.MainDocumentPart.GetPartById(sourceRelationshipId);
                _ = document.MainDocumentPart.DeletePart(part);
            }

            // The new Drawing is built by GetOpenXmlImage against the same document, so any new
            // image part it needs belongs to the main part. The document is not saved here.
            var reDrawing = image.GetOpenXmlImage(document);
            _ = parent.ReplaceChild(reDrawing, that);
        }

        /// <summary>
        /// As with drawings, the new content takes the old content's place in its parent.
        /// </summary>
        public static void ReplaceElement(this AlternateContent that, Shape shape)
        {
            // The parent is read before ReplaceChild, which swaps in the element built by
            // GetOpenXmlShape at the same position.
            var parent = that.Parent;
            var reAlternateContent = shape.GetOpenXmlShape();
            _ = parent.ReplaceChild(reAlternateContent, that);
        }

        /// <summary>
        /// Adds a w:lastRenderedPageBreak element as the run's last child.
        /// </summary>
        public static void AppendPageBreakToElement(this Run that)
        {
            var pageBreak = new LastRenderedPageBreak();
            that.Append(pageBreak);
        }

        /// <summary>
        /// A paragraph's section properties live inside its ParagraphProperties, so one is created
        /// when missing. It is prepended because pPr must be the paragraph's first child.
        /// </summary>
        public static void SetupSection(this Paragraph that, SectionProperties section)
        {
            if (that.Elements<ParagraphProperties>().Count() == 0)
            {
                _ = that.PrependChild(new ParagraphProperties());
            }

            // When several ParagraphProperties children exist, the last one receives the section,
            // appended after its existing children.
            that.Elements<ParagraphProperties>().Last().Append(section);
        }

        /// <summary>
        /// Folds the cells from StartColumn to EndColumn in each row from StartRow to EndRow into
        /// the StartColumn cell. Horizontal width comes from gridSpan, and vertical joining comes
        /// from vMerge set to restart on the first row and to continue (no value) below it. Rows
        /// past the end of the table are skipped.
        /// </summary>
        public static void Merge(this Table table, MergeCell mergeCell)
        {
            // EndColumn is not checked against StartColumn. When EndColumn is less, the column
            // loop does nothing and every row gets the same properties on an unattached cell.
            if (table != null && mergeCell.StartRow >= 0 && mergeCell.EndRow >= mergeCell.StartRow && mergeCell.StartColumn >= 0)
            {
                for (int r = mergeCell.StartRow; r <= mergeCell.EndRow; r++)
                {
                    var row = table.Elements<TableRow>().ElementAtOrDefault(r);
                    if (row != null)
                    {
                        // This placeholder is replaced by the row's StartColumn cell. If the row
                        // has no cell there, the edits below land on this unattached cell and the
                        // row stays unchanged.
                        var cell = new TableCell();
                        for (int c = mergeCell.StartColumn; c <= mergeCell.EndColumn; c++)
                        {
                            // Each folded cell is removed right after its content is copied, so
                            // the next cell to fold always slides into index StartColumn + 1. With
                            // StartColumn 1, EndColumn 3 and cells A B C D E, C and then D are
                            // read from index 2, and the row ends as A B E with B holding C's and
                            // D's content.
                            var tableCell = row.Elements<TableCell>().ElementAtOrDefault(c == mergeCell.StartColumn ? c : mergeCell.StartColumn + 1);
                            if (tableCell != null)
                            {
                                if (c == mergeCell.StartColumn)
                                {
                                    cell = tableCell;
                                }
                                else
                                {
                                    // The kept cell ends up holding the content of every cell
                                    // folded into it; the folded cells' own properties go.
                                    cell.Append(tableCell.Elements().Where(e => !(e is TableCellProperties)).Select(e => e.CloneNode(true)));
                                    tableCell.Parent.RemoveChild(tableCell);
                                }

                            }
                        }

                        // tcPr must be a cell's first child, so a created one is prepended.
                        var tcp = cell.Elements<TableCellProperties>().FirstOrDefault();
                        if (tcp == null)
                        {
                            tcp = new TableCellProperties();
                            cell.PrependChild(tcp);
                        }

                        var vMerge = tcp.Elements<VerticalMerge>().FirstOrDefault();
                        if (vMerge == null)
                        {
                            // A cell width is added, when missing, only on this first-time path.
                            // Width "0" with type Auto leaves the width to layout.
                            var tcw = tcp.Elements<TableCellWidth>().FirstOrDefault();
                            if (tcw == null)
                            {
                                tcw = new TableCellWidth()
                                {
                                    Width = "0",
                                    Type = TableWidthUnitValues.Auto
                                };
                                tcp.TableCellWidth = tcw;
                            }

                            // A VerticalMerge with no Val means continue, so only the StartRow
                            // cell is marked restart. A merge of a single row gets just the
                            // restart mark.
                            vMerge = new VerticalMerge();
                            if (r == mergeCell.StartRow)
                            {
                                vMerge.Val = MergedCellValues.Restart;
                            }

                            // gridSpan covers the merged column count; columns 1 to 3 give 3.
                            // Each goes to its place in the schema order, replacing any earlier one.
                            tcp.VerticalMerge = vMerge;
                            tcp.GridSpan = new GridSpan()
                            {
                                Val = mergeCell.EndColumn - mergeCell.StartColumn + 1
                            };
                        }
                        else
                        {
                            // A cell that already carries vMerge is only switched to continue,
                            // even in the start row. Its gridSpan and width are left as they were,
                            // and its content has still been merged above.
                            vMerge.Val = MergedCellValues.Continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// `index` picks the row and `rowIndex` picks the cell within it. Null comes back when
        /// either is out of range, negative values included, since ElementAtOrDefault yields
        /// default there.
        /// </summary>
        public static TableCell? GetCell(this Table table, int index, int rowIndex)
        {
            var row = table.Elements<TableRow>().ElementAtOrDefault(index);
            return row?.Elements<TableCell>().ElementAtOrDefault(rowIndex);
        }

        public static bool HasNamespace(this Document document, string uri)
        {
            // Each declaration's Key is its prefix, so the argument is compared with prefixes such
            // as "w14", which is what the callers below pass.
            return document.NamespaceDeclarations.Where(f => f.Key == uri).Any();
        }

        /// <summary>
        /// Prepares the main document for numbering content and returns the numbering part from
        /// GetOrSetNumberingDefinitionsPart. Call it before CreateAbstractNum and
        /// CreateNumberingInstance, which need the part it yields.
        /// </summary>
        public static NumberingDefinitionsPart CreateNumberingPart(this WordprocessingDocument wordprocessingDocument)
        {
            var mainPart = wordprocessingDocument.MainDocumentPart;
            var document = mainPart.Document;
            // A new MCAttributes object replaces any earlier one, so Ignorable becomes exactly
            // "w14 w15". Both prefixes are declared below, because mc:Ignorable may only list
            // prefixes declared in scope.
            _ = document.MCAttributes = new()
            {
                Ignorable = "w14 w15"
            };

            // Each prefix is added only when absent. A prefix already declared is kept as it is,
            // even if it is bound to another URI, and repeated calls add nothing twice.
            if (!document.HasNamespace("w14"))
                document.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");

            if (!document.HasNamespace("w15"))
                document.AddNamespaceDeclaration("w15", "http://schemas.microsoft.com/office/word/2012/wordml");

            if (!document.HasNamespace("w16"))
                document.AddNamespaceDeclaration("w16", "http://schemas.microsoft.com/office/word/2018/wordml");

            if (!document.HasNamespace("wpc"))
                document.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");

            if (!document.HasNamespace("cx"))
                document.AddNamespaceDeclaration("cx", "http://schemas.microsoft.com/office/drawing/2014/chartex");

            if (!document.HasNamespace("cx1"))
                document.AddNamespaceDeclaration("cx1", "http://schemas.microsoft.com/office/drawing/2015/9/8/chartex");

            if (!document.HasNamespace("cx2"))
                document.AddNamespaceDeclaration("cx2", "http://schemas.microsoft.com/office/drawing/2015/10/21/chartex");

            if (!document.HasNamespace("cx3"))
                document.AddNamespaceDeclaration("cx3", "http://schemas.microsoft.com/office/drawing/2016/5/9/chartex");

            if (!document.HasNamespace("cx4"))
                document.AddNamespaceDeclaration("cx4", "http://schemas.microsoft.com/office/drawing/2016/5/10/chartex");

            if (!document.HasNamespace("cx5"))
                document.AddNamespaceDeclaration("cx5", "http://schemas.microsoft.com/office/drawing/2016/5/11/chartex");

            if (!document.HasNamespace("cx6"))
                document.AddNamespaceDeclaration("cx6", "http://schemas.microsoft.com/office/drawing/2016/5/12/chartex");

            if (!document.HasNamespace("cx7"))
                document.AddNamespaceDeclaration("cx7", "http://schemas.microsoft.com/office/drawing/2016/5/13/chartex");

            if (!document.HasNamespace("cx8"))
                document.AddNamespaceDeclaration("cx8", "http://schemas.microsoft.com/office/drawing/2016/5/14/chartex");

            if (!document.HasNamespace("w10"))
                document.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            if (!document.HasNamespace("wne"))
                document.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            if (!document.HasNamespace("mo"))
                document.AddNamespaceDeclaration("mo", "http://schemas.microsoft.com/office/mac/office/2008/main");

            // The part is returned from the same main part whose Document now carries the
            // namespace declarations.
            return mainPart.GetOrSetNumberingDefinitionsPart();
        }

        /// <summary>
        /// Creates an abstract numbering definition and adds it to the numbering part
        /// </summary>
        public static AbstractNum CreateAbstractNum(this NumberingDefinitionsPart numberingPart)
        {
            // The id is the hash of a new Guid made positive and odd, so never 0; ids are not sequential.
            var num = new AbstractNum()
            {
                AbstractNumberId = Guid.NewGuid().GetHashCode() & int.MaxValue | 1
            };
            // Inserted before the first num element, since abstractNum elements must come before
            // num elements; with no num yet it is appended.
            numberingPart.Numbering.InsertBefore(num, numberingPart.Numbering.GetFirstChild<NumberingInstance>());

            // The attribute is built with its w15 prefix and namespace URI given explicitly, so it
            // is written in that namespace.
            num.SetAttribute(new OpenXmlAttribute("w15", "restartNumberingAfterBreak", "http://schemas.microsoft.com/office/word/2012/wordml", "0"));

            // multiLevelType and then tmpl are appended in schema order. The lvl children that
            // SetupLevel appends later therefore follow them, as abstractNum requires.
            var multiLevelType0 = new MultiLevelType()
            {
                Val = MultiLevelValues.HybridMultilevel
            };
            num.Append(multiLevelType0);

            var template0 = new TemplateCode()
            {
                Val = "7CE0881A"
            };
            num.Append(template0);

            return num;
        }

        /// <summary>
        /// Adds a w:num with a random positive odd id, as with abstract numbers, and links it to
        /// `abstractNum` through abstractNumId. Paragraphs refer to this NumberID, not to the
        /// abstract id.
        /// </summary>
        public static NumberingInstance CreateNumberingInstance(this NumberingDefinitionsPart NumberingPart, AbstractNum abstractNum)
        {
            var num = new NumberingInstance()
            {
                NumberID = Guid.NewGuid().GetHashCode() & int.MaxValue | 1
            };
            // Appending after everything is valid because every abstractNum precedes the num
            // elements; CreateAbstractNum keeps that order by inserting before the first num.
            NumberingPart.Numbering.Append(num);

            var abstractNumId0 = new AbstractNumId()
            {
                Val = abstractNum.AbstractNumberId
            };
            num.Append(abstractNumId0);

            return num;
        }

        /// <summary>
        /// Adds `level` to the abstract definition and a matching lvlOverride, holding only the
        /// level index, to `num`. Both are added only when the abstract definition has no level
        /// with that index.
        /// </summary>
        public static void SetupLevel(this AbstractNum abstractNum, NumberingInstance num, Level level)
        {
            // When a level with the same index already exists, nothing is added and `level` stays
            // detached, so the first level set for an index wins.
            if (!abstractNum.Elements<Level>().Where(x => x.LevelIndex == level.LevelIndex).Any())
            {
                var levelOverride = new LevelOverride()
                {
                    LevelIndex = level.LevelIndex
                };

                num.Append(levelOverride);

                abstractNum.Append(level);
            }
        }

        public static Style ToModel(this DocumentFormat.OpenXml.Wordprocessing.Style that)
        {
            // StyleId is copied before StyleName, whose setter would otherwise make up a new id.
            var style = new Style()
            {
                StyleId = that.StyleId,
                BasedOn = that.BasedOn?.Val,
                StyleType = that.Type?.Value.ToString().ToEnum<StyleValues>(),
                StyleName = that.StyleName?.Val
            };

            // IsPrimaryStyle stays null when the element or its value is missing. Otherwise it is
            // true only for On.
            _ = style.IsPrimaryStyle = that.PrimaryStyle != null && that.PrimaryStyle.Val != null ? that.PrimaryStyle.Val == OnOffOnlyValues.On : null;

            if (that.StyleRunProperties != null)
            {
                style.TextStyle = that.StyleRunProperties.ToModel();
            }

            if (that.StyleParagraphProperties != null)
            {
                style.ParagraphStyle = that.StyleParagraphProperties.ToModel();
            }

            // Set last: the setters above mark a NoChange style as Updated.
            style.Status = ElementStatus.NoChange;
            return style;
        }



        /// <summary>
        /// The sizes are read also when RunFonts is absent; the font names then stay unset.
        /// </summary>
        public static Font ToFontModel(this RunProperties that)
        {
            // A missing RunFonts is replaced by an empty one, so the name and theme checks below
            // simply find nothing.
            var fontModel = new Font();
            var runFont = that.RunFonts ?? new RunFonts();

            // Empty and missing names are both skipped, so the model never receives an empty font
            // name.
            if (!string.IsNullOrEmpty(runFont.Ascii))
                fontModel.FontFamily = runFont.Ascii;

            if (!string.IsNullOrEmpty(runFont.HighAnsi))
                fontModel.HighAnsi = runFont.HighAnsi;

            if (!string.IsNullOrEmpty(runFont.ComplexScript))
                fontModel.ComplexScript = runFont.ComplexScript;

            if (!string.IsNullOrEmpty(runFont.EastAsia))
                fontModel.EastAsia = runFont.EastAsia;

            // Each theme value is parsed into the model's enum; a value it cannot parse leaves
            // that theme unset instead of throwing.
            if (runFont.AsciiTheme != null)
            {
                if (Enum.TryParse(runFont.AsciiTheme, out ThemeFontValues val1))
                    fontModel.AsciiTheme = val1;
            }

            if (runFont.ComplexScriptTheme != null)
            {
                if (Enum.TryParse(runFont.ComplexScriptTheme, out ThemeFontValues val2))
                    fontModel.ComplexScriptTheme = val2;
            }

            if (runFont.EastAsiaTheme != null)
            {
                if (Enum.TryParse(runFont.EastAsiaTheme, out ThemeFontValues val3))
                    fontModel.EastAsiaTheme = val3;
            }

            if (runFont.HighAnsiTheme != null)
            {
                if (Enum.TryParse(runFont.HighAnsiTheme, out ThemeFontValues val4))
                    fontModel.HighAnsiTheme = val4;
            }

            // Sizes are the raw w:sz and w:szCs numbers, which the standard gives in half-points,
            // so 24 means 12 pt.
            if (that.FontSize != null)
                fontModel.FontSize = Convert.ToInt32(that.FontSize.Val);

            if (that.FontSizeComplexScript != null)
                fontModel.FontSizeComplexScript = Convert.ToInt32(that.FontSizeComplexScript.Val);

            return fontModel;
        }

        /// <summary>
        /// Converts to RunProperties through ConvertTo so that the single RunProperties mapping
        /// serves style run properties too.
        /// </summary>
        public static Font ToFontModel(this StyleRunProperties that)
        {
            return that.ConvertTo<RunProperties>().ToFontModel();
        }

        /// <summary>
        /// An on/off element is on when present without a value, as its default is true, or with
        /// a true value; absent or written off (w:val="0"), it is off.
        /// </summary>
        private static bool IsOn(OnOffType that) => that?.Val?.Value ?? that != null;

        /// <summary>
        /// Maps run properties onto a TextStyle whose status is NoChange. Properties that are
        /// absent, and flags written off, leave the model's defaults untouched.
        /// </summary>
        public static TextStyle ToModel(this RunProperties that)
        {
            var style = new TextStyle()
            {
                Status = ElementStatus.NoChange
            };

            // Each flag is set only when on, so a flag written off keeps the model's default, as
            // the summary states.
            if (IsOn(that.Bold))
                style.IsBold = true;
#pragma warning disable CA1416 // Validate platform compatibility
            if (IsOn(that.Italic))
                style.IsItalic = true;
#pragma warning restore CA1416 // Validate platform compatibility
            if (that.Underline != null)
                style.Underline = that.Underline.ToModel();

            if (that.RunFonts != null || that.FontSize != null || that.FontSizeComplexScript != null)
                style.TextFont = that.ToFontModel();

            if (that.Color != null)
                style.Color = new Color(that.Color.Val);

            if (IsOn(that.Caps))
                style.Caps = true;

            if (IsOn(that.SmallCaps))
                style.SmallCaps = true;

            if (IsOn(that.Strike))
                style.Strike = StrikeValue.Strike;

            // DoubleStrike is tested after Strike, so when both are on the model records
            // DoubleStrike.
            if (IsOn(that.DoubleStrike))
                style.Strike = StrikeValue.DoubleStrike;

            if (IsOn(that.Outline))
                style.Outline = true;

            if (IsOn(that.Shadow))
                style.Shadow = true;

            if (that.Shading != null)
                style.Shading = that.Shading.ToModel();

            if (IsOn(that.Emboss))
                style.Emboss = true;

            if (that.Emphasis != null && that.Emphasis.Val != null)
            {
                style.Emphasis = that.Emphasis.Val.ToString().ToEnum<EmphasisMarkValues>();

            }

            if (IsOn(that.Imprint))
                style.Imprint = true;

            if (IsOn(that.NoProof))
                style.NoProof = true;

            if (IsOn(that.SnapToGrid))
                style.SnapToGrid = true;

            if (IsOn(that.Vanish))
                style.Vanish = true;

            if (IsOn(that.WebHidden))
                style.WebHidden = true;

#pragma warning disable CA1416 // Validate platform compatibility
            // Run spacing is the raw w:spacing value, in twentieths of a point, so 20 widens
            // character spacing by 1 pt.
            if (that.Spacing != null)
            {
                if (that.Spacing.Val != null)
                    style.Spacing = (int)that.Spacing.Val;
            }
#pragma warning restore CA1416 // Validate platform compatibility
            // CharacterScale is the w:w percentage; 150 stretches characters to one and a half
            // times their width.
            if (that.CharacterScale != null)
            {
                if (that.CharacterScale.Val != null)
                    style.CharacterScale = (int)that.CharacterScale.Val;
            }

            if (that.VerticalTextAlignment != null)
            {
                if (that.VerticalTextAlignment.Val != null)
                    style.VerticalTextAlignment = that.VerticalTextAlignment.Val.ToString().ToEnum<VerticalPositionValues>();

            }

            // Position is the raw w:position value, in half-points, so 6 raises the text by 3 pt.
            if (that.Position != null)
            {
                if (that.Position.Val != null)
                    style.VerticalPosition = Convert.ToInt32(that.Position.Val);
            }

            if (IsOn(that.SpecVanish))
                style.SpecVanish = true;

            if (that.RunFonts != null || that.FontSize != null || that.FontSizeComplexScript != null)
                style.TextFont = that.ToFontModel();

            return style;
        }

        /// <summary>
        /// Uses ConvertTo in the same way as the StyleRunProperties font overload, mapping style
        /// run properties through the RunProperties overload.
        /// </summary>
        public static TextStyle ToModel(this StyleRunProperties that)
        {
            return that.ConvertTo<RunProperties>().ToModel();
        }

        /// <summary>
        /// Each on/off flag is true when the element is present with no value or a true value, as
        /// the writer writes it, and false otherwise. The model therefore cannot tell an absent
        /// element from an explicit off.
        /// Justification and TextAlignment stay null when absent.
        /// </summary>
        public static ParagraphStyle ToModel(this ParagraphProperties that)
        {
            var style = new ParagraphStyle()
            {
                Status = ElementStatus.NoChange,
                SpacingBetweenLines = that.SpacingBetweenLines != null ? that.SpacingBetweenLines.ToModel() : null
            };

            // The ternary only restates IsOn's result. An absent element and one written off both
            // give false, so these flags are never null.
            style.AdjustRightIndent = IsOn(that.AdjustRightIndent) ? true : false;
            style.AutoSpaceLatinAndEast = IsOn(that.AutoSpaceDE) ? true : false;
            style.AutoSpaceEastAndNumbers = IsOn(that.AutoSpaceDN) ? true : false;
            style.RightToLeft = IsOn(that.BiDi) ? true : false;
            style.ContextualSpacing = IsOn(that.ContextualSpacing) ? true : false;
            // Enumerated values are mapped by their string form onto the model enum of the same
            // name; an absent element or value leaves null.
            style.Justification = that.Justification?.Val == null ? null : that.Justification.Val.ToString().ToEnum<JustificationValues>();
            style.KeepLinesOnPage = IsOn(that.KeepLines) ? true : false;
            style.KeepWithNextParagraph = IsOn(that.KeepNext) ? true : false;
            style.Kinsoku = IsOn(that.Kinsoku) ? true : false;
            style.MirrorIndents = IsOn(that.MirrorIndents) ? true : false;
            style.OverflowPunctuation = IsOn(that.OverflowPunctuation) ? true : false;
            style.PageBreakBefore = IsOn(that.PageBreakBefore) ? true : false;
            style.TextAlignment = that.TextAlignment?.Val == null ? null : that.TextAlignment.Val.ToString().ToEnum<VerticalTextAlignmentValues>();
            style.WordWrap = IsOn(that.WordWrap) ? true : false;
            // OutlineLevel is set only when the element exists; otherwise the model keeps its
            // default.
            if (that.OutlineLevel != null)
                style.OutlineLevel = (int)that.OutlineLevel.Val;
            style.Indentation = that.Indentation != null ? that.Indentation.ToModel() : null;

            if (that.ParagraphBorders != null)
                style.Borders = that.ParagraphBorders.ToModel();

            return style;
        }

        /// <summary>
        /// Style paragraph properties go through ConvertTo so that they share the
        /// ParagraphProperties mapping above.
        /// </summary>
        public static ParagraphStyle ToModel(this StyleParagraphProperties that)
        {
            return that.ConvertTo<ParagraphProperties>().ToModel();
        }

        public static SpacingBetweenLines ToModel(this DocumentFormat.OpenXml.Wordprocessing.SpacingBetweenLines that)
        {
            // Values are the raw attributes. Before and After are in twips, so 240 is 12 pt. Line
            // is in 240ths of a line under the auto rule (360 is 1.5 lines) and in twips under
            // exact or atLeast. A missing attribute stays null.
            var spacing = new SpacingBetweenLines
            {
                After = that.After != null ? Convert.ToInt32(that.After.Value) : null,
                Before = that.Before != null ? Convert.ToInt32(that.Before.Value) : null,
                Line = that.Line != null ? Convert.ToInt32(that.Line.Value) : null,
                LineRule = that.LineRule == null ? null : that.LineRule.Value.ToString()!.ToEnum<LineSpacingRuleValues>()
            };
            return spacing;
        }

        /// <summary>
        /// Each attribute present with a value is passed to its setter with Units.Twips, and absent
        /// ones leave the setter uncalled. Left 720, for example, is half an inch.
        /// </summary>
        public static ParagraphIndentation ToModel(this Indentation that)
        {
            var indentation = new ParagraphIndentation();

            if (that.FirstLine != null)
            {
                if (that.FirstLine.HasValue)
                    indentation.SetFirstLine(Convert.ToInt32(that.FirstLine.Value), Units.Twips);
            }

            if (that.FirstLineChars != null)
            {
                if (that.FirstLineChars.HasValue)
                    indentation.SetFirstLineChars(Convert.ToInt32(that.FirstLineChars.Value), Units.Twips);
            }

            if (that.Hanging != null)
            {
                if (that.Hanging.HasValue)
                    indentation.SetHanging(Convert.ToInt32(that.Hanging.Value), Units.Twips);
            }

            if (that.HangingChars != null)
            {
                if (that.HangingChars.HasValue)
                    indentation.SetHangingChars(Convert.ToInt32(that.HangingChars.Value), Units.Twips);
            }

            if (that.Left != null)
            {
                if (that.Left.HasValue)
                    indentation.SetLeft(Convert.ToInt32(that.Left.Value), Units.Twips);
            }

            if (that.Right != null)
            {
                if (that.Right.HasValue)
                    indentation.SetRight(Convert.ToInt32(that.Right.Value), Units.Twips);
            }

            if (that.RightChars != null)
            {
                if (that.RightChars.HasValue)
                    indentation.SetRightChars(Convert.ToInt32(that.RightChars.Value), Units.Twips);
            }

            return indentation;
        }

        /// <summary>
        /// Only the five sides present in the element are mapped; missing sides stay unset in the
        /// model.
        /// </summary>
        public static ParagraphBorders ToModel(this DocumentFormat.OpenXml.Wordprocessing.ParagraphBorders that)
        {
            var pb = new ParagraphBorders();

            if (that.TopBorder != null)
                pb.TopBorder = that.TopBorder.ToBorderStyle();

            if (that.BottomBorder != null)
                pb.BottomBorder = that.BottomBorder.ToBorderStyle();

            if (that.LeftBorder != null)
                pb.LeftBorder = that.LeftBorder.ToBorderStyle();

            if (that.RightBorder != null)
                pb.RightBorder = that.RightBorder.ToBorderStyle();

            if (that.BetweenBorder != null)
                pb.BetweenBorder = that.BetweenBorder.ToBorderStyle();

            return pb;
        }

        /// <summary>
        /// Val must be present; an absent colour stays null and an absent space or size reads as 0.
        /// Size is in eighths of a point, so 4 is a half-point line, and Space is in points.
        /// </summary>
        public static BorderStyle ToBorderStyle(this BorderType that)
        {
            return new BorderStyle()
            {
                BorderValue = that.Val.ToString()!.ToEnum<BorderValues>(),
                BorderColor = that.Color?.HasValue == true ? new Color(that.Color.Value.ToString()!) : null,
                BorderSpace = that.Space?.Value ?? 0,
                BorderSize = that.Size?.Value ?? 0
            };
        }

        /// <summary>
        /// Maps a run's underline onto the model; attributes that are absent leave the model's
        /// fields unset.
        /// </summary>
        public static Underline ToModel(this DocumentFormat.OpenXml.Wordprocessing.Underline that)
        {
            var underline = new Underline();

            // w:color is stored as hex without a leading '#', so "FF0000" reaches the model as
            // "#FF0000".
            if (that.Color != null)
                underline.Color = new Color("#" + that.Color);

            if (that.Val != null)
                underline.LineValue = that.Val.ToString()!.ToEnum<UnderlineValues>();

            if (that.ThemeColor != null)
                underline.ThemeColor = new Color(that.ThemeColor!.Value.ToString()!);

            // Theme shade and tint are hex bytes parsed in base 16, so "BF" becomes 191. Text that
            // is not hex makes Convert throw.
            if (that.ThemeShade != null)
                underline.ThemeShade = Convert.ToInt32(that.ThemeShade.Value, 16);

            if (that.ThemeTint != null)
                underline.ThemeTint = Convert.ToInt32(that.ThemeTint.Value, 16);

            return underline;
        }

        /// <summary>
        /// Maps run shading onto the model. Unlike the underline mapping, colours are passed
        /// without an added '#'.
        /// </summary>
        public static Shading ToModel(this DocumentFormat.OpenXml.Wordprocessing.Shading that)
        {
            var shading = new Shading();

            if (that.Color != null)
                shading.Color = new Color(that.Color.Value!);

            if (that.Fill != null)
                shading.Fill = new Color(that.Fill);

            if (that.ThemeFillShade != null)
                shading.ThemeFillShade = new Color(that.ThemeFillShade);

            if (that.ThemeFill != null)
                shading.ThemeFill = new Color(that.ThemeFill);

            if (that.ThemeColor != null)
                shading.ThemeColor = new Color(that.ThemeColor);

            // The theme tints are kept as their hex text rather than parsed, unlike the
            // underline's shade and tint.
            if (that.ThemeTint != null)
                shading.ThemeTint = that.ThemeTint?.Value;

            if (that.ThemeFillTint != null)
                shading.ThemeFillTint = that.ThemeFillTint?.Value;

            if (that.Val != null)
                shading.ShadingPattern = that.Val.ToString()!.ToEnum<ShadingPatternValues>();

            return shading;
        }

        /// <summary>
        /// Returns null when the package has no styles part and an empty list when the part has no
        /// Styles root. Otherwise it returns one model per w:style directly under the root, in
        /// document order.
        /// </summary>
        public static List<Style>? GetAllStyle(this WordprocessingDocument word)
        {
            List<Style>? styles = null;
            var part = word.MainDocumentPart.StyleDefinitionsPart;

            if (part != null)
            {
                styles = new List<Style>();
                Styles? s = null;

                if (part?.Styles != null)
                {
                    s = part.Styles;
                }

                if (s != null)
                {
                    foreach (var style in s.Elements<DocumentFormat.OpenXml.Wordprocessing.Style>())
                    {
                        styles.Add(style.ToModel());
                    }
                }

                // The list is returned even when it is empty, so callers can tell a missing styles
                // part (null) from one with no styles (an empty list).
                return styles;
            }

            return null;
        }

        /// <summary>
        /// Uses the first run-properties default found under the styles root. Returns null when
        /// there is no styles part, no Styles root or no run-properties default.
        /// </summary>
        public static ZalvoRo.Models.TextStyle? GetDefaultRunProperties(this WordprocessingDocument word)
        {
            var part = word.MainDocumentPart.StyleDefinitionsPart;

            if (part != null)
            {
                Styles? s = null;


                if (part != null)
                {
                    s = part.Styles;
                }

                if (s != null)
                {
                    _ = new List<Style>();
                    // Descendants searches the whole styles tree in document order; rPr under
                    // docDefaults/rPrDefault is the RunPropertiesBaseStyle element this finds.
                    var defaultRunProperties = s.Descendants<RunPropertiesBaseStyle>().FirstOrDefault();
                    return defaultRunProperties?.ConvertTo<RunProperties>().ToModel();
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the first paragraph-properties default found under the styles root. Returns null
        /// when there is no styles part, no Styles root or no paragraph-properties default.
        /// </summary>
        public static ParagraphStyle? GetDefaultParagraphProperties(this WordprocessingDocument word)
        {
            var part = word.MainDocumentPart.StyleDefinitionsPart;

            if (part != null)
            {
                Styles? s = null;


                if (part != null)
                {
                    s = part.Styles;
                }

                if (s != null)
                {
                    _ = new List<Style>();
                    // As with run defaults, the first ParagraphPropertiesBaseStyle in document
                    // order, pPr under docDefaults/pPrDefault, is mapped through the
                    // ParagraphProperties overload.
                    var defaultParagraphProperties = s.Descendants<ParagraphPropertiesBaseStyle>().FirstOrDefault();
                    return defaultParagraphProperties?.ConvertTo<ParagraphProperties>().ToModel();
                }
            }

            return null;
        }
    }
}
