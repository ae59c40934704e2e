using System;
using System.Collections.Generic;
using System.IO;

using ObmerenSoftware.Drawing;

using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Abstract.Interfaces;
using ZalvoRo.Models.Enums;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    /// <summary>
    ///     Represent a paragraph element that can contain shapes,texts or images.
    /// </summary>
    public class Paragraph : ParentElement, ITextContainer, IDrawContainer
    {
        /// <summary>
        /// The setter ignores its value, and the position comes from GetIndex on every read.
        /// </summary>
        public int Index { get => this.GetIndex<Paragraph>(); set { } }

        /// <summary>
        /// ExtractElements runs on every read of these properties, so read once before looping.
        /// </summary>
        public List<Image> Images => this.ExtractElements<Image>();

        public List<Shape> Shapes => this.ExtractElements<Shape>();

        public List<Text> Texts => this.ExtractElements<Text>();

        /// <summary>
        ///     Represent the text style that this paragraph will use
        ///     <seealso cref="ParagraphStyle.Default" />
        /// </summary>
        public ParagraphStyle Style { get; set; }

        public TextAlignment Alignment { get; set; }

        /// <summary>
        ///     Instantiate a new Paragraph object
        /// </summary>
        /// <example>
        /// Example of how to use the Paragraph class in the program:
        /// <code>
        /// var paragraph = new ZalvoRo.Models.Paragraph();
        /// ZalvoRo.Range range = myDocument.Body.InsertAtStart(paragraph);
        /// </code>
        /// </example>
        public Paragraph()
        {
        }

        /// <summary>
        ///     Instantiate a new Paragraph object that contains <see cref="ContentElement" />
        /// </summary>
        public Paragraph(params ContentElement[] children) : base(children)
        {
        }

        /// <summary>
        /// Run is added directly, while Image, Shape and Text are each wrapped in a new Run, so
        /// consecutive texts never share a run. The loop stops at the first unsupported child, and
        /// the children before it stay added. A null child reaches the default case, where
        /// child.GetType() throws NullReferenceException.
        /// </summary>
        public override void AddChild(params ContentElement[] children)
        {
            foreach (var child in children)
            {
                if (child is Run)
                {
                    base.AddChild(child);
                }
                else
                {
                    switch (child)
                    {
                        case Image _:
                        case Shape _:
                            base.AddChild(new Run(child));
                            continue;
                        case Text text:
                            base.AddChild(new Run(text));
                            continue;
                        default:
                            throw new ArgumentException(
                                $"Cannot add element of type {child.GetType()}, the only main children of paragraph are of type Run, Image and Shape, if you are trying to add Run as child of this paragraph then please use the AddRun",
                                nameof(children));
                    }
                }
            }
        }

        /// <summary>
        /// The returned Text sits inside a new Run, not directly under the paragraph.
        /// </summary>
        public Text AddText(Text text)
        {
            AddChild(text);
            return text;
        }

        public Text AddText(string text)
        {
            return AddText(new Text(text));
        }

        /// <summary>
        /// Images are added in a new Run, as Text and Shape are.
        /// </summary>
        public Image AddImage(Image image)
        {
            AddChild(image);
            return image;
        }

        public Image AddImage(Stream imageStream)
        {
            var image = new Image(imageStream);
            AddChild(image);
            return image;
        }

        public Image AddImage(string imagePath)
        {
            var image = new Image(imagePath);
            AddChild(image);
            return image;
        }

        public Image AddImage(AnyBitmap anyBitmap)
        {
            var image = new Image(anyBitmap);
            AddChild(image);
            return image;
        }

        public Shape AddShape(Shape shape)
        {
            AddChild(shape);
            return shape;
        }

        /// <summary>
        ///     Set the style for this paragraph
        /// </summary>
        /// <param name="style">instance of <see cref="ParagraphStyle" /></param>
        /// <returns>itself</returns>
        public Paragraph SetStyle(ParagraphStyle style)
        {
            // Only a loaded (NoChange) paragraph moves to Updated, and any other status is kept.
            // Assigning Style or Alignment directly skips this step.
            if (Status == ElementStatus.NoChange) Status = ElementStatus.Updated;
            Style = style;
            return this;
        }

        public Paragraph SetAlignment(TextAlignment alignment)
        {
            if (Status == ElementStatus.NoChange) Status = ElementStatus.Updated;
            Alignment = alignment;
            return this;
        }

        public override ContentElement Clone()
        {
            return CloneElement(this);
        }
    }
}
