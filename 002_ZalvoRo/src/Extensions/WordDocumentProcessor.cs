/*
 * Walks the body of a loaded Word document and builds a tree of model elements from it. Process
 * makes a root Container that carries the document's styles, then hands it to FindChild, which
 * recurses over the Open XML children. Paragraphs, runs, texts, tables, rows, cells and drawings
 * each become a new model child of the current container when that container is a ParentElement.
 * Property and border elements create no node; they are read into the current container, and the
 * walk goes on with that same container. GetWPDrawing builds images from the document's image
 * parts, and each element the walk touches is marked NoChange.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ZalvoRo.Models;
using ZalvoRo.Models.Enums;
using Paragraph = ZalvoRo.Models.Paragraph;
using Models = ZalvoRo.Models;
using Abstract = ZalvoRo.Models.Abstract;

namespace ZalvoRo.Extensions
{
    internal class WordDocumentProcessor
    {
        /// <summary>
        /// The document this processor reads; the walk resolves image parts in it, so two
        /// documents loaded at once each read their own.
        /// </summary>
        private WordprocessingDocument _wordProcessingDoc;
        public WordDocumentProcessor(WordprocessingDocument wordProcessingDoc)
        {
            _wordProcessingDoc = wordProcessingDoc;
        }

        /// <summary>
        /// Requires the document to have a MainDocumentPart with a Document and a Body. The root is
        /// typed as ContentElement but is always a Container, which the casts below rely on.
        /// </summary>
        public ZalvoRo.Models.Abstract.ContentElement Process()
        {
            ZalvoRo.Models.Abstract.ContentElement body = new ZalvoRo.Models.Container();
            var node = _wordProcessingDoc.MainDocumentPart.Document.Body;
            ((Container)body).BuiltInStyles = _wordProcessingDoc.GetAllStyle();
            ((Container)body).TextsDefaultStyle = _wordProcessingDoc.GetDefaultRunProperties();
            ((Container)body).ParagraphsDefaultStyle = _wordProcessingDoc.GetDefaultParagraphProperties();
            // FindChild fills body in place, so the object returned is the root built above, now
            // holding the whole body tree.
            FindChild(node, body);
            return body;
        }

        /// <summary>
        /// Two independent checks run on each child. The first adds structural nodes and applies
        /// only when container is a ParentElement. The second applies property and border data and
        /// runs for any container. The two sets of types do not overlap, so each child acts in at
        /// most one branch. A child matching neither set is skipped together with everything
        /// beneath it.
        /// </summary>
        private void FindChild(OpenXmlElement parentElement, ZalvoRo.Models.Abstract.ContentElement container)
        {
            foreach (var childElement in parentElement.ChildElements)
            {
                if (childElement != null)
                {
                    if (container is ZalvoRo.Models.Abstract.ParentElement parent)
                    {
                        //Paragraph
                        if (childElement is DocumentFormat.OpenXml.Wordprocessing.Paragraph para)
                        {
                            var p = new Models.Paragraph();
                            p.Status = ElementStatus.NoChange;
                            parent.AddChild(p);
                            // The parent is set back to NoChange after each add, so loading leaves
                            // it unmarked.
                            parent.Status = ElementStatus.NoChange;
                            // Continues inside the new paragraph, taken as the last entry of
                            // Children, so its runs and paragraph properties land on it.
                            FindChild(para, parent.Children.Last());
                        }
                        //Text run
                        else if (childElement is DocumentFormat.OpenXml.Wordprocessing.Run wordRun)
                        {
                            var r = new Models.Run();
                            r.Status = ElementStatus.NoChange;
                            parent.AddChild(r);
                            parent.Status = ElementStatus.NoChange;
                            FindChild(wordRun, parent.Children.Last());
                        }
                        //Text
                        else if (childElement is DocumentFormat.OpenXml.Wordprocessing.Text wordText)
                        {
                            // Here parent is the model Run made for the enclosing run element, and
                            // the text node takes its string.
                            var run = new Models.Text(wordText.Text);
                            parent.AddChild(run);
                            // Set after AddChild, which gives the text its run's style and so
                            // would mark it Updated.
                            run.Status = ElementStatus.NoChange;
                            parent.Status = ElementStatus.NoChange;
                            FindChild(wordText, parent);

                        }
                        //Table
                        else if (childElement is DocumentFormat.OpenXml.Wordprocessing.Table table)
                        {
                            // A table's children include its table properties, handled in the
                            // second chain, and its rows.
                            var t = new ZalvoRo.Models.Table();
                            t.Status = ElementStatus.NoChange;
                            parent.AddChild(t);
                            parent.Status = ElementStatus.NoChange;
                            FindChild(table, parent.Children.Last());
                        }
                        //Table Row
                        else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TableRow tableRow)
                        {

                            // A row's property exceptions reach it through the second chain; its
                            // cells come back here.
                            var tr = new ZalvoRo.Models.TableRow();
                            tr.Status = ElementStatus.NoChange;
                            parent.AddChild(tr);
                            parent.Status = ElementStatus.NoChange;
                            FindChild(tableRow, parent.Children.Last());
                        }
                        //Table Cell
                        else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TableCell tableCell)
                        {
                            // A cell's own properties and its paragraphs are both read with the
                            // new cell as container.
                            var tc = new ZalvoRo.Models.TableCell();
                            tc.Status = ElementStatus.NoChange;
                            parent.AddChild(tc);
                            parent.Status = ElementStatus.NoChange;
                            FindChild(tableCell, parent.Children.Last());
                        }
                        //Drawing parent
                        else if (childElement is DocumentFormat.OpenXml.Wordprocessing.Drawing drawing)
                        {
                            // GetWPDrawing reads the drawing's subtree itself, including the image
                            // bytes, before the image is attached.
                            var img = GetWPDrawing(drawing);
                            img.Status = ElementStatus.NoChange;
                            parent.AddChild(img);
                            parent.Status = ElementStatus.NoChange;
                            FindChild(drawing, parent.Children.Last());
                        }
                    }

                    //Table properties
                    if (childElement is DocumentFormat.OpenXml.Wordprocessing.TableProperties wordTableProperties)
                    {
                        // No node is made; recursing with the same container sends the borders
                        // inside to the table itself.
                        FindChild(wordTableProperties, container);
                    }
                    //Table borders
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TableBorders wordTablebBorders)
                    {
                        ((Abstract.TableElements)container).Borders = new ZalvoRo.Models.TableBorders();
                        // The cast throws InvalidCastException if container is not TableElements.
                        // A fresh TableBorders replaces any earlier one, and the border elements
                        // beneath then fill it.
                        container.Status = ElementStatus.NoChange;
                        FindChild(wordTablebBorders, container);
                    }
                    //Table cell Properties
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TableCellProperties wordTableCellProperties)
                    {
                        // As with table properties, the cell borders inside are applied to the
                        // cell itself.
                        FindChild(wordTableCellProperties, container);
                    }
                    //Table cell borders
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TableCellBorders wordTableCellBorders)
                    {
                        ((ZalvoRo.Models.TableCell)container).Borders = new ZalvoRo.Models.TableBorders();
                        // The container must be a model TableCell, or the cast throws; its borders
                        // are also replaced, not merged.
                        container.Status = ElementStatus.NoChange;
                        FindChild(wordTableCellBorders, container);
                    }
                    //Table row property exceptions
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TablePropertyExceptions wordTablePropertyExceptions)
                    {
                        // A row's own borders are held here, and reach the row as a table's reach
                        // the table.
                        FindChild(wordTablePropertyExceptions, container);
                    }
                    //Table top border
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.TopBorder borderTop)
                    {
                        // Case-insensitive parse. A Val that names no model BorderValues member
                        // leaves BorderValue untouched, while size and space are still copied (an
                        // absent one as 0).
                        // This requires container to be TableElements with Borders already set by
                        // a borders element above.
                        if (Enum.TryParse(borderTop?.Val, true, out ZalvoRo.Models.Enums.BorderValues parsedEnumBorderValueTop))
                        {
                            ((Abstract.TableElements)container).Borders.TopBorder.BorderValue = parsedEnumBorderValueTop;
                        }
                        ((Abstract.TableElements)container).Borders.TopBorder.BorderSize = borderTop.Size?.Value ?? 0;
                        ((Abstract.TableElements)container).Borders.TopBorder.BorderSpace = borderTop.Space?.Value ?? 0;
                        container.Status = ElementStatus.NoChange;
                        FindChild(borderTop, container);
                    }
                    //Table bottom border
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.BottomBorder borderBottom)
                    {
                        // Same rules as the top border. For example, Size 4 with no Space gives
                        // BorderSize 4 and BorderSpace 0. By the WordprocessingML standard, border
                        // sizes are in eighths of a point.
                        if (Enum.TryParse(borderBottom?.Val, true, out ZalvoRo.Models.Enums.BorderValues parsedEnumBorderValueBottom))
                        {
                            ((Abstract.TableElements)container).Borders.BottomBorder.BorderValue = parsedEnumBorderValueBottom;
                        }
                        ((Abstract.TableElements)container).Borders.BottomBorder.BorderSize = borderBottom.Size?.Value ?? 0;
                        ((Abstract.TableElements)container).Borders.BottomBorder.BorderSpace = borderBottom.Space?.Value ?? 0;
                        container.Status = ElementStatus.NoChange;
                        FindChild(borderBottom, container);
                    }
                    //Table left border
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.LeftBorder borderLeft)
                    {
                        // Same parse-then-copy steps, applied to the left edge.
                        if (Enum.TryParse(borderLeft.Val, true, out ZalvoRo.Models.Enums.BorderValues parsedEnumBorderValueLeft))
                        {
                             ((Abstract.TableElements)container).Borders.LeftBorder.BorderValue = parsedEnumBorderValueLeft;
                        }
                        ((Abstract.TableElements)container).Borders.LeftBorder.BorderSize = borderLeft.Size?.Value ?? 0;
                        ((Abstract.TableElements)container).Borders.LeftBorder.BorderSpace = borderLeft.Space?.Value ?? 0;
                        container.Status = ElementStatus.NoChange;
                        FindChild(borderLeft, container);
                    }
                    //Table right border
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.RightBorder borderRight)
                    {

                        // Same parse-then-copy steps, applied to the right edge.
                        if (Enum.TryParse(borderRight?.Val, true, out ZalvoRo.Models.Enums.BorderValues parsedEnumBorderValueRight))
                        {
                            ((Abstract.TableElements)container).Borders.RightBorder.BorderValue = parsedEnumBorderValueRight;
                        }
                        ((Abstract.TableElements)container).Borders.RightBorder.BorderSize = borderRight.Size?.Value ?? 0;
                        ((Abstract.TableElements)container).Borders.RightBorder.BorderSpace = borderRight.Space?.Value ?? 0;
                        container.Status = ElementStatus.NoChange;
                        FindChild(borderRight, container);
                    }
                    //Paragraph Properties
                    else if (childElement is ParagraphProperties wordParagraphProperty)
                    {
                        ((Paragraph)container).Style = wordParagraphProperty.ToModel();
                        // The container must be a model Paragraph, or the cast throws. ToModel
                        // converts the whole properties element at once, and the recursion then
                        // looks at its children with the paragraph still as container.
                        FindChild(wordParagraphProperty, container);
                    }
                    //Run Properties
                    else if (childElement is DocumentFormat.OpenXml.Wordprocessing.RunProperties wordRunProperties)
                    {
                        ((Models.Run)container).Style = wordRunProperties.ToModel();
                        // The container must be a model Run. Its Style is replaced by the
                        // converted run properties, so a later properties element in the same run
                        // would overwrite this one.
                        FindChild(wordRunProperties, container);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an Image from the first Blip in the drawing and loads its bytes from the part it
        /// references. Size and spacing come from the first Inline wrapper, or size and position
        /// from the Anchor of a floating image, in EMUs. With no Blip or no embed id, an empty Image
        /// marked NoChange is returned.
        /// </summary>
        private Image GetWPDrawing(DocumentFormat.OpenXml.Wordprocessing.Drawing drawing)
        {
            // These stay 0 unless an anchor supplies a position.
            double imageleftPosition = 0, imageTopPosition = 0;
            var image = new Image();
            // Takes the first Blip anywhere under the drawing, whether it sits in an inline or an
            // anchor.
            var blip = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().FirstOrDefault();
            // Embed holds the relationship id that names the image part.
            var imagefile = blip?.Embed;
            if (imagefile != null)
            {
                // GetPartById resolves the id among the main part's relationships. An id that
                // resolves to a part other than an ImagePart makes the cast throw.
                var iPart = (ImagePart)_wordProcessingDoc.MainDocumentPart.GetPartById(imagefile);
                // The stream is disposed as soon as LoadFromStream returns, so the image must have
                // read what it needs by then.
                using (var imageStream = iPart.GetStream())
                {
                    image.LoadFromStream(imageStream);
                }
                var inln = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline>().FirstOrDefault();
                if (inln != null)
                {
                    var extent = inln.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent>().FirstOrDefault();
                    if (extent != null)
                    {
                        // Extents are in EMUs, 914400 per inch, so a Cx of 1828800 gives a width
                        // of 2 inches.
                        image.SetWidth(extent.Cx, Units.EMU);
                        image.SetHeight(extent.Cy, Units.EMU);
                    }

                    // A distance the inline leaves out counts as 0.
                    image.SetDistanceFromTop(inln.DistanceFromTop ?? 0U, Units.EMU);
                    image.SetDistanceFromLeft(inln.DistanceFromLeft ?? 0U, Units.EMU);
                    image.SetDistanceFromRight(inln.DistanceFromRight ?? 0U, Units.EMU);
                    image.SetDistanceFromBottom(inln.DistanceFromBottom ?? 0U, Units.EMU);
                }
                // A floating image has an anchor in place of the inline. Without one, Position
                // stays as the Image constructor left it.
                var anchor = drawing.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor>().FirstOrDefault();

                // The anchor is checked even after an inline has been read. If both are present,
                // the anchor's extent overrides the inline's size.
                if (anchor != null)
                {
                    var graphic = anchor.Descendants<DocumentFormat.OpenXml.Drawing.Pictures.BlipFill>().FirstOrDefault();
                    if (graphic != null)
                    {
                        if (graphic.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().FirstOrDefault() != null)
                        {
                            // Both anchor.Extent and anchor.SimplePosition are read without a null
                            // check.
                            image.SetWidth(anchor.Extent.Cx, Units.EMU);
                            image.SetHeight(anchor.Extent.Cy, Units.EMU);
                            imageleftPosition = anchor.SimplePosition.X;
                            imageTopPosition = anchor.SimplePosition.Y;
                            // A new ElementPosition replaces whatever the constructor set, and it
                            // takes the SimplePosition X and Y in EMUs.
                            image.Position = new ZalvoRo.Models.ElementPosition();
                            image.Position.SetXPosition(imageleftPosition, Units.EMU);
                            image.Position.SetYPosition(imageTopPosition, Units.EMU);
                        }
                    }
                }
            }
            // Set here so that even the empty Image returned without a Blip is NoChange; the
            // caller sets it again after creating it.
            image.Status = ElementStatus.NoChange;
            return image;
        }

    }
}
