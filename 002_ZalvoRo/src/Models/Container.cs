using System;
using System.Collections.Generic;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Abstract.Interfaces;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Keeps only paragraphs, tables, multi-level lists and sections as direct children. Loose runs,
    /// images, shapes and texts are wrapped in a new Paragraph as they are added.
    /// </summary>
    public class Container : ParentElement
    {
        public Container() { }

        public Container(params ContentElement[] children) : base(children) { }

        /// <summary>
        /// Both constructors leave these three null.
        /// </summary>
        private List<Style> builtInStyles;
        private ParagraphStyle paragraphsDefaultStyle;
        private TextStyle textsDefaultStyle;

        /// <summary>
        /// When constructing a new Document a list of default styles are loaded, 
        /// this list can be replaced or deleted.
        /// </summary>
        public List<Style> BuiltInStyles
        {
            set => builtInStyles = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => builtInStyles;
        }

        /// <summary>
        /// Sync paragraphs default style
        /// </summary>
        public ParagraphStyle ParagraphsDefaultStyle
        {
            set => paragraphsDefaultStyle = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => paragraphsDefaultStyle;
        }

        /// <summary>
        /// Sync texts default style
        /// </summary>
        public TextStyle TextsDefaultStyle
        {
            set => textsDefaultStyle = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => textsDefaultStyle;
        }

        /// <summary>
        /// Add child element
        /// </summary>
        /// <param name="children">The children.</param>
        /// <exception cref="System.ArgumentException">Thrown when a child is not a Paragraph, Table, MultiLevelTextList, Run, Image, Shape or Text.</exception>
        public override void AddChild(params ContentElement[] children)
        {
            // Children are handled in order, and each is added before the next is checked. An
            // unsupported child therefore throws after earlier children were already added.
            foreach (var child in children)
            {
                if (child is Paragraph || child is Table || child is MultiLevelTextList || child is DocumentSection)
                {
                    base.AddChild(child);
                    continue;
                }

                if (child is Run run)
                {
                    base.AddChild(new Paragraph(run));
                    continue;
                }

                // An image, shape or text first goes into a Run, because a Paragraph here is built
                // from a run.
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

                // A null child also reaches this point, and child.GetType() then throws
                // NullReferenceException rather than ArgumentException.
                throw new ArgumentException(
                    $"Only '{typeof(Paragraph)}', '{typeof(Run)}', '{typeof(Image)}', '{typeof(Shape)}', '{typeof(Table)}' are allow to be children of the {child.GetType()}.",
                    nameof(children));
            }
        }
    }
}
