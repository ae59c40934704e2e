using System;
using System.Collections.Generic;
using System.Linq;
using ObmerenSoftware.Drawing;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Abstract.Interfaces;
using ZalvoRo.Models.Shared;

namespace ZalvoRo.Models
{
    /// <summary>
    /// A document section. Like Container, it keeps only paragraphs, tables and multi-level lists
    /// as direct children and wraps other content in a paragraph.
    /// </summary>
    public class DocumentSection : ParentElement, IElementContainer, ITextContainer, IDrawContainer
    {
        /// <summary>
        /// Index of this page
        /// </summary>
        public new int Index
        {
            // Computed from the section's position on every read. Assignments are ignored, and new
            // hides the base Index.
            get => this.GetIndex<DocumentSection>();
            set { }
        }

        /// <summary>
        /// Starts with its own PageSetup, so it is null only if a caller sets it so.
        /// </summary>
        private PageSetup pageSetup = new PageSetup();

        /// <summary>
        /// Gets or sets the page setup used for this page.
        /// </summary>
        /// <value>
        /// PageSetup.
        /// </value>
        public PageSetup PageSetup
        {
            set => pageSetup = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => pageSetup;
        }

        #region Elements

        /// <summary>
        /// Extract all paragraphs from page AND from tables within this page.
        /// </summary>
        public List<Paragraph> Paragraphs => this.ExtractElements<Paragraph>();

        /// <summary>
        /// Gets all the Table(s) directly within this Page.
        /// </summary>
        /// <value>
        /// Tables.
        /// </value>
        public List<Table> Tables => this.ExtractElements<Table>();

        /// <summary>
        /// Gets all the Chart(s) directly within this Page.
        /// </summary>
        /// <value>
        /// Charts.
        /// </value>
        public List<Chart> Charts => this.ExtractElements<Chart>();

        /// <summary>
        /// Extract all free texts <see cref="Text"/> on this Page.
        /// </summary>
        public List<Text> Texts => this.ExtractElements<Text>();

        /// <summary>
        /// Extract all images <see cref="Image"/> on this Page.
        /// </summary>
        public List<Image> Images => this.ExtractElements<Image>();

        /// <summary>
        /// Extract all shapes <see cref="Shape"/> on this Page.
        /// </summary>
        public List<Shape> Shapes => this.ExtractElements<Shape>();

        /// <summary>
        /// Extract all <see cref="MultiLevelTextList" /> on this <see cref="DocumentSection" />.
        /// </summary>
        public List<MultiLevelTextList> MultiLevelTextLists => this.ExtractElements<MultiLevelTextList>();

        #endregion

        #region Constructors

        public DocumentSection(params ContentElement[] children) : base(children)
        {
        }

        #endregion

        /// <summary>
        /// Add child element
        /// </summary>
        /// <param name="children">The children.</param>
        /// <exception cref="System.ArgumentException">Thrown when a child is not a Paragraph, Table, MultiLevelTextList, Run, Image, Shape or Text.</exception>
        public override void AddChild(params ContentElement[] children)
        {
            // Children are handled in order and added one by one. A later unsupported child throws
            // after earlier ones are already in, and a null child throws NullReferenceException.
            foreach (var child in children)
            {
                if (child is Paragraph || child is Table || child is MultiLevelTextList)
                {
                    base.AddChild(child);
                    continue;
                }

                if (child is Run run)
                {
                    base.AddChild(new Paragraph(run));
                    continue;
                }

                // An image, shape or text is first put in a Run and then in a new Paragraph.
                if (child is Image image)
                {
                    base.AddChild(new Paragraph(new Run(image)));
                    continue;
                }
                if (child is Shape shape)
                {
                    base.AddChild(new Paragraph(new Run(shape)));
                    continue;
                }
                if (child is Text text)
                {
                    base.AddChild(new Paragraph(new Run(text)));
                    continue;
                }

                throw new ArgumentException(
                    $"Only '{typeof(Paragraph)}', '{typeof(Run)}', '{typeof(Image)}', '{typeof(Shape)}', '{typeof(Table)}' are allow to be children of the {child.GetType()}.",
                    nameof(children));
            }
        }

