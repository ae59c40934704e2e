#pragma warning disable
using ZalvoRo.Models.Abstract;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ZalvoRo.Extensions
{
    internal class DocumentContentWriter
    {
        /// <summary>
        /// The element most recently created or located. The next Run, Shape, body or cell element
        /// is placed, and the next body paragraph or table found, relative to it; Shape indices are
        /// counted among its children.
        /// </summary>
        private OpenXmlElement currentElement;
        private Paragraph currentParagraph;
        /// <summary>
        /// The walk state of this writer. Each save makes its own writer, so two documents saved at
        /// once do not share it; the fields are set as the walk reaches each kind of element.
        /// </summary>
        private WordprocessingDocument document;
        private Run currentRun;
        private DocumentFormat.OpenXml.Wordprocessing.Text currentText;
        private RunProperties currentRunProperties;
        private Table currentTable;
        private TableRow currentRow;
        private TableCell currentCell;
        private Drawing currentDrawing;
        private AlternateContent currentShape;
        private SectionProperties currentSectionProperties;
        private Body body;
        private int listLevel;
        private NumberingDefinitionsPart numberingPart;
        private AbstractNum abstractNum;
        private NumberingInstance numberingInstance;
        /// <summary>
        /// Elements marked for deletion stay in the tree until the walk ends. Their positions have
        /// already been resolved, so popping them in reverse marking order affects no lookup.
        /// </summary>
        private Stack<OpenXmlElement> elementsToRemove = new Stack<OpenXmlElement>();
        /// <summary>
        /// Tables with recorded merges, each with the table written for it.
        /// </summary>
        private List<(ZalvoRo.Models.Table, Table)> tablesToMerge = new List<(ZalvoRo.Models.Table, Table)>();
        /// <summary>
        /// All work happens in the constructor. The tree is walked first, and only then are marked
        /// elements removed, so every index looked up during the walk refers to the document as it
        /// was before any deletion.
        /// </summary>
        public DocumentContentWriter(WordprocessingDocument word, ZalvoRo.Models.Container content)
        {
            document = word;
            body = word.MainDocumentPart.Document.Body;
            Traverse(content);
            RemovePendingElements();
            MergeRecordedCells();
        }
        /// <summary>
        /// Pre-order walk. A parent is applied before its children, so each child finds the current
        /// paragraph, run, table, row or cell already set by its ancestors. A null element or a
        /// null Children list is skipped.
        /// </summary>
        private void Traverse(ContentElement element)
        {
            if (element != null)
            {
                var outerTable = (currentTable, currentRow, currentCell);
                ApplyElement(element);
                // Once written, the element matches the document, so a later save starts from it.
                if (element.Status != ZalvoRo.Models.Enums.ElementStatus.Deleted) element.Status = ZalvoRo.Models.Enums.ElementStatus.NoChange;
                switch (element)
                {
                    case ParentElement parentElement:
                        if (parentElement.Children != null)
                        {
                            foreach (var child in parentElement.Children)
                            {
                                Traverse(child);
                            }
                            // Deleted children leave the model once their siblings have been found.
                            parentElement.Children.RemoveAll(child => child.Status == ZalvoRo.Models.Enums.ElementStatus.Deleted);
                        }
                        break;
                }
                if (element is ZalvoRo.Models.Table { MergedCells: not null } mergedTable) tablesToMerge.Add((mergedTable, currentTable));
                // After a nested table, the table, row and cell around it are current again.
                if (element is ZalvoRo.Models.Table) (currentTable, currentRow, currentCell) = outerTable;
            }
        }
        /// <summary>
        /// A new body element goes right after the body element holding the element handled last,
        /// so loaded and new content keep the model's order and the body's closing section
        /// properties stay last. With nothing handled before it, it goes first.
        /// </summary>
        private void PlaceInBody(OpenXmlElement newElement)
        {
            var anchor = ChildHolding(body);
            if (anchor != null) body.InsertAfter(newElement, anchor);
            else body.PrependChild(newElement);
        }
        /// <summary>
        /// A new paragraph or table of a cell goes right after the cell's child holding the element
        /// handled last, or first after the cell's properties, so loaded and new content keep the
        /// model's order and the cell's later paragraphs and tables are found by their indices.
        /// </summary>
        private void PlaceInCell(OpenXmlElement newElement)
        {
            currentCell.InsertAfter(newElement, ChildHolding(currentCell) ?? currentCell.TableCellProperties);
        }
        /// <summary>
        /// The first body element of type T after the body element holding the element handled
        /// last, found as PlaceInBody finds its place, so content of lists and sections is found
        /// in order. With nothing handled before it, the body's first.
        /// </summary>
        private T NextInBody<T>() where T : OpenXmlElement
        {
            return (ChildHolding(body)?.ElementsAfter() ?? body.Elements()).OfType<T>().First();
        }
        /// <summary>
        /// A table in a cell is found by its index among the current cell's tables, a body table as
        /// the next one in the body.
        /// </summary>
        private DocumentFormat.OpenXml.Wordprocessing.Table FindTable(ContentElement element, int index)
        {
            return element.Parent is ZalvoRo.Models.TableCell ? currentCell.Elements<DocumentFormat.OpenXml.Wordprocessing.Table>().ToList()[index] : NextInBody<DocumentFormat.OpenXml.Wordprocessing.Table>();
        }
        /// <summary>
        /// The child of the container (the body or a cell) holding the element handled last, or null
        /// when none was handled there.
        /// </summary>
        private OpenXmlElement ChildHolding(OpenXmlElement container)
        {
            var anchor = currentElement;
            while (anchor != null && anchor.Parent != container) anchor = anchor.Parent;
            return anchor;
        }
        private void RemovePendingElements()
        {
            // Any exception, such as an element whose Parent is null, ends the loop. Elements
            // still on the stack then stay in the document, and only the message is logged.
            try
            {
                while (elementsToRemove.Count > 0)
                {
                    var temp = elementsToRemove.Pop();
                    temp.Parent.RemoveChild(temp);
                }
            }
            catch (Exception ex)
            {
                ObmerenSoftware.Logger.Log(ex.Message, System.ConsoleColor.DarkYellow);
            }
        }
        /// <summary>
        /// Recorded merges are applied once the rows and cells are written and removed, so rows and
        /// columns count as in the model. Cells folded into the first of their row leave the model
        /// too, their content joining that cell's, so the next save finds the cells the file has.
        /// </summary>
        private void MergeRecordedCells()
        {
            foreach (var (table, openXmlTable) in tablesToMerge)
            {
                foreach (var mergeCell in table.MergedCells)
                {
                    openXmlTable.Merge(mergeCell);
                    foreach (var row in table.Rows.Skip(mergeCell.StartRow).Take(mergeCell.EndRow - mergeCell.StartRow + 1))
                    {
                        var cells = row.Cells.Skip(mergeCell.StartColumn).Take(mergeCell.EndColumn - mergeCell.StartColumn + 1).ToList();
                        if (cells.Count > 1) cells[0].GridSpan = cells.Count;
                        foreach (var folded in cells.Skip(1))
                        {
                            foreach (var child in folded.Children ?? new List<ContentElement>())
                            {
                                child.UpdateParent(cells[0]);
                                (cells[0].Children ??= new List<ContentElement>()).Add(child);
                            }
                            row.Children.Remove(folded);
                        }
                    }
                }
                table.MergedCells = null;
            }
        }
        private void ApplyElement(ContentElement element)
        {
            // The key is the runtime type name plus the status; for example, a Paragraph with
            // status Updated gives "Paragraph-Updated". Combinations not listed fall to default and
            // change nothing, but their children are still walked.
            var stackKey = element.GetType().Name + "-" + element.Status.ToString();
            switch (stackKey)
            {
                case "DocumentSection-New":
                    if (element is ZalvoRo.Models.DocumentSection documentSection)
                    {
                        currentSectionProperties = documentSection.GetOpenXmlSectionProperties();
                        // A section's properties close its content, in the paragraph properties of
                        // its last paragraph. An empty section closes the content before it; when
                        // that ends in a table, or the section's own content in a table or list, an
                        // empty paragraph added to the section holds them.
                        if (documentSection.Children?.Count > 0 ? !(documentSection.Children.Last() is ZalvoRo.Models.Paragraph) : currentElement is Table || currentElement?.Ancestors<Table>().Any() == true) documentSection.AddChild(new ZalvoRo.Models.Paragraph());
                        if (documentSection.Children == null || documentSection.Children.Count == 0)
                        {
                            currentParagraph?.SetupSection(currentSectionProperties);
                        }
                        if (currentRun != null)
                        {
                            currentRun.AppendPageBreakToElement();
                        }
                    }
                    break;
                case "MultiLevelTextList-New":
                    // Numbering is created only for a list that does not sit inside a ListItem.
                    // Nested lists reuse the outermost list's abstract numbering and instance,
                    // adding levels to them.
                    if (element is ZalvoRo.Models.MultiLevelTextList && !(element.Parent is ZalvoRo.Models.ListItem))
                    {
                        numberingPart = document.CreateNumberingPart();
                        abstractNum = numberingPart.CreateAbstractNum();
                        numberingInstance = numberingPart.CreateNumberingInstance(abstractNum);
                    }
                    break;
                case "ListItem-New":
                    if (element is ZalvoRo.Models.ListItem listItem)
                    {
                        // Kept after this item is handled, so every paragraph under the item is
                        // numbered at this level.
                        listLevel = listItem.GetListDepth();
                        if (listItem.Parent is ZalvoRo.Models.MultiLevelTextList parentList)
                        {
                            var level = parentList.GetOpenXmlLevel(listLevel);
                            abstractNum.SetupLevel(numberingInstance, level);
                        }
                    }
                    break;
                case "Paragraph-New":
                    if (element is ZalvoRo.Models.Paragraph paragraph)
                    {
                        currentParagraph = paragraph.GetOpenXmlParagraph(document);
                        if (element.Parent is ZalvoRo.Models.ListItem)
                        {
                            // Requires an earlier top-level MultiLevelTextList-New to have set
                            // numberingInstance.
                            currentParagraph.SetListIndentationByIndex((int)numberingInstance.NumberID, listLevel);
                        }
                        if (element.Parent is ZalvoRo.Models.DocumentSection documentSection3 && documentSection3.Children.Last() == element)
                        {
                            currentParagraph.SetupSection(documentSection3.GetOpenXmlSectionProperties());
                        }
                        if (element.Parent is ZalvoRo.Models.TableCell)
                        {
                            PlaceInCell(currentParagraph);
                        }
                        else
                        {
                            PlaceInBody(currentParagraph);
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-New":
                    if (element is ZalvoRo.Models.Run run)
                    {
                        currentRun = run.GetOpenXmlRun();
                    }
                    // A run goes right after the run holding the element handled last; the first run
                    // of a paragraph goes first, after the paragraph's properties.
                    var previousRun = currentElement as DocumentFormat.OpenXml.Wordprocessing.Run ?? currentElement?.Ancestors<DocumentFormat.OpenXml.Wordprocessing.Run>().FirstOrDefault();
                    if (previousRun != null)
                    {
                        currentRun.ReplaceElement(document, previousRun);
                    }
                    else
                    {
                        currentParagraph.InsertAfter(currentRun, currentParagraph.ParagraphProperties);
                    }
                    currentElement = currentRun;
                    break;
                case "Text-New":
                    if (element is ZalvoRo.Models.Text text)
                    {
                        currentText = text.GetOpenXmlText();
                        currentRun.AppendChild(currentText);
                    }
                    currentElement = currentText;
                    break;
                case "Table-New":
                    if (element is ZalvoRo.Models.Table table)
                    {
                        currentTable = table.GetOpenXmlTable();
                    }
                    // Nested tables take their place in their cell, the others in the body.
                    if (element.Parent is ZalvoRo.Models.TableCell)
                    {
                        PlaceInCell(currentTable);
                    }
                    else
                    {
                        PlaceInBody(currentTable);
                    }
                    currentElement = currentTable;
                    break;
                case "TableRow-New":
                    if (element is ZalvoRo.Models.TableRow row)
                    {
                        currentRow = row.GetOpenXmlTableRow();
                        var index = row.Index;
                        // The row is placed at the model's Index within the current table.
                        currentTable.ReplaceElement(currentRow, index);
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-New":
                    if (element is ZalvoRo.Models.TableCell cell)
                    {
                        currentCell = cell.GetOpenXmlTableCell();
                        var index = cell.Index;
                        // The cell is placed at the model's Index within the current row.
                        currentRow.ReplaceElement(currentCell, index);
                        currentElement = currentCell;
                    }
                    break;
                case "Image-New":
                    if (element is ZalvoRo.Models.Image image)
                    {
                        currentDrawing = image.GetOpenXmlImage(document);
                        if (element.Parent is ZalvoRo.Models.Run)
                        {
                            currentRun.Append(currentDrawing);
                        }
                        currentElement = currentDrawing;
                    }
                    break;
                case "Shape-New":
                    if (element is ZalvoRo.Models.Shape shape)
                    {
                        currentShape = shape.GetOpenXmlShape();
                        if (currentElement is DocumentFormat.OpenXml.Wordprocessing.Paragraph)
                        {
                            currentParagraph.Append(currentShape);
                        }
                        else if (currentElement is DocumentFormat.OpenXml.Wordprocessing.Run)
                        {
                            currentRun.Append(currentShape);
                        }
                        currentElement = currentShape;
                    }
                    break;
                case "Paragraph-Updated":
                    if (element is ZalvoRo.Models.Paragraph paragraph1)
                    {
                        // Index is zero-based among the direct Paragraph children of the cell; a
                        // paragraph outside a cell is the next one in the body. An index out of
                        // range throws out of the constructor, and pending removals are then not
                        // applied.
                        var index = paragraph1.Index;
                        if (element.Parent is ZalvoRo.Models.TableCell && currentCell is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell)
                        {
                            // A paragraph of a cell is looked up among the paragraphs of the cell
                            // handled last, which is its own.
                            var paragraphList = tableCell.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                        }
                        else
                        {
                            currentParagraph = NextInBody<Paragraph>();
                        }
                        if (paragraph1.Style != null)
                        {
                            // The new properties replace the paragraph's earlier ones, as its first
                            // child. The numbering and section properties, which the style does not
                            // hold, stay.
                            var oldProperties = currentParagraph.ParagraphProperties;
                            currentParagraph.ParagraphProperties = DocumentFormatOpenXmlExtensions.GetOpenXmlParagraphProperties(document, paragraph1.Style);
                            currentParagraph.ParagraphProperties.NumberingProperties = (NumberingProperties)oldProperties?.NumberingProperties?.CloneNode(true);
                            currentParagraph.ParagraphProperties.SectionProperties = (SectionProperties)oldProperties?.SectionProperties?.CloneNode(true);
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-Updated":
                    if (element is ZalvoRo.Models.Run run2)
                    {
                        var index = run2.Index;
                        var nums = currentParagraph.Elements<Run>().ToList();
                        currentRun = nums[index];
                        if (run2.Style != null)
                        {
                            currentRunProperties = run2.Style.ToRunProperties();
                            // The new properties replace the run's earlier ones, as its first child.
                            currentRun.RunProperties = currentRunProperties;
                        }
                        currentElement = currentRun;
                    }
                    break;
                case "Text-Updated":
                    if (element is ZalvoRo.Models.Text text2)
                    {
                        // The run's text at this text's position among the run's texts is rewritten.
                        currentText = currentRun.Elements<DocumentFormat.OpenXml.Wordprocessing.Text>().ElementAt(text2.Parent.Children.OfType<ZalvoRo.Models.Text>().ToList().IndexOf(text2));
                        currentText.Text = text2.Text;
                        currentText.Space = SpaceProcessingModeValues.Preserve;
                        currentElement = currentText;
                    }
                    break;
                case "Table-Updated":
                    if (element is ZalvoRo.Models.Table table2)
                    {
                        var index = table2.Index;
                        currentTable = FindTable(element, index);
                        // Of a table, row or cell, only what its Updated-marking setters set is
                        // written anew: adding content marks it Updated too, and the reader leaves
                        // its other properties out of the model. Its other properties and its
                        // content stay.
                        if (table2.Width != 0) currentTable.GetFirstChild<TableProperties>().TableWidth = (TableWidth)DocumentFormatOpenXmlExtensions.GetOpenXmlTableProperties(table2).TableWidth.CloneNode(true);
                        currentElement = currentTable;
                    }
                    break;
                case "TableRow-Updated":
                    if (element is ZalvoRo.Models.TableRow row2)
                    {
                        var index = row2.Index;
                        var nums = currentTable.Elements<TableRow>().ToList();
                        currentRow = nums[index];
                        if (row2.Height != 0)
                        {
                            var rowProperties = currentRow.TableRowProperties ??= new TableRowProperties();
                            rowProperties.RemoveAllChildren<TableRowHeight>();
                            rowProperties.Append(row2.GetOpenXmlTableRow().TableRowProperties.GetFirstChild<TableRowHeight>().CloneNode(true));
                        }
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-Updated":
                    if (element is ZalvoRo.Models.TableCell cell2)
                    {
                        var index = cell2.Index;
                        var nums = currentRow.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().ToList();
                        currentCell = nums[index];
                        if (cell2.Width != 0) (currentCell.TableCellProperties ??= new TableCellProperties()).TableCellWidth = (TableCellWidth)cell2.GetOpenXmlTableCell().TableCellProperties.TableCellWidth.CloneNode(true);
                        currentElement = currentCell;
                    }
                    break;
                case "Image-Updated":
                    if (element is ZalvoRo.Models.Image image3)
                    {
                        var index = image3.Index;
                        // Counted among the Drawing children of the image's run. The drawing is
                        // replaced by a new one, so the run stays current.
                        currentDrawing = currentRun.Elements<Drawing>().ToList()[index];
                        currentDrawing.ReplaceElement(image3, document);
                        currentElement = currentRun;
                    }
                    break;
                case "Shape-Updated":
                    if (element is ZalvoRo.Models.Shape shape3)
                    {
                        var index = shape3.Index;
                        // Counted among direct AlternateContent children of the current element,
                        // which stays current: the shape is replaced by a new one.
                        currentShape = currentElement.Elements<AlternateContent>().ToList()[index];
                        currentShape.ReplaceElement(shape3);
                    }
                    break;
                // NoChange statuses only move the cursor so that descendants can be created,
                // modified or deleted; the document itself is left unchanged.
                case "Paragraph-NoChange":
                    if (element is ZalvoRo.Models.Paragraph paragraph4)
                    {
                        var index = paragraph4.Index;
                        if (element.Parent is ZalvoRo.Models.TableCell && currentCell is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell)
                        {
                            var paragraphList = tableCell.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                        }
                        else
                        {
                            currentParagraph = NextInBody<Paragraph>();
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-NoChange":
                    if (element is ZalvoRo.Models.Run run4)
                    {
                        var index = run4.Index;
                        var nums = currentParagraph.Elements<Run>().ToList();
                        currentRun = nums[index];
                        currentElement = currentRun;
                    }
                    break;
                case "Table-NoChange":
                    if (element is ZalvoRo.Models.Table table4)
                    {
                        var index = table4.Index;
                        currentTable = FindTable(element, index);
                        currentElement = currentTable;
                    }
                    break;
                case "TableRow-NoChange":
                    if (element is ZalvoRo.Models.TableRow row4)
                    {
                        var index = row4.Index;
                        var nums = currentTable.Elements<TableRow>().ToList();
                        currentRow = nums[index];
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-NoChange":
                    if (element is ZalvoRo.Models.TableCell cell4)
                    {
                        var index = cell4.Index;
                        var nums = currentRow.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().ToList();
                        currentCell = nums[index];
                        currentElement = currentCell;
                    }
                    break;
                // The paragraph is only marked and still becomes current, so its runs can be
                // addressed by their original indices before removal.
                case "Paragraph-Deleted":
                    if (element is ZalvoRo.Models.Paragraph paragraph2)
                    {
                        var index = paragraph2.Index;
                        if (currentCell is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell && element.Parent is ZalvoRo.Models.TableCell)
                        {
                            var paragraphList = tableCell.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                            elementsToRemove.Push(paragraphList[index]);
                        }
                        else
                        {
                            currentParagraph = NextInBody<Paragraph>();
                            elementsToRemove.Push(currentParagraph);
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-Deleted":
                    if (element is ZalvoRo.Models.Run run3)
                    {
                        var index = run3.Index;
                        currentRun = currentParagraph.Elements<Run>().ToList()[index];
                        currentElement = currentRun;
                        elementsToRemove.Push(currentRun);
                    }
                    break;
                case "Text-Deleted":
                    if (element is ZalvoRo.Models.Text text3)
                    {
                        // Found as Text-Updated finds it: the text is still among its run's texts.
                        currentText = currentRun.Elements<DocumentFormat.OpenXml.Wordprocessing.Text>().ElementAt(text3.Parent.Children.OfType<ZalvoRo.Models.Text>().ToList().IndexOf(text3));
                        elementsToRemove.Push(currentText);
                        currentElement = currentText;
                    }
                    break;
                // The table stays current, so its rows and cells can still be located by their
                // original indices.
                case "Table-Deleted":
                    if (element is ZalvoRo.Models.Table table3)
                    {
                        var index = table3.Index;
                        currentTable = FindTable(element, index);
                        elementsToRemove.Push(currentTable);
                        currentElement = currentTable;
                    }
                    break;
                case "TableRow-Deleted":
                    if (element is ZalvoRo.Models.TableRow row3)
                    {
                        var index = row3.Index;
                        currentRow = currentTable.Elements<TableRow>().ToList()[index];
                        elementsToRemove.Push(currentRow);
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-Deleted":
                    if (element is ZalvoRo.Models.TableCell cell3)
                    {
                        var index = cell3.Index;
                        currentCell = currentRow.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().ToList()[index];
                        elementsToRemove.Push(currentCell);
                        currentElement = currentCell;
                    }
                    break;
                case "Image-Deleted":
                    if (element is ZalvoRo.Models.Image image2)
                    {
                        var index = image2.Index;
                        currentDrawing = currentRun.Elements<Drawing>().ToList()[index];
                        elementsToRemove.Push(currentDrawing);
                        currentElement = currentDrawing;
                    }
                    break;
                case "Shape-Deleted":
                    if (element is ZalvoRo.Models.Shape shape2)
                    {
                        var index = shape2.Index;
                        currentShape = currentElement.Elements<AlternateContent>().ToList()[index];
                        elementsToRemove.Push(currentShape);
                        currentElement = currentShape;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
