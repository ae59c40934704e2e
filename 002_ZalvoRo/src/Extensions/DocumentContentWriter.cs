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
        /// The element most recently created or located. The next Run, Image, Shape or nested Table
        /// is placed relative to it, and Image and Shape indices are counted among its children.
        /// </summary>
        private OpenXmlElement currentElement;
        private Paragraph currentParagraph;
        /// <summary>
        /// These fields are static, so they outlive a single writer. Only document and body are
        /// reset by the constructor; the rest start with whatever an earlier walk left in them.
        /// </summary>
        private static WordprocessingDocument document;
        private static Run currentRun;
        private static DocumentFormat.OpenXml.Wordprocessing.Text currentText;
        private static RunProperties currentRunProperties;
        private static Table currentTable;
        private static TableRow currentRow;
        private static TableCell currentCell;
        private static Drawing currentDrawing;
        private static AlternateContent currentShape;
        private static SectionProperties currentSectionProperties;
        private static Body body;
        private static int listLevel;
        private static NumberingDefinitionsPart numberingPart;
        private static AbstractNum abstractNum;
        private static NumberingInstance numberingInstance;
        /// <summary>
        /// Elements marked for deletion stay in the tree until the walk ends. Their positions have
        /// already been resolved, so popping them in reverse marking order affects no lookup.
        /// </summary>
        private Stack<OpenXmlElement> elementsToRemove = new Stack<OpenXmlElement>();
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
                ApplyElement(element);
                switch (element)
                {
                    case ParentElement parentElement:
                        if (parentElement.Children != null)
                        {
                            foreach (var child in parentElement.Children)
                            {
                                Traverse(child);
                            }
                        }
                        break;
                }
            }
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
        private void ApplyElement(ContentElement element)
        {
            // The key is the runtime type name plus the status; for example, a Paragraph with
            // status Modify gives "Paragraph-Modify". Combinations not listed fall to default and
            // change nothing, but their children are still walked.
            var stackKey = element.GetType().Name + "-" + element.Status.ToString();
            switch (stackKey)
            {
                case "DocumentSection-Start":
                    if (element is ZalvoRo.Models.DocumentSection documentSection)
                    {
                        currentSectionProperties = documentSection.ToSectionProperties();
                        // Section properties are appended at the current end of the body.
                        body.Append(currentSectionProperties);
                        if (currentRun != null)
                        {
                            currentRun.ApplySectionBreak();
                        }
                    }
                    break;
                case "MultiLevelTextList-Start":
                    // Numbering is created only for a list that does not sit inside a ListItem.
                    // Nested lists reuse the outermost list's abstract numbering and instance,
                    // adding levels to them.
                    if (element is ZalvoRo.Models.MultiLevelTextList && !(element.Parent is ZalvoRo.Models.ListItem))
                    {
                        numberingPart = document.GetOrCreateNumberingPart();
                        abstractNum = numberingPart.AddAbstractNum();
                        numberingInstance = numberingPart.AddNumberingInstance(abstractNum);
                    }
                    break;
                case "ListItem-Start":
                    if (element is ZalvoRo.Models.ListItem listItem)
                    {
                        // Kept after this item is handled, so every paragraph under the item is
                        // numbered at this level.
                        listLevel = listItem.GetLevelIndex();
                        if (listItem.Parent is ZalvoRo.Models.MultiLevelTextList parentList)
                        {
                            var level = parentList.ToLevel(listLevel);
                            abstractNum.AddLevel(numberingInstance, level);
                        }
                    }
                    break;
                case "Paragraph-Start":
                    if (element is ZalvoRo.Models.Paragraph paragraph)
                    {
                        currentParagraph = paragraph.ToOpenXmlParagraph(document);
                        if (element.Parent is ZalvoRo.Models.ListItem)
                        {
                            // Requires an earlier top-level MultiLevelTextList-Start to have set
                            // numberingInstance.
                            currentParagraph.ApplyNumbering(listLevel, (int)numberingInstance.NumberID);
                        }
                        if (element.Parent is ZalvoRo.Models.DocumentSection documentSection3)
                        {
                            currentParagraph.ApplySectionProperties(documentSection3.ToSectionProperties());
                        }
                        if (element.Parent is ZalvoRo.Models.TableCell)
                        {
                            currentCell.AppendChild(currentParagraph);
                        }
                        else
                        {
                            // Consecutive paragraphs are inserted after the previous one so they
                            // keep their order. Only direct body paragraphs are compared, so if
                            // the previous paragraph sits elsewhere, such as in a cell, the new
                            // one is not inserted.
                            if (currentElement is Paragraph parent)
                            {
                                foreach (var child in body.Elements<Paragraph>())
                                {
                                    if (child == parent)
                                    {
                                        body.InsertAfter(currentParagraph, child);
                                    }
                                }
                                currentElement = currentParagraph;
                                return;
                            }
                            else
                            {
                                body.AppendChild(currentParagraph);
                            }
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-Start":
                    if (element is ZalvoRo.Models.Run run)
                    {
                        currentRun = run.ToOpenXmlRun();
                    }
                    // A run following another run goes right after it; otherwise it is appended to
                    // the current paragraph.
                    if (currentElement is DocumentFormat.OpenXml.Wordprocessing.Run)
                    {
                        currentRun.PlaceAfterRun(document, (DocumentFormat.OpenXml.Wordprocessing.Run)currentElement);
                    }
                    else
                    {
                        currentParagraph.AppendChild(currentRun);
                    }
                    currentElement = currentRun;
                    break;
                case "Text-Start":
                    if (element is ZalvoRo.Models.Text text)
                    {
                        currentText = text.ToOpenXmlText();
                        currentRun.AppendChild(currentText);
                    }
                    currentElement = currentText;
                    break;
                case "Table-Start":
                    if (element is ZalvoRo.Models.Table table)
                    {
                        currentTable = table.ToOpenXmlTable();
                    }
                    // Top-level tables go at the end of the body; nested ones go under the current
                    // element.
                    if (element.Parent is ZalvoRo.Models.Container)
                    {
                        body.AppendChild(currentTable);
                    }
                    else
                    {
                        currentElement.AppendChild(currentTable);
                    }
                    currentElement = currentTable;
                    break;
                case "TableRow-Start":
                    if (element is ZalvoRo.Models.TableRow row)
                    {
                        currentRow = row.ToOpenXmlTableRow();
                        var index = row.Index;
                        // The row is placed at the model's Index within the current table.
                        currentTable.InsertRowAt(currentRow, index);
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-Start":
                    if (element is ZalvoRo.Models.TableCell cell)
                    {
                        currentCell = cell.ToOpenXmlTableCell();
                        var index = cell.Index;
                        // The cell is placed at the model's Index within the current row.
                        currentRow.InsertCellAt(currentCell, index);
                        currentElement = currentCell;
                    }
                    break;
                case "Image-Start":
                    if (element is ZalvoRo.Models.Image image)
                    {
                        currentDrawing = image.ToDrawing(document);
                        // An image is attached only when the current element is a paragraph or
                        // run; otherwise it is created but not placed.
                        if (currentElement is DocumentFormat.OpenXml.Wordprocessing.Paragraph)
                        {
                            currentParagraph.Append(currentDrawing);
                        }
                        else if (currentElement is DocumentFormat.OpenXml.Wordprocessing.Run)
                        {
                            currentRun.Append(currentDrawing);
                        }
                        currentElement = currentDrawing;
                    }
                    break;
                case "Shape-Start":
                    if (element is ZalvoRo.Models.Shape shape)
                    {
                        currentShape = shape.ToAlternateContent();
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
                case "Paragraph-Modify":
                    if (element is ZalvoRo.Models.Paragraph paragraph1)
                    {
                        // Index is zero-based among direct Paragraph children of the cell or body.
                        // Paragraphs nested in tables are not counted in the body list, so index 2
                        // is the third top-level paragraph. An index out of range throws out of
                        // the constructor, and pending removals are then not applied.
                        var index = paragraph1.Index;
                        if (element.Parent is ZalvoRo.Models.TableCell && currentElement is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell)
                        {
                            // This list is used only when the current element is the cell itself,
                            // meaning this paragraph is the first one handled under that cell.
                            var paragraphList = tableCell.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                        }
                        else
                        {
                            var paragraphList = body.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-Modify":
                    if (element is ZalvoRo.Models.Run run2)
                    {
                        var index = run2.Index;
                        var nums = currentParagraph.Elements<Run>().ToList();
                        currentRun = nums[index];
                        if (run2.Style != null)
                        {
                            currentRunProperties = run2.Style.ToRunProperties();
                            // The new properties are appended after the run's existing children;
                            // any earlier properties remain.
                            currentRun.Append(currentRunProperties);
                        }
                        currentElement = currentRun;
                    }
                    break;
                case "Text-Modify":
                    if (element is ZalvoRo.Models.Text text2)
                    {
                        // Only the run's first Text child is rewritten.
                        currentRun.GetFirstChild<DocumentFormat.OpenXml.Wordprocessing.Text>().Text = text2.Text;
                        currentElement = currentText;
                    }
                    break;
                case "Table-Modify":
                    if (element is ZalvoRo.Models.Table table2)
                    {
                        var index = table2.Index;
                        var nums = body.Elements<DocumentFormat.OpenXml.Wordprocessing.Table>().ToList();
                        currentTable = nums[index];
                        currentElement = currentTable;
                    }
                    break;
                case "TableRow-Modify":
                    if (element is ZalvoRo.Models.TableRow row2)
                    {
                        var index = row2.Index;
                        var nums = currentTable.Elements<TableRow>().ToList();
                        currentRow = nums[index];
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-Modify":
                    if (element is ZalvoRo.Models.TableCell cell2)
                    {
                        var index = cell2.Index;
                        var nums = currentRow.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().ToList();
                        currentCell = nums[index];
                        currentElement = currentCell;
                    }
                    break;
                case "Image-Modify":
                    if (element is ZalvoRo.Models.Image image3)
                    {
                        var index = image3.Index;
                        // Counted among direct Drawing children of the current element, so the
                        // paragraph or run must be selected first.
                        currentDrawing = currentElement.Elements<Drawing>().ToList()[index];
                        currentDrawing.ApplyImage(image3, document);
                        currentElement = currentDrawing;
                    }
                    break;
                case "Shape-Modify":
                    if (element is ZalvoRo.Models.Shape shape3)
                    {
                        var index = shape3.Index;
                        // Counted among direct AlternateContent children of the current element.
                        currentShape = currentElement.Elements<AlternateContent>().ToList()[index];
                        currentShape.ApplyShape(shape3);
                        currentElement = currentShape;
                    }
                    break;
                // Select statuses only move the cursor so that descendants can be created,
                // modified or deleted; the document itself is left unchanged.
                case "Paragraph-Select":
                    if (element is ZalvoRo.Models.Paragraph paragraph4)
                    {
                        var index = paragraph4.Index;
                        if (element.Parent is ZalvoRo.Models.TableCell && currentElement is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell)
                        {
                            var paragraphList = tableCell.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                        }
                        else
                        {
                            var paragraphList = body.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-Select":
                    if (element is ZalvoRo.Models.Run run4)
                    {
                        var index = run4.Index;
                        var nums = currentParagraph.Elements<Run>().ToList();
                        currentRun = nums[index];
                        currentElement = currentRun;
                    }
                    break;
                case "Table-Select":
                    if (element is ZalvoRo.Models.Table table4)
                    {
                        var index = table4.Index;
                        var nums = body.Elements<DocumentFormat.OpenXml.Wordprocessing.Table>().ToList();
                        currentTable = nums[index];
                        currentElement = currentTable;
                    }
                    break;
                case "TableRow-Select":
                    if (element is ZalvoRo.Models.TableRow row4)
                    {
                        var index = row4.Index;
                        var nums = currentTable.Elements<TableRow>().ToList();
                        currentRow = nums[index];
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-Select":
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
                case "Paragraph-Delete":
                    if (element is ZalvoRo.Models.Paragraph paragraph2)
                    {
                        var index = paragraph2.Index;
                        if (currentElement is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell && element.Parent is ZalvoRo.Models.TableCell)
                        {
                            var paragraphList = tableCell.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                            elementsToRemove.Push(paragraphList[index]);
                        }
                        else
                        {
                            var paragraphList = body.Elements<Paragraph>().ToList();
                            currentParagraph = paragraphList[index];
                            elementsToRemove.Push(paragraphList[index]);
                        }
                        currentElement = currentParagraph;
                    }
                    break;
                case "Run-Delete":
                    if (element is ZalvoRo.Models.Run run3)
                    {
                        var index = run3.Index;
                        currentRun = currentParagraph.Elements<Run>().ToList()[index];
                        currentElement = currentRun;
                        elementsToRemove.Push(currentRun);
                    }
                    break;
                // The table stays current, so its rows and cells can still be located by their
                // original indices.
                case "Table-Delete":
                    if (element is ZalvoRo.Models.Table table3)
                    {
                        var index = table3.Index;
                        currentTable = body.Elements<DocumentFormat.OpenXml.Wordprocessing.Table>().ToList()[index];
                        elementsToRemove.Push(currentTable);
                        currentElement = currentTable;
                    }
                    break;
                case "TableRow-Delete":
                    if (element is ZalvoRo.Models.TableRow row3)
                    {
                        var index = row3.Index;
                        currentRow = currentTable.Elements<TableRow>().ToList()[index];
                        elementsToRemove.Push(currentRow);
                        currentElement = currentRow;
                    }
                    break;
                case "TableCell-Delete":
                    if (element is ZalvoRo.Models.TableCell cell3)
                    {
                        var index = cell3.Index;
                        currentCell = currentRow.Elements<DocumentFormat.OpenXml.Wordprocessing.TableCell>().ToList()[index];
                        elementsToRemove.Push(currentCell);
                        currentElement = currentCell;
                    }
                    break;
                case "Image-Delete":
                    if (element is ZalvoRo.Models.Image image2)
                    {
                        var index = image2.Index;
                        currentDrawing = currentElement.Elements<Drawing>().ToList()[index];
                        elementsToRemove.Push(currentDrawing);
                        currentElement = currentDrawing;
                    }
                    break;
                case "Shape-Delete":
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