        #region Add content

        /// <summary>
        /// Add text to the last Paragraph of this Section instance
        /// Create new Paragraph if the Section doesn't have any.
        /// </summary>
        public Text AddText(Text text)
        {
            // Paragraphs calls ExtractElements on every read, so the count check and Last() each
            // run it. Text joins the last paragraph found rather than starting a new one.
            if (Paragraphs.Count > 0)
            {
                Paragraphs.Last().AddText(text);
            }
            else
            {
                // add as the first paragraph
                AddChild(text);
            }

            // The same Text instance is returned in both branches, so callers can keep styling it.
            return text;
        }

        /// <summary>
        /// Add text to the last Paragraph of this Section instance
        /// Create new Paragraph if the Section doesn't have any.
        /// </summary>
        public Text AddText(string text) => AddText(new Text(text));

        /// <summary>
        /// Add a new empty paragraph to this Section instance.
        /// </summary>
        public Paragraph AddParagraph(Paragraph paragraph)
        {
            // Appends the given paragraph itself, not an empty one, and returns the same instance.
            AddChild(paragraph);
            return paragraph;
        }

        internal void AddForm(Form form)
        {
            throw new NotImplementedException("Adding a form is not implemented.");
        }

        /// <summary>
        /// Add a new empty table to this Section instance.
        /// </summary>
        public Table AddTable(Table table)
        {
            // Appended as a direct child, not wrapped, and the same instance is returned.
            AddChild(table);

            return table;
        }

        /// <summary>
        /// Add a new shape to this Section instance.
        /// </summary>
        public Shape AddShape(Shape shape)
        {
            // Goes to the last paragraph if one exists. Otherwise AddChild wraps the shape in a
            // Run and Paragraph, which becomes the first paragraph.
            if (Paragraphs.Count > 0)
            {
                Paragraphs.Last().AddShape(shape);
            }
            else
            {
                // add as the first paragraph
                AddChild(shape);
            }

            return shape;
        }

        /// <summary>
        /// Add a new multilevel text list to this Section instance.
        /// </summary>
        public MultiLevelTextList AddMultiLevelTextList(MultiLevelTextList multiLevelTextList)
        {
            // A list stays a direct child and is not wrapped in a paragraph.
            AddChild(multiLevelTextList);
            return multiLevelTextList;
        }

        /// <summary>
        /// Add an image to the last <see cref="ParentElement"/> in this instance.
        /// </summary>
        public Image AddImage(Image image)
        {
            // Calls AddChild on the last paragraph, unlike AddText and AddShape, which call the
            // paragraph's own AddText and AddShape.
            if (Paragraphs.Count > 0)
            {
                Paragraphs.Last().AddChild(image);
            }
            else
            {
                // With no paragraph yet, AddChild wraps the image in a Run and a new first
                // Paragraph.
                AddChild(image);
            }

            return image;
        }

        /// <summary>
        /// Add an image to the last <see cref="ParentElement"/> in this instance.
        /// </summary>
        public Image AddImage(System.IO.Stream imageStream) => AddImage(new Image(imageStream));

        /// <summary>
        /// Add an image to the last <see cref="ParentElement"/> in this instance.
        /// </summary>
        public Image AddImage(string imagePath) => AddImage(new Image(imagePath));

        /// <summary>
        /// Add an image to the last <see cref="ParentElement"/> in this instance.
        /// </summary>
        public Image AddImage(AnyBitmap anyBitmap) => AddImage(new Image(anyBitmap));

        #endregion

        /// <summary>
        /// Make a copy of this section
        /// </summary>
        /// <returns></returns>
        public override ContentElement Clone() => CloneElement(this);
    }
}
