/*
 * Turns the library's own models (text, paragraphs, runs, tables, rows, cells, sections, images,
 * shapes and list levels) into WordprocessingML elements for the OpenXML SDK, mostly as extension
 * methods on those models. Each builder returns a new element that holds only its properties: a
 * table gets no rows, a row no cells, a cell no paragraphs, a paragraph no runs and a run no text,
 * so the caller nests the results itself. Tables use a chain of helpers: GetOpenXmlTable calls
 * GetOpenXmlTableProperties, which calls GetOpenXmlTableBorders, and rows reuse that border
 * builder too. Methods that need the package take the WordprocessingDocument or MainDocumentPart:
 * paragraph style lookup reads the styles part, images add an image part, and the numbering helper
 * may add a numbering part. Lengths come from the models' Get... methods in twips for page and
 * table layout and in EMU for drawings.
 */
#region using

using System.Linq;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Vml;
using ZalvoRo.Models.Enums;

#endregion

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// DocumentFormat.OpenXml Extensions
    /// </summary>
    static class DocumentFormatOpenXmlExtensions
    {
        /// <summary>
        /// Get OpenXML text
        /// </summary>
        /// <param name="text">Text</param>
        public static DocumentFormat.OpenXml.Wordprocessing.Text GetOpenXmlText(this ZalvoRo.Models.Text text)
        {
            // Preserve writes xml:space="preserve", so leading, trailing and repeated spaces in
            // the text survive instead of being collapsed when the document is read.
            var openXmlText = new DocumentFormat.OpenXml.Wordprocessing.Text(text.Text) { Space = SpaceProcessingModeValues.Preserve };
            return openXmlText;
        }

		/// <summary>
		/// Get OpenXML Paragraph 
		/// </summary>
		/// <param name="paragraph">Paragraph</param>
		/// <param name="wordprocessingDocument">WordprocessingDocument</param>
		public static DocumentFormat.OpenXml.Wordprocessing.Paragraph GetOpenXmlParagraph(this ZalvoRo.Models.Paragraph paragraph, WordprocessingDocument wordprocessingDocument)
		{
			DocumentFormat.OpenXml.Wordprocessing.Paragraph openXmlParagraph = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
			// With no Style the paragraph is returned with no ParagraphProperties child at all.
			if (paragraph.Style is not null)
			{
				// The document is passed on so GetOpenXmlParagraphProperties can look up the style
				// in this package's styles part.
				openXmlParagraph.Append(GetOpenXmlParagraphProperties(wordprocessingDocument, paragraph.Style));
			}
			return openXmlParagraph;
		}

		/// <summary>
		/// Get OpenXML Run
		/// </summary>
		/// <param name="run">Run</param>
		public static DocumentFormat.OpenXml.Wordprocessing.Run GetOpenXmlRun(this ZalvoRo.Models.Run run)
		{
			DocumentFormat.OpenXml.Wordprocessing.Run openXmlRun = new DocumentFormat.OpenXml.Wordprocessing.Run();
			// With no Style the run has no RunProperties child. With a Style the RunProperties
			// comes from TextStyle.ToRunProperties through GetOpenXmlRunProperties.
			if (run.Style is not null)
			{
				DocumentFormat.OpenXml.Wordprocessing.RunProperties runProperties = GetOpenXmlRunProperties(run.Style);
				openXmlRun.Append(runProperties);
			}
			return openXmlRun;
		}

		/// <summary>
		/// Get OpenXML Table
		/// </summary>
		/// <param name="table">ZalvoRo Table</param>
		public static DocumentFormat.OpenXml.Wordprocessing.Table GetOpenXmlTable(this ZalvoRo.Models.Table table)
		{
			// The table holds only its properties and grid; no rows are added here. The grid has a
			// column for each cell of the row with the most cells, at that cell's width.
			DocumentFormat.OpenXml.Wordprocessing.Table openXmlTable = new DocumentFormat.OpenXml.Wordprocessing.Table();
			DocumentFormat.OpenXml.Wordprocessing.TableProperties openXmlTableProperties = GetOpenXmlTableProperties(table);
			openXmlTable.AppendChild(openXmlTableProperties);
			// OrderByDescending is a stable sort, so when rows tie on cell count the first such
			// row supplies the widths. For example, rows with 2, 3 and 3 cells give three
			// GridColumns taken from the second row. With no rows, FirstOrDefault yields null and
			// the grid is empty.
			openXmlTable.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.TableGrid(table.Rows.OrderByDescending(r => r.Cells.Count).FirstOrDefault()?.Cells.Select(c => new DocumentFormat.OpenXml.Wordprocessing.GridColumn() { Width = c.GetWidth(Units.Twips).ToString() }) ?? Enumerable.Empty<DocumentFormat.OpenXml.Wordprocessing.GridColumn>()));
			return openXmlTable;
		}

		/// <summary>
		/// Get Empty OpenXML TableProperties
		/// </summary>
		public static DocumentFormat.OpenXml.Wordprocessing.TableProperties GetOpenXmlTableProperties()
		{
			return new DocumentFormat.OpenXml.Wordprocessing.TableProperties();
		}

		/// <summary>
		/// Get OpenXml TableProperties
		/// </summary>
		/// <param name="table"></param>
		public static DocumentFormat.OpenXml.Wordprocessing.TableProperties GetOpenXmlTableProperties(ZalvoRo.Models.Table table)
		{
			DocumentFormat.OpenXml.Wordprocessing.TableProperties tableProperties = new DocumentFormat.OpenXml.Wordprocessing.TableProperties();
			// The style value is the model's Style rendered by ToString and written as the style
			// id. Nothing here checks that such a style exists in the document.
			DocumentFormat.OpenXml.Wordprocessing.TableStyle tableStyle = new DocumentFormat.OpenXml.Wordprocessing.TableStyle() { Val = table.Style.ToString() };
			// Only one TableWidth is ever added to this list, whichever branch runs.
			System.Collections.Generic.List<OpenXmlElement> tableOptionalElement = new System.Collections.Generic.List<OpenXmlElement>();
			// A Width of 0 means no width was set, which selects the Auto branch below.
			if (table.Width != 0)
			{

				// Dxa is twentieths of a point, which is twips, so the width is converted with
				// Units.Twips to match.
				var tableWidth = new DocumentFormat.OpenXml.Wordprocessing.TableWidth
				{
					Width = (table.GetWidth(Units.Twips)).ToString(),
					Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Dxa
				};
				tableOptionalElement.Add(tableWidth);
			}
			else
			{
				// Without a width the table gets type Auto together with the fixed value "5000".
				var tableWidth = new DocumentFormat.OpenXml.Wordprocessing.TableWidth
				{
					Width = "5000",
					Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Auto
				};
				tableOptionalElement.Add(tableWidth);
			}
			// Shading when present, style, width, the right-to-left marker and borders each go to
			// their place in the schema order.
			if (table.Shading is not null)
			{
				DocumentFormat.OpenXml.Wordprocessing.Shading shading = table.Shading.ToShading();
				// Assigning through the typed property instead of Append lets the SDK place each
				// child where the schema wants it, whatever order these assignments run in.
				tableProperties.Shading = shading;
			}
			tableProperties.TableStyle = tableStyle;
			foreach (var element in tableOptionalElement)
			{
				// The cast holds only because the list contains nothing but TableWidth objects.
				// Any other element type added to the list would throw InvalidCastException here.
				tableProperties.TableWidth = (DocumentFormat.OpenXml.Wordprocessing.TableWidth)element;
			}
			if (table.Direction == Direction.RightToLeft)
			{
				// BiDiVisual is an empty marker element, added only for Direction.RightToLeft.
				// Other directions leave it out.
				tableProperties.BiDiVisual = new DocumentFormat.OpenXml.Wordprocessing.BiDiVisual();
			}
			if (table.Borders is not null)
			{
				// The same border builder serves table properties and row property exceptions, so
				// both convert borders the same way.
				tableProperties.TableBorders = GetOpenXmlTableBorders(table.Borders);
			}
			return tableProperties;
		}

		/// <summary>
		/// Get OpenXML PageSize 
		/// </summary>
		/// <param name="width">Width</param>
		/// <param name="height">Height</param>
		public static DocumentFormat.OpenXml.Wordprocessing.PageSize GetOpenXmlPageSize(uint width, uint height)
		{
			// Width and height are written exactly as passed, with no unit conversion. The paper
			// Code is fixed at 11 for every call.
			var openXmlPageSize = new DocumentFormat.OpenXml.Wordprocessing.PageSize()
			{
				Width = width,
				Height = height,
				Code = 11
			};
			return openXmlPageSize;
		}

		/// <summary>
		/// Get OpenXML SectionProperties
		/// </summary>
		/// <param name="documentSection">ZalvoRo DocumentSection</param>
		public static DocumentFormat.OpenXml.Wordprocessing.SectionProperties GetOpenXmlSectionProperties(this ZalvoRo.Models.DocumentSection documentSection)
		{
			DocumentFormat.OpenXml.Wordprocessing.SectionProperties openXmlSectionProperties = new DocumentFormat.OpenXml.Wordprocessing.SectionProperties();
			#region Page Size
			// The converted sizes are cast to uint. This PageSize sets no Code, unlike the one
			// built by GetOpenXmlPageSize.
			var openXmlPageSize = new DocumentFormat.OpenXml.Wordprocessing.PageSize()
			{
				Width = (uint)documentSection.PageSetup.GetWidth(Units.Twips),
				Height = (uint)documentSection.PageSetup.GetHeight(Units.Twips)
			};
			#endregion Page Size
			#region Page Margin
			// Top and Bottom are cast to int because the schema allows signed values for them.
			// Right, Left, Header, Footer and Gutter are unsigned.
			var openXmlPageMargin = new DocumentFormat.OpenXml.Wordprocessing.PageMargin()
			{
				Top = (int)documentSection.PageSetup.GetTopMargin(Units.Twips),
				Right = (uint)documentSection.PageSetup.GetRightMargin(Units.Twips),
				Bottom = (int)documentSection.PageSetup.GetBottomMargin(Units.Twips),
				Left = (uint)documentSection.PageSetup.GetLeftMargin(Units.Twips),
				Header = (uint)documentSection.PageSetup.GetHeaderHeight(Units.Twips),
				Footer = (uint)documentSection.PageSetup.GetFooterHeight(Units.Twips),
				Gutter = (uint)documentSection.PageSetup.GetGutter(Units.Twips)
			};
			#endregion Page Margin
			#region Columns Settings
			// Space is the gap between columns in twips, so 720 is half an inch at 1440 twips per
			// inch. No column count is set.
			var openXmlColumns = new DocumentFormat.OpenXml.Wordprocessing.Columns()
			{
				Space = "720"
			};
			#endregion Columns Settings
			#region Doc Grid
			// LinePitch is in twips, so 360 sets an 18-point line grid.
			var openXmlDocGrid = new DocumentFormat.OpenXml.Wordprocessing.DocGrid() { LinePitch = 360 };
			#endregion Doc Grid
			// Append keeps insertion order and does not reorder children. These four must stay in
			// this order (page size, margins, columns, grid), which is the order the schema
			// expects inside sectPr.
			openXmlSectionProperties.Append(openXmlPageSize);
			openXmlSectionProperties.Append(openXmlPageMargin);
			openXmlSectionProperties.Append(openXmlColumns);
			openXmlSectionProperties.Append(openXmlDocGrid);
			return openXmlSectionProperties;
		}


		/// <summary>
		/// Set ListIndentation by index
		/// </summary>
		/// <param name="paragraph">OpenXml Paragraph</param>
		/// <param name="numberingInstanceId">List/Paragraph NumberingId</param>
		/// <param name="levelIndex">Level/Paragraph NumberingLevelId</param>
		public static void SetListIndentationByIndex(this DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph, int numberingInstanceId, int levelIndex)
		{
			// This stays null, so the branch below runs on every call. Each call appends a new
			// NumberingProperties and does not look for one already in the paragraph properties.
			DocumentFormat.OpenXml.Wordprocessing.NumberingProperties numberingProperties = null;
			if (paragraph.Elements<DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties>().Count() == 0)
			{
				// ParagraphProperties must be the paragraph's first child, so a missing one is
				// prepended rather than appended.
				paragraph.PrependChild(new DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties());
			}
			// Either the existing ParagraphProperties or the one just prepended. If there are
			// several, the first is used.
			DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties paragraphProperties = paragraph.Elements<DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties>().First();
			if (numberingProperties == null)
			{
				numberingProperties = new DocumentFormat.OpenXml.Wordprocessing.NumberingProperties();
				// NumberingId refers to a numbering instance (num) in the numbering part, and
				// NumberingLevelReference picks the level (ilvl) inside it. Neither is checked
				// against that part here.
				numberingProperties.NumberingId = new DocumentFormat.OpenXml.Wordprocessing.NumberingId() { Val = numberingInstanceId };
				numberingProperties.NumberingLevelReference = new DocumentFormat.OpenXml.Wordprocessing.NumberingLevelReference() { Val = levelIndex };

				paragraphProperties.Append(numberingProperties);
			}
		}

		/// <summary>
		/// Get OpenXML Table Borders 
		/// </summary>
		/// <param name="tableBorders">ZalvoRo Table Borders</param>
		public static DocumentFormat.OpenXml.Wordprocessing.TableBorders GetOpenXmlTableBorders(ZalvoRo.Models.TableBorders tableBorders)
		{
			// All four sides are dereferenced, so TableBorders must have a non-null Top, Bottom,
			// Left and Right border and each must have a BorderColor. Each border style passes
			// through its name (ToString, then ToEnum), so the model's enum member names must
			// match BorderValues names.
			return new DocumentFormat.OpenXml.Wordprocessing.TableBorders() {
				TopBorder = new DocumentFormat.OpenXml.Wordprocessing.TopBorder()
				{
					Val = tableBorders.TopBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = tableBorders.TopBorder.BorderSize,
					Space = tableBorders.TopBorder.BorderSpace,
					Color = tableBorders.TopBorder.BorderColor.ColorValue
				},
				BottomBorder = new DocumentFormat.OpenXml.Wordprocessing.BottomBorder()
				{
					Val = tableBorders.BottomBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = tableBorders.BottomBorder.BorderSize,
					Space = tableBorders.BottomBorder.BorderSpace,
					Color = tableBorders.BottomBorder.BorderColor.ColorValue
				},
				LeftBorder = new DocumentFormat.OpenXml.Wordprocessing.LeftBorder()
				{
					Val = tableBorders.LeftBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = tableBorders.LeftBorder.BorderSize,
					Space = tableBorders.LeftBorder.BorderSpace,
					Color = tableBorders.LeftBorder.BorderColor.ColorValue
				},
				RightBorder = new DocumentFormat.OpenXml.Wordprocessing.RightBorder()
				{
					Val = tableBorders.RightBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = tableBorders.RightBorder.BorderSize,
					Space = tableBorders.RightBorder.BorderSpace,
					Color = tableBorders.RightBorder.BorderColor.ColorValue
				}
			};
		}

		/// <summary>
		/// Get OpenXML TableRow 
		/// </summary>
		/// <param name="tableRow">ZalvoRo TableRow</param>
		public static DocumentFormat.OpenXml.Wordprocessing.TableRow GetOpenXmlTableRow(this ZalvoRo.Models.TableRow tableRow)
		{
			// The row comes back with properties only; its cells are added elsewhere.
			DocumentFormat.OpenXml.Wordprocessing.TableRow openXmlTableRow = new DocumentFormat.OpenXml.Wordprocessing.TableRow();
			DocumentFormat.OpenXml.Wordprocessing.TableRowProperties tableRowProperties = new DocumentFormat.OpenXml.Wordprocessing.TableRowProperties();
			// The row's own borders are table property exceptions, which come before its properties.
			if (tableRow.Borders is not null)
			{
				// The TablePropertyExceptions property puts tblPrEx ahead of trPr, whatever order
				// the code assigns them in.
				openXmlTableRow.TablePropertyExceptions = new DocumentFormat.OpenXml.Wordprocessing.TablePropertyExceptions(ZalvoRo.Extensions.DocumentFormatOpenXmlExtensions.GetOpenXmlTableBorders(tableRow.Borders));
			}
			// A Height of 0 leaves out TableRowHeight, but an empty TableRowProperties is still
			// appended below.
			if (tableRow.Height != 0)
			{
				// AtLeast makes the height a minimum, so the row can still grow to fit its
				// content.
				DocumentFormat.OpenXml.Wordprocessing.TableRowHeight tableRowHeight = new DocumentFormat.OpenXml.Wordprocessing.TableRowHeight()
				{
					Val = (uint)tableRow.GetHeight(Units.Twips),
					HeightType = DocumentFormat.OpenXml.Wordprocessing.HeightRuleValues.AtLeast
				};
				tableRowProperties.Append(tableRowHeight);
			}
			openXmlTableRow.Append(tableRowProperties);
			return openXmlTableRow;
		}

		/// <summary>
		/// Get OpenXML TableCell 
		/// </summary>
		/// <param name="tableCell">ZalvoRo TableCell</param>
		public static DocumentFormat.OpenXml.Wordprocessing.TableCell GetOpenXmlTableCell(this ZalvoRo.Models.TableCell tableCell)
		{
			// The cell comes back with its properties only; it holds no paragraph yet.
			DocumentFormat.OpenXml.Wordprocessing.TableCell openXmlTableCell = new DocumentFormat.OpenXml.Wordprocessing.TableCell();
			DocumentFormat.OpenXml.Wordprocessing.TableCellProperties tableCellProperties = new DocumentFormat.OpenXml.Wordprocessing.TableCellProperties();
			// These borders repeat the table border conversion, but they have to be built as a
			// TableCellBorders object, so GetOpenXmlTableBorders is not reused. Each of the four
			// sides must be non-null.
			if (tableCell.Borders is not null)
			{
				var borders = tableCell.Borders;
				DocumentFormat.OpenXml.Wordprocessing.TableCellBorders tableCellBorders = new DocumentFormat.OpenXml.Wordprocessing.TableCellBorders() {
				TopBorder = new DocumentFormat.OpenXml.Wordprocessing.TopBorder()
				{
					Val = borders.TopBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = borders.TopBorder.BorderSize,
					Space = borders.TopBorder.BorderSpace,
					Color = borders.TopBorder.BorderColor.ColorValue
				},
				BottomBorder = new DocumentFormat.OpenXml.Wordprocessing.BottomBorder()
				{
					Val = borders.BottomBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = borders.BottomBorder.BorderSize,
					Space = borders.BottomBorder.BorderSpace,
					Color = borders.BottomBorder.BorderColor.ColorValue
				},
				LeftBorder = new DocumentFormat.OpenXml.Wordprocessing.LeftBorder()
				{
					Val = borders.LeftBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = borders.LeftBorder.BorderSize,
					Space = borders.LeftBorder.BorderSpace,
					Color = borders.LeftBorder.BorderColor.ColorValue
				},
				RightBorder = new DocumentFormat.OpenXml.Wordprocessing.RightBorder()
				{
					Val = borders.RightBorder.BorderValue.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.BorderValues>(),
					Size = borders.RightBorder.BorderSize,
					Space = borders.RightBorder.BorderSpace,
					Color = borders.RightBorder.BorderColor.ColorValue
				}};
				tableCellProperties.TableCellBorders = tableCellBorders;
			}
			// Vertical alignment is set on every cell, converted from the model value's name
			// through ToOpenXmlTableVerticalAlignmentValue.
			tableCellProperties.TableCellVerticalAlignment = new DocumentFormat.OpenXml.Wordprocessing.TableCellVerticalAlignment() { Val = tableCell.VerticalAlignment.ToString().ToOpenXmlTableVerticalAlignmentValue() };

			// The default mirrors the table's: type Auto with "5000", replaced below when the cell
			// has its own width.
			TableCellWidth _TableCellWidth = new DocumentFormat.OpenXml.Wordprocessing.TableCellWidth
			{
				Width = "5000",
				Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Auto
			};
			// A non-zero width switches to Dxa, and that takes twips, matching the Units.Twips
			// conversion.
			if (tableCell.Width != 0)
			{
				_TableCellWidth.Width = tableCell.GetWidth(Units.Twips).ToString();
				_TableCellWidth.Type = DocumentFormat.OpenXml.Wordprocessing.TableWidthUnitValues.Dxa;
			}
			#region Grid Span

			// Only a positive GridSpan is written. Zero or negative values leave the cell spanning
			// one grid column.
			if (tableCell.GridSpan > 0)
			{
				DocumentFormat.OpenXml.Wordprocessing.GridSpan gridSpan = new DocumentFormat.OpenXml.Wordprocessing.GridSpan() { Val = tableCell.GridSpan };
				tableCellProperties.GridSpan = gridSpan;
			}
			#endregion Grid Span

			#region Shading

			// An explicit cell Shading wins. Zebra striping applies only to cells that have none.
			if (tableCell.Shading is not null)
			{
				tableCellProperties.Shading = tableCell.Shading.ToShading();
			}
			else if (tableCell.Parent?.Parent is ZalvoRo.Models.Table table && table.Zebra is not null && tableCell.Parent is ZalvoRo.Models.TableRow tableRow)
			{

				// Even row indices take Color1 and odd ones Color2, so rows 0 and 2 use Color1 and
				// rows 1 and 3 use Color2. A negative index such as -1 gives -1 % 2 == -1 and so
				// counts as odd. If the matching color is null the cell gets no shading, with no
				// fallback to the other color.
				if (tableRow.Index % 2 == 0 && table.Zebra.Color1 != null)
				{
					// With the Clear pattern no pattern is drawn, so Fill alone gives the solid
					// background.
					Shading shading = new Shading { Val = DocumentFormat.OpenXml.Wordprocessing.ShadingPatternValues.Clear, Fill = table.Zebra.Color1.ColorValue };
					tableCellProperties.Shading = shading;
				}
				else if (tableRow.Index % 2 != 0 && table.Zebra.Color2 != null)
				{
					Shading shading = new Shading { Val = DocumentFormat.OpenXml.Wordprocessing.ShadingPatternValues.Clear, Fill = table.Zebra.Color2.ColorValue };
					tableCellProperties.Shading = shading;
				}
			}
			#endregion Shading
			#region FitText
			// TableCellFitText is an empty marker, present only when FitText is true.
			if (tableCell.FitText)
			{
				TableCellFitText tableCellFitText = new TableCellFitText();
				tableCellProperties.TableCellFitText = tableCellFitText;
			}
			#endregion FitText
			// Width, span, borders, shading, fit text and vertical alignment each go to their place
			// in the schema order.
			tableCellProperties.TableCellWidth = _TableCellWidth;
			// The cell properties are its first child; the caller adds content after them.
			openXmlTableCell.Append(tableCellProperties);
			return openXmlTableCell;
		}

		/// <summary>
			/// Get the first descendant of a type, appending a new one when none exists
			/// </summary>
		private static T GetFirstOrDefaultOfType<T>(OpenXmlElement foElement)
				where T : OpenXmlElement, new()
		{
			var element = foElement
				.Descendants<T>()
				.FirstOrDefault();

			if (element == null)
			{
				// The search covers all descendants, but a missing element is added as the last
				// direct child of foElement, which may not be where the schema expects it.
				element = new T();
				foElement.AppendChild(element);
			}
			return element;
		}


		/// <summary>
		/// Get OpenXML RunProperties 
		/// </summary>
		/// <param name="textStyle">ZalvoRo TextStyle</param>
		public static DocumentFormat.OpenXml.Wordprocessing.RunProperties GetOpenXmlRunProperties(ZalvoRo.Models.TextStyle textStyle)
		{
			// Delegates to the TextStyle's own conversion, so run formatting is defined in
			// ToRunProperties.
			return textStyle.ToRunProperties();
		}

		/// <summary>
		/// Get OpenXML TableCell Located By Index
		/// </summary>
		/// <param name="table">The OpenXml Table containg TableRows</param>
		/// <param name="rowIndex">TableRow index </param>
		/// <param name="cellIndex">TableCell index </param>
		public static DocumentFormat.OpenXml.Wordprocessing.TableCell GetOpenXmlTableCell(DocumentFormat.OpenXml.Wordprocessing.Table table, int rowIndex, int cellIndex)
		{
			// A null table or a negative index returns null rather than throwing.
			if (table is null || rowIndex < 0 || cellIndex < 0)
			{
				return null;
			}

			// Elements counts direct TableRow children only, so the table's properties and grid do
			// not shift indices. Past the last row, ElementAtOrDefault yields null: for example,
			// rowIndex 5 in a three-row table returns null.
			DocumentFormat.OpenXml.Wordprocessing.TableRow openXmlTableRow = table.Elements<DocumentFormat.OpenXml.Wordprocessing.TableRow>().ElementAtOrDefault(rowIndex);
			if (openXmlTableRow is not null)
			{
				// The same direct-child counting applies to cells. Past the last cell the result
				// is null.
				return openXmlTableRow.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().ElementAtOrDefault(cellIndex);
			}
			return null;
		}

		/// <summary>
		/// Get OpenXML ParagraphProperties 
		/// </summary>
		/// <param name="paragraphStyle">ZalvoRo Paragraph TextStyle</param>
		/// <param name="wordprocessingDocument">WordprocessingDocument</param>
		public static DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties GetOpenXmlParagraphProperties(DocumentFormat.OpenXml.Packaging.WordprocessingDocument wordprocessingDocument, ZalvoRo.Models.ParagraphStyle paragraphStyle)
		{
			// Formatting comes from ToParagraphProperties first. The style block below can then
			// replace only the ParagraphStyleId.
			var paragraphProperties = paragraphStyle.ToParagraphProperties();
			#region Style
			if (paragraphStyle.StyleId is not null)
			{
				// No match, as in a document without a style definitions part, keeps the StyleId
				// as written by the properties and raises no error.
				if (StyleExistsById(wordprocessingDocument, paragraphStyle.StyleId) is not null)
				{
					// StyleExistsById compares StyleId against each paragraph style's display name
					// (StyleName) and returns that style's real StyleId, so the model field holds
					// a name here. The first matching style wins, and the lookup runs twice: once
					// to test, once for the value.
					paragraphProperties.ParagraphStyleId = new DocumentFormat.OpenXml.Wordprocessing.ParagraphStyleId() { Val = StyleExistsById(wordprocessingDocument, paragraphStyle.StyleId) };
				}
			}
			#endregion Style 
			return paragraphProperties;
		}

		/// <summary>
		/// Get style id by name of style exists already in word doc
		/// </summary>
		/// <param name="wordprocessingDocument">WordprocessingDocument</param>
		/// <param name="styleName">Name of style</param>
		private static string StyleExistsById(WordprocessingDocument wordprocessingDocument, string styleName)
			=> wordprocessingDocument.MainDocumentPart.StyleDefinitionsPart?.Styles?
							.Descendants<StyleName>()
							.Where(s => s.Val.Value.Equals(styleName) &&
										(((Style)s.Parent).Type == DocumentFormat.OpenXml.Wordprocessing.StyleValues.Paragraph))
							.Select(n => ((Style)n.Parent).StyleId)
							.FirstOrDefault();

		/// <summary>
		/// Get OpenXml Drowing
		/// </summary>
		/// <param name="image">Image</param>
		/// <param name="wordprocessingDocument">WordprocessingDocument</param>
		public static DocumentFormat.OpenXml.Wordprocessing.Drawing GetOpenXmlImage(this ZalvoRo.Models.Image image, WordprocessingDocument wordprocessingDocument)
		{
			// Unlike the other builders, this one changes the package: each call adds a new image
			// part to the main document part.
			MainDocumentPart mainDocumentPart = wordprocessingDocument.MainDocumentPart;
			// The model's image type must be named like an ImagePartType member, because it
			// converts by name.
			var imagePartType = image.Type.ToString().ToEnum<ImagePartType>();
			ImagePart imagePart = mainDocumentPart.AddImagePart(imagePartType);
			// The image data must be valid base64. System.Convert.FromBase64String throws
			// FormatException otherwise.
			var mystrem = new System.IO.MemoryStream(System.Convert.FromBase64String(image.ImageData));
			// FeedData copies the decoded bytes into the new part's stream.
			imagePart.FeedData(mystrem);
			// The relationship id links the main document part to the image part. The Blip's Embed
			// below uses it to point at the picture.
			string relationshipPart = mainDocumentPart.GetIdOfPart(imagePart);
			var name = image.Name;
			if (string.IsNullOrEmpty(name))
			{
				// Without a name, a new GUID gives each generated image a distinct name.
				name = "ZalvoRo.NET_GeneratedImage_" + System.Guid.NewGuid().ToString();
			}
			uint id = image.Id;
			// An Id of 0 counts as unset.
			if (id == 0)
			{
				var value = System.Guid.NewGuid();
				// The first four bytes of a new GUID become the id, so generated ids are random
				// 32-bit values.
				id = System.BitConverter.ToUInt32(value.ToByteArray(), 0);
			}
			// The document properties and the picture's inner non-visual properties both carry the
			// resolved id. The inline extent and the transform extents both use the image size in
			// EMU.
			var element =
				 new DocumentFormat.OpenXml.Wordprocessing.Drawing(
					 new DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline(
						 new DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent()
						 {
							 Cx = (int)image.GetWidth(Units.EMU),
							 Cy = (int)image.GetHeight(Units.EMU)
						 },
						 new DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties()
						 {
							 Id = id,
							 Name = name
						 },
						 new DocumentFormat.OpenXml.Drawing.Graphic(
							 new DocumentFormat.OpenXml.Drawing.GraphicData(
								 new DocumentFormat.OpenXml.Drawing.Pictures.Picture(
									 new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureProperties(
										 new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties()
										 {
											 Id = id,
											 Name = name
										 },
										 new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureDrawingProperties()),
									 new DocumentFormat.OpenXml.Drawing.Pictures.BlipFill(
										 new DocumentFormat.OpenXml.Drawing.Blip(
											 new DocumentFormat.OpenXml.Drawing.BlipExtensionList(
												 new DocumentFormat.OpenXml.Drawing.BlipExtension()
												 {
													 Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}"
												 }
											 )
										 )
										 {
											 // Embed is the relationship id from AddImagePart.
											 // Without it the picture would not resolve to the
											 // stored bytes.
											 Embed = relationshipPart,
											 CompressionState =
												 DocumentFormat.OpenXml.Drawing.BlipCompressionValues.Print
										 },
										 new DocumentFormat.OpenXml.Drawing.Stretch(
											 new DocumentFormat.OpenXml.Drawing.FillRectangle())),
									 new DocumentFormat.OpenXml.Drawing.Pictures.ShapeProperties(
										 new DocumentFormat.OpenXml.Drawing.Transform2D(
											 new DocumentFormat.OpenXml.Drawing.Offset()
											 {
												 X = (int)image.Position.GetXPosition(Units.EMU),
												 Y = (int)image.Position.GetYPosition(Units.EMU)
											 },
											 new DocumentFormat.OpenXml.Drawing.Extents()
											 {
												 Cx = (int)image.GetWidth(Units.EMU),
												 Cy = (int)image.GetHeight(Units.EMU)
											 }),
										 new DocumentFormat.OpenXml.Drawing.PresetGeometry(
											 new DocumentFormat.OpenXml.Drawing.AdjustValueList()
										 )
										 { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle }))
							 )
							 { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }
						 )
					 )
					 {
						 // These are the inline drawing's wrap distances, converted to EMU and
						 // cast to uint.
						 DistanceFromTop = (uint)image.GetDistanceFromTop(Units.EMU),
						 DistanceFromBottom = (uint)image.GetDistanceFromBottom(Units.EMU),
						 DistanceFromLeft = (uint)image.GetDistanceFromLeft(Units.EMU),
						 DistanceFromRight = (uint)image.GetDistanceFromRight(Units.EMU)
					 }
				 );

			return element;
		}

		/// <summary>
		/// Get OpenXml AlternateContent
		/// </summary>
		/// <param name="shape">Shape</param>
		public static DocumentFormat.OpenXml.AlternateContent GetOpenXmlShape(this ZalvoRo.Models.Shape shape)
		{
			// Like images, an empty name is replaced with a GUID-based one.
			var name = shape.Name;
			if (string.IsNullOrEmpty(name))
			{
				name = "ZalvoRo_Generated_Shape_" + System.Guid.NewGuid().ToString();
			}
			uint id = shape.Id;
			// An Id of 0 counts as unset, and a random 32-bit id comes from a new GUID. That id
			// also feeds the VML fallback's Id and spid below.
			if (id == 0)
			{
				var value = System.Guid.NewGuid();
				id = System.BitConverter.ToUInt32(value.ToByteArray(), 0);
			}
			var docProperties = new DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties()
			{
				Id = (UInt32Value)id,
				Name = name
			};
			var nonVisualGraphicFrameDrawingProperties = new DocumentFormat.OpenXml.Drawing.Wordprocessing.NonVisualGraphicFrameDrawingProperties();
			var wpgGraphic = new DocumentFormat.OpenXml.Drawing.Graphic();
			// The wpg prefix is declared on the graphic element itself, so the output carries that
			// declaration wherever the drawing is placed.
			wpgGraphic.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
			// This GraphicData URI marks the content as a Word 2010 shape (wps:wsp), which the
			// WordprocessingShape appended below supplies.
			var graphicData = new DocumentFormat.OpenXml.Drawing.GraphicData() { Uri = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape" };
			var wordprocessingShape = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.WordprocessingShape();
			var nonVisualDrawingShapeProperties = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.NonVisualDrawingShapeProperties();
			#region ShapeProperties

			var shapeProperties = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeProperties();
			// DrawingML angles are in 60,000ths of a degree, so 45 becomes 2,700,000 and 45.7
			// becomes 2,742,000.
			var transform2D = new DocumentFormat.OpenXml.Drawing.Transform2D() { Rotation = (int)(shape.Angle * 60000) };
			var offset = new DocumentFormat.OpenXml.Drawing.Offset() { X = 0, Y = 0 };
			// The shape size is converted to EMU. The same numbers are used again for the anchor's
			// Extent.
			var extents = new DocumentFormat.OpenXml.Drawing.Extents() { Cx = (int)shape.GetWidth(Units.EMU), Cy = (int)shape.GetHeight(Units.EMU) };
			transform2D.Append(offset);
			transform2D.Append(extents);
			shapeProperties.Append(transform2D);
			var prstGeom = new DocumentFormat.OpenXml.Drawing.PresetGeometry();
			// The shape's Type converts by name, so its member names must match ShapeTypeValues
			// members.
			prstGeom.Preset = shape.Type.ToString().ToEnum<DocumentFormat.OpenXml.Drawing.ShapeTypeValues>();
			var adjustValueList = new DocumentFormat.OpenXml.Drawing.AdjustValueList();
			prstGeom.Append(adjustValueList);
			shapeProperties.Append(prstGeom);
			// The shape's own fill and line, after the geometry as the schema expects; they override
			// the theme references of the style below.
			shapeProperties.Append(new DocumentFormat.OpenXml.Drawing.SolidFill(new DocumentFormat.OpenXml.Drawing.RgbColorModelHex() { Val = shape.FillColor.ColorValue }));
			// DrawingML line widths are in EMU, with 12700 EMU to a point. StrokeWeight is passed
			// to ConvertToLongFromDouble as a point value.
			shapeProperties.Append(new DocumentFormat.OpenXml.Drawing.Outline(new DocumentFormat.OpenXml.Drawing.SolidFill(new DocumentFormat.OpenXml.Drawing.RgbColorModelHex() { Val = shape.StrokeColor.ColorValue })) { Width = (int)shape.StrokeWeight.ConvertToLongFromDouble(Units.pt) });
			#endregion ShapeProperties

			#region ShapeStyle
			// The drawing's effect and font come from these theme references (Accent1, Light1);
			// its line and fill references are overridden by the shape properties above.
			var shapeStyle = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.ShapeStyle();
			var lineReference = new DocumentFormat.OpenXml.Drawing.LineReference() { Index = (UInt32Value)2U };
			var lineReferenceSchemeColor = new DocumentFormat.OpenXml.Drawing.SchemeColor() { Val = DocumentFormat.OpenXml.Drawing.SchemeColorValues.Accent1 };
			// Shade is in thousandths of a percent, so 50000 darkens Accent1 to 50% for the line
			// reference.
			var shade = new DocumentFormat.OpenXml.Drawing.Shade() { Val = 50000 };
			lineReferenceSchemeColor.Append(shade);
			lineReference.Append(lineReferenceSchemeColor);
			var fillReference = new DocumentFormat.OpenXml.Drawing.FillReference() { Index = (UInt32Value)1U };
			var schemeColor = new DocumentFormat.OpenXml.Drawing.SchemeColor() { Val = DocumentFormat.OpenXml.Drawing.SchemeColorValues.Accent1 };
			fillReference.Append(schemeColor);
			var effectReference = new DocumentFormat.OpenXml.Drawing.EffectReference() { Index = (UInt32Value)0U };
			var schemeColor4 = new DocumentFormat.OpenXml.Drawing.SchemeColor() { Val = DocumentFormat.OpenXml.Drawing.SchemeColorValues.Accent1 };
			effectReference.Append(schemeColor4);
			var fontReference = new DocumentFormat.OpenXml.Drawing.FontReference() { Index = DocumentFormat.OpenXml.Drawing.FontCollectionIndexValues.Minor };
			var schemeColor5 = new DocumentFormat.OpenXml.Drawing.SchemeColor() { Val = DocumentFormat.OpenXml.Drawing.SchemeColorValues.Light1 };
			fontReference.Append(schemeColor5);
			shapeStyle.Append(lineReference);
			shapeStyle.Append(fillReference);
			shapeStyle.Append(effectReference);
			shapeStyle.Append(fontReference);
			#endregion ShapeStyle

			#region TextBodyProperties
			// Insets are in EMU at 914400 per inch, so 91440 is 0.1 inch on the left and right and
			// 45720 is 0.05 inch on the top and bottom. Anchor Center centres the text vertically
			// in the shape.
			var textBodyProperties = new DocumentFormat.OpenXml.Office2010.Word.DrawingShape.TextBodyProperties() { Rotation = 0, UseParagraphSpacing = false, VerticalOverflow = DocumentFormat.OpenXml.Drawing.TextVerticalOverflowValues.Overflow, HorizontalOverflow = DocumentFormat.OpenXml.Drawing.TextHorizontalOverflowValues.Overflow, Vertical = DocumentFormat.OpenXml.Drawing.TextVerticalValues.Horizontal, Wrap = DocumentFormat.OpenXml.Drawing.TextWrappingValues.Square, LeftInset = 91440, TopInset = 45720, RightInset = 91440, BottomInset = 45720, ColumnCount = 1, ColumnSpacing = 0, RightToLeftColumns = false, FromWordArt = false, Anchor = DocumentFormat.OpenXml.Drawing.TextAnchoringTypeValues.Center, AnchorCenter = false, ForceAntiAlias = false, CompatibleLineSpacing = true };
			var presetTextWrap1 = new DocumentFormat.OpenXml.Drawing.PresetTextWrap() { Preset = DocumentFormat.OpenXml.Drawing.TextShapeValues.TextNoShape };
			var adjustValueList1 = new DocumentFormat.OpenXml.Drawing.AdjustValueList();
			presetTextWrap1.Append(adjustValueList1);
			var noAutoFit = new DocumentFormat.OpenXml.Drawing.NoAutoFit();
			textBodyProperties.Append(presetTextWrap1);
			textBodyProperties.Append(noAutoFit);

			#endregion TextBodyProperties
			// With SimplePos set to false on the anchor, this position is written but not used for
			// placement. The horizontal and vertical offsets below place the shape instead.
			var simplePosition = new DocumentFormat.OpenXml.Drawing.Wordprocessing.SimplePosition() { X = 0, Y = 0 };
			// Horizontal placement is measured from the column and vertical placement from the
			// paragraph, each with a zero offset.
			var horizontalPosition = new DocumentFormat.OpenXml.Drawing.Wordprocessing.HorizontalPosition() { RelativeFrom = DocumentFormat.OpenXml.Drawing.Wordprocessing.HorizontalRelativePositionValues.Column };
			var positionOffset = new DocumentFormat.OpenXml.Drawing.Wordprocessing.PositionOffset() { Text = "0" };
			horizontalPosition.Append(positionOffset);

			var verticalPosition = new DocumentFormat.OpenXml.Drawing.Wordprocessing.VerticalPosition() { RelativeFrom = DocumentFormat.OpenXml.Drawing.Wordprocessing.VerticalRelativePositionValues.Paragraph };
			var positionOffset1 = new DocumentFormat.OpenXml.Drawing.Wordprocessing.PositionOffset() { Text = "0" };
			verticalPosition.Append(positionOffset1);
			var extent = new DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent() { Cx = (int)shape.GetWidth(Units.EMU), Cy = (int)shape.GetHeight(Units.EMU) };
			var effectExtent = new DocumentFormat.OpenXml.Drawing.Wordprocessing.EffectExtent() { LeftEdge = 0, TopEdge = 0, RightEdge = 20955, BottomEdge = 17780 };
			var wrapNone = new DocumentFormat.OpenXml.Drawing.Wordprocessing.WrapNone();
			// Wrap distances come from the shape in EMU. RelativeHeight sets the z-order,
			// LayoutInCell lets the shape be laid out inside a table cell, and AllowOverlap lets
			// it overlap other floating objects.
			var anchor = new DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor() { DistanceFromTop = (uint)shape.GetDistanceFromTop(Units.EMU), DistanceFromBottom = (uint)shape.GetDistanceFromBottom(Units.EMU), DistanceFromLeft = (uint)shape.GetDistanceFromLeft(Units.EMU), DistanceFromRight = (uint)shape.GetDistanceFromRight(Units.EMU), SimplePos = false, RelativeHeight = (UInt32Value)251659264U, BehindDoc = false, Locked = false, LayoutInCell = true, AllowOverlap = true };
			// Append does not reorder, so these four must stay in this sequence (non-visual
			// properties, shape properties, style, body properties) to match the schema.
			wordprocessingShape.Append(nonVisualDrawingShapeProperties);
			wordprocessingShape.Append(shapeProperties);
			wordprocessingShape.Append(shapeStyle);
			wordprocessingShape.Append(textBodyProperties);
			graphicData.Append(wordprocessingShape);
			wpgGraphic.Append(graphicData);
			// The anchor's children are likewise appended in schema order, from the position
			// elements through the extents, wrapping, docPr and frame properties to the graphic.
			// Moving any of them would produce out-of-order XML.
			anchor.Append(simplePosition);
			anchor.Append(horizontalPosition);
			anchor.Append(verticalPosition);
			anchor.Append(extent);
			anchor.Append(effectExtent);
			anchor.Append(wrapNone);
			anchor.Append(docProperties);
			anchor.Append(nonVisualGraphicFrameDrawingProperties);
			anchor.Append(wpgGraphic);
			var drawing = new DocumentFormat.OpenXml.Wordprocessing.Drawing();
			drawing.Append(anchor);
			// Requires names the wps prefix, declared on this choice element just below. A reader
			// that does not support Word 2010 shapes skips the choice and uses the fallback.
			var alternateContentChoice = new DocumentFormat.OpenXml.AlternateContentChoice() { Requires = "wps" };
			alternateContentChoice.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
			alternateContentChoice.Append(drawing);

			var alternateContentFallback = new DocumentFormat.OpenXml.AlternateContentFallback();
			var picture = new DocumentFormat.OpenXml.Wordprocessing.Picture();
			// The fallback rectangle has the shape's own size and an id and spid from the shape's
			// id. Its z-index is the same number as the anchor's RelativeHeight.
			var rectangle = new DocumentFormat.OpenXml.Vml.Rectangle()
			{
				Id = "Rectangle " + id,
				Style = "position:absolute;" +
					"left:0;text-align:left;" +
					"margin-top:0;margin-left:0;" +
					System.FormattableString.Invariant($"width:{shape.Width}pt;height:{shape.Height}pt;") +
					"z-index:251659264;" +
					"visibility:visible;" +
					"mso-wrap-style:square;" +
					"mso-width-percent:0;" +
					"mso-height-percent:0;mso-wrap-distance-left:9pt;mso-wrap-distance-top:0;" +
					"mso-wrap-distance-right:9pt;mso-wrap-distance-bottom:0;" +
					"mso-position-horizontal:absolute;" +
					"mso-position-horizontal-relative:page;" +
					"mso-position-vertical:absolute;" +
					"mso-position-vertical-relative:page;" +
					"v-text-anchor:middle",
				OptionalString = "_x0000_s" + id,
				FillColor = "#" + shape.FillColor.ColorValue,
				StrokeColor = "#" + shape.StrokeColor.ColorValue,
				StrokeWeight = shape.StrokeWeight + "pt"
			};
			picture.Append(rectangle);
			alternateContentFallback.Append(picture);
			// Choice must come before Fallback inside AlternateContent, hence this append order.
			var alternateContent = new DocumentFormat.OpenXml.AlternateContent();
			alternateContent.Append(alternateContentChoice);
			alternateContent.Append(alternateContentFallback);

			return alternateContent;
		}
		/// <summary>
		/// Gets or sets the temporary NumberingDefinitionsPart associated with an existing MainDocumentPart.
		/// </summary>
		public static DocumentFormat.OpenXml.Packaging.NumberingDefinitionsPart GetOrSetNumberingDefinitionsPart(this DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart)
		{
			// An existing numbering part is returned unchanged, so repeated calls share one part.
			var numberingPart = mainDocumentPart.NumberingDefinitionsPart;
			if (numberingPart is null)
			{
				// A new part gets a Numbering root with no abstract numbering or instances yet;
				// those have to be added to it afterwards.
				numberingPart = mainDocumentPart.AddNewPart<DocumentFormat.OpenXml.Packaging.NumberingDefinitionsPart>();
				DocumentFormat.OpenXml.Wordprocessing.Numbering root = new DocumentFormat.OpenXml.Wordprocessing.Numbering();
				root.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
				root.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
				root.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
				root.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
				root.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
				root.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
				root.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				root.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");

				// Ignorable names the w14 and w15 prefixes. Both are declared just below, because
				// an ignorable prefix must be declared on the element.
				root.MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes() { Ignorable = "w14 w15" };
				root.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
				root.AddNamespaceDeclaration("w15", "http://schemas.microsoft.com/office/word/2012/wordml");
				root.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
				root.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
				root.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
				root.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
				numberingPart.Numbering = root;
			}
			return numberingPart;
		}

		/// <summary>
		/// Get OpenXML level for a MultiLevelTextList
		/// </summary>
		/// <param name="multiLevelTextList">ZalvoRo MultiLevelTextList</param>
		public static DocumentFormat.OpenXml.Wordprocessing.Level GetOpenXmlLevel(this ZalvoRo.Models.MultiLevelTextList multiLevelTextList, int levelIndex)
		{
			// LevelIndex is the ilvl that paragraphs refer to through SetListIndentationByIndex.
			DocumentFormat.OpenXml.Wordprocessing.Level level1 = new DocumentFormat.OpenXml.Wordprocessing.Level() { LevelIndex = levelIndex };

			DocumentFormat.OpenXml.Wordprocessing.StartNumberingValue startNumberingValue3 = new DocumentFormat.OpenXml.Wordprocessing.StartNumberingValue() { Val = multiLevelTextList.StartNumberingValue };

			// The list type converts by name into NumberFormatValues, and the justification below
			// converts the same way into LevelJustificationValues.
			DocumentFormat.OpenXml.Wordprocessing.NumberingFormat numberingFormat3 = new DocumentFormat.OpenXml.Wordprocessing.NumberingFormat() { Val = multiLevelTextList.ListType.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.NumberFormatValues>() };
			// SymbolText becomes the level's lvlText, the text Word shows as the list marker.
			DocumentFormat.OpenXml.Wordprocessing.LevelText levelText3 = new DocumentFormat.OpenXml.Wordprocessing.LevelText() { Val = multiLevelTextList.SymbolText };
			DocumentFormat.OpenXml.Wordprocessing.LevelJustification levelJustification3 = new DocumentFormat.OpenXml.Wordprocessing.LevelJustification() { Val = multiLevelTextList.Justification.ToString().ToEnum<DocumentFormat.OpenXml.Wordprocessing.LevelJustificationValues>() };
			DocumentFormat.OpenXml.Wordprocessing.PreviousParagraphProperties previousParagraphProperties1 = new DocumentFormat.OpenXml.Wordprocessing.PreviousParagraphProperties();

			// A StartIndentation of 0 falls back to 720 twips per level. For example, level 0
			// starts at 0, level 1 at 720 (half an inch) and level 2 at 1440. Any other value is
			// converted to twips.
			long levelIndentation = multiLevelTextList.StartIndentation != 0 ? (long)multiLevelTextList.GetStartIndentation(Units.Twips) : 720 * levelIndex;

			// Start is the left indent of the level's paragraphs, and Hanging pulls the first
			// line, which holds the marker, back by that amount in twips.
			DocumentFormat.OpenXml.Wordprocessing.Indentation indentation1 = new DocumentFormat.OpenXml.Wordprocessing.Indentation()
			{
				Start = levelIndentation.ToString(),
				Hanging = multiLevelTextList.GetHangingIndentation(Units.Twips).ToString()
			};

			DocumentFormat.OpenXml.Wordprocessing.NumberingSymbolRunProperties numberingSymbolRunProperties3 = new DocumentFormat.OpenXml.Wordprocessing.NumberingSymbolRunProperties();

			// The same font is set for ASCII and high-ANSI characters, so the marker renders in
			// SymbolTextFontName either way.
			DocumentFormat.OpenXml.Wordprocessing.RunFonts runFonts3 = new DocumentFormat.OpenXml.Wordprocessing.RunFonts()
			{
				Hint = DocumentFormat.OpenXml.Wordprocessing.FontTypeHintValues.Default,
				Ascii = multiLevelTextList.SymbolTextFontName,
				HighAnsi = multiLevelTextList.SymbolTextFontName
			};

			// The level's children follow the schema order: start, format, text, justification,
			// paragraph properties, then the symbol's run properties. Append keeps that order as
			// written.
			level1.Append(startNumberingValue3);
			level1.Append(numberingFormat3);
			level1.Append(levelText3);
			level1.Append(levelJustification3);
			previousParagraphProperties1.Append(indentation1);
			level1.Append(previousParagraphProperties1);
			numberingSymbolRunProperties3.Append(runFonts3);
			level1.Append(numberingSymbolRunProperties3);

			return level1;
		}
	}
}
