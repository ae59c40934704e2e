/*
 * A list entry built on ParentElement that holds either a paragraph or a nested MultiLevelTextList
 * as children. Update and AddSubMultiLevelTextList first remove every existing child of the given
 * type and then add the new one, so each replaces rather than appends. RemoveSubMultiLevelTextList
 * does only the removal step and leaves paragraphs in place.
 */
using ZalvoRo.Models.Abstract;
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    public class ListItem : ParentElement
    {
        public ListItem(Paragraph paragraph) : base(new ContentElement[] { paragraph })
        { }

        public ListItem(MultiLevelTextList subMultiLevelTextList) : base(new ContentElement[] { subMultiLevelTextList })
        { }

        public override ContentElement Clone()
        {
            return CloneElement(this);
        }

        public int Index
        {
            get
            {
                return GetIndex<ListItem>();
            }
            set
            {
            }
        }

        /// <summary>
        /// Updates the content of the list item.
        /// </summary>
        public void Update(Paragraph paragraph)
        {
            // Skips removal when ExtractElements returns null. Otherwise the matches are copied to
            // an array first, so RemoveChildren works on a fixed snapshot.
            var content = ExtractElements<Paragraph>();
            if (content != null)
            {
                var contentArr = content.ToArray();
                RemoveChildren(contentArr);
            }
            AddChild(paragraph);
        }

        public void AddSubMultiLevelTextList(MultiLevelTextList subMultiLevelTextList)
        {
            var content = this.ExtractElements<MultiLevelTextList>();
            if (content != null)
            {
                var contentArr = content.ToArray();
                RemoveChildren(contentArr);
            }
            AddChild(subMultiLevelTextList);
        }

        /// <summary>
        /// Removes every nested list child and adds nothing, so any paragraph children stay.
        /// </summary>
        public void RemoveSubMultiLevelTextList()
        {
            var content = this.ExtractElements<MultiLevelTextList>();
            if (content != null)
            {
                var contentArr = content.ToArray();
                RemoveChildren(contentArr);
            }
        }
    }
}
