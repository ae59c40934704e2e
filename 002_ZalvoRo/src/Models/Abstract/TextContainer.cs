using System;
using System.Collections.Generic;

namespace ZalvoRo.Models.Abstract
{
    /// <summary>
    /// Base class for composite contents like paragraphs lists and table cells
    /// </summary>
    public class TextContainer : ParentElement, Interfaces.ITextContainer
    {
        /// <summary>
        /// List of child contents
        /// </summary>
        public List<Text> Texts => this.ExtractElements<Text>();

        /// <summary>
        /// Adds new children contents to the end of element chain
        /// </summary>
        /// <param name="children">new content elements to be added</param>
        public override void AddChild(params ContentElement[] children)
        {
            // Runs, images and shapes are wrapped so that direct children are always Paragraph,
            // MultiLevelTextList or Table. Each wrapped item gets its own new Paragraph: adding
            // two Runs creates two paragraphs.
            foreach (ContentElement child in children)
            {
                if (child is Paragraph || child is MultiLevelTextList || child is Table)
                {
                    // Paragraphs, Lists and Tables can be inserted directly
                    base.AddChild(child);
                }
                else if (child is Run run)
                {
                    // Runs can't be inserted directly, so put to Paragraph
                    base.AddChild(new Paragraph(run));
                }
                else if (child is Image image)
                {
                    // Images can't be inserted directly, so put to Paragraph and Run
                    base.AddChild(new Paragraph(new Run(image)));
                }
                else if (child is Shape shape)
                {
                    // Shapes can't be inserted directly, so put to Paragraph and Run
                    base.AddChild(new Paragraph(new Run(shape)));
                }
                else
                {
                    // Throws on the first unsupported child. Children earlier in the same call
                    // have already been added.
                    throw new ArgumentException($"{typeof(Paragraph)}, {typeof(MultiLevelTextList)}, {typeof(Run)}, " +
                                                $"{typeof(Image)}, {typeof(Shape)} & {typeof(Table)} objects can be inserted to {nameof(TextContainer)}, " +
                                                $"but {child.GetType()} object was provided.", nameof(children));
                }
            }
        }

        /// <summary>
        /// 返回所给文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public Text AddText(Text text) => text;

        /// <summary>
        /// 由字符串创建文本
        /// </summary>
        /// <param name="text">文本内容</param>
        /// <returns>文本内容（用于链式操作）</returns>
        public Text AddText(string text) => AddText(new Text(text));
    }
}
