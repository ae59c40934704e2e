using System;
using System.Collections.Generic;
using System.IO;

using ObmerenSoftware.Drawing;
using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Abstract.Interfaces;
using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    /// <summary>
    ///     This represent a range of content classes with the same text style
    /// </summary>
    public partial class Run : ParentElement, IDrawContainer, ITextContainer
    {
        private TextStyle style;
        /// <summary>
        /// The setter ignores its value, and the position comes from GetIndex on every read.
        /// </summary>
        public int Index { get => this.GetIndex<Run>(); set { } }

        /// <summary>
        ///     The text style of this run
        /// </summary>
        public TextStyle Style
        {
            get => style;
            set
            {
                // SetNoChangeStatusAsUpdated runs only when the new style compares unequal to the current one, so
                // assigning the same style again does nothing.
                if (style != value)
                {
                    style = value;
                    SetNoChangeStatusAsUpdated();
                }
            }
        }

        public List<Image> Images => this.ExtractElements<Image>();

        public List<Shape> Shapes => this.ExtractElements<Shape>();

        public List<Text> Texts => this.ExtractElements<Text>();

        /// <summary>
        ///     Intantiate a new Run object containing
        ///     <see cref="ContentElement" />
        /// </summary>
        public Run()
        {
        }

        /// <summary>
        ///     Instantiate a new Run object that contains <see cref="ContentElement" />
        /// </summary>
        public Run(params ContentElement[] children) : base(children)
        {
        }

        public Image AddImage(Image image)
        {
            AddChild(image);
            
            // SetNoChangeStatusAsUpdated is called after the image is attached.
            SetNoChangeStatusAsUpdated();
            return image;
        }

        public Image AddImage(Stream imageStream)
        {
            return AddImage(new Image(imageStream));
        }

        public Image AddImage(string imagePath)
        {
            return AddImage(new Image(imagePath));
        }

        public Image AddImage(AnyBitmap anyBitmap)
        {
            return AddImage(new Image(anyBitmap));
        }

        public Shape AddShape(Shape shape)
        {
            AddChild(shape);
            return shape;
        }

        public override ContentElement Clone()
        {
            return CloneElement(this);
        }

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
        /// A run nested in another run reports the parent's Style and ignores its own style field,
        /// while a top-level run uses its own.
        /// </summary>
        internal TextStyle nfbqfv => Parent is Run parentRun ? parentRun.Style : style;
    }
}
