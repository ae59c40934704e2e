using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ZalvoRo.Models.Enums;

using ObmerenSoftware;

namespace ZalvoRo.Models.Abstract
{
    /// <summary>
    /// Base class for elements that can contain other elements
    /// </summary>
    public abstract class ParentElement : ContentElement
    {
        /// <summary>
        /// List of child elements
        /// </summary>
        public List<ContentElement> Children { get; set; }

        #region 构造函数

        /// <summary>
        /// Leaves Children null; AddChild and InsertChildToIndex create the list on first use.
        /// </summary>
        protected ParentElement()
        {

        }

        /// <summary>
        /// Adds new child elements to the end of element chain
        /// </summary>
        /// <param name="children">child elements to be added</param>
        public ParentElement(params ContentElement[] children) => AddChild(children);


        #endregion

        #region 方法

        /// <summary>
        /// Adds new child elements to the end of element chain
        /// </summary>
        /// <param name="children">child elements to be added</param>
        public virtual void AddChild(params ContentElement[] children)
        {
            // Children is null after the parameterless constructor or if it was set to null, so
            // the list is created here on first add.
            if (this.Children == null)
            {
                this.Children = new List<ContentElement>();
            }
            foreach (ContentElement child in children)
            {
                // Style flows one way. If the Run has no nfbqfv, it adopts the Text's own style.
                // Otherwise the Text is given nfbqfv.
                if (this is Run && child is Text)
                {
                    // 如果this是Run， 且child是Text时， 修改Text的文本样式。
                    Run run = (Run) this;
                    Text text = (Text) child;
                    // StyleElement is read before UpdateParent below, so it still reflects the
                    // Text's previous parent or its own style, not this Run's.
                    if (run.nfbqfv == null && text.StyleElement != null)
                    {
                        run.Style = text.StyleElement;
                    }
                    else if (run.nfbqfv != null)
                    {
                        text.Style = run.nfbqfv;
                    }
                }
                // 更新Parent
                child.UpdateParent(this);
                // 添加到Children集合中
                this.Children.Add(child);
            }

            // Status is updated once per call, after all children are in place.
            SetNoChangeStatusAsUpdated();// 标记状态
        }

        /// <summary>
        /// Inserts new child elements to the specified index of element chain
        /// </summary>
        /// <param name="index">index where to insert new children</param>
        /// <param name="children">child elements to be inserted</param>
        public void InsertChildToIndex(int index, params ContentElement[] children)
        {
            if (this.Children == null)
            {
                this.Children = new List<ContentElement>();
                // A new list is empty, so index 0 is the only valid position.
                index = 0;
            }
            foreach (ContentElement child in children)
            {
                child.UpdateParent(this);
                this.Children.Insert(index++, child);
            }
            SetNoChangeStatusAsUpdated();
        }

        /// <summary>
        /// Removes child elements and all its descendant
        /// </summary>
        public override void Remove()
        {
            // Children are cleared in both branches. The element itself is then either kept and
            // marked Deleted, or detached from its parent.
            RemoveAllChildren();
            // Elements in NoChange or Updated status, with or without a parent, stay in the tree
            // marked Deleted unless the parent is already Deleted. Others are detached outright.
            if (this.Status == ElementStatus.NoChange || this.Status == ElementStatus.Updated)
            {
                if (this.Parent?.Status != ElementStatus.Deleted)
                {
                    this.Status = ElementStatus.Deleted;
                    return;
                }
            }

            if (this.Parent != null)
            {
                // List.Remove drops only the first matching entry.
                this.Parent.Children.Remove(this);
            }
        }

        /// <summary>
        /// Removes child elements and all its descendant
        /// </summary>
        public void RemoveChildren(params ContentElement[] children)
        {
            foreach (ContentElement child in children)
            {
                // Each child's own Remove decides whether it is detached or only marked Deleted.
                child.Remove();
            }
            SetNoChangeStatusAsUpdated();
        }           

        /// <summary>
        /// Removes all child elements and all its descendant
        /// </summary>
        public void RemoveAllChildren()
        {
            // This is a no-op when Children is null.
            Children?.Clear();
        }

        /// <summary>
        /// 递归遍历，提取所有子元素（包括后代）
        /// </summary>
        public List<T> ExtractElements<T>() where T : ContentElement
        {
            List<T> items = new List<T>();
            if (this.Children == null) return items;
            foreach (ContentElement child in this.Children)
            {
                // A matching child is not searched further, so a T nested inside another T is not
                // returned.
                if (child is T)
                {
                    items.Add((T)child);
                }
                else if (child is ParentElement parent)
                {
                    items.AddRange(parent.ExtractElements<T>());
                }
            }
            return items;
        }

        /// <summary>
        /// 通过下标获取子元素
        /// </summary>
        public ContentElement GetChildByIndex<T>(int index) where T : ContentElement => this.Children.OfType<T>().ToList()[index];

        /// <summary>
        /// 克隆
        /// </summary>
        public override ContentElement Clone()
        {
            return CloneElement(this);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        protected static T CloneElement<T>(T original) where T : ParentElement
        {
            // 克隆属性
            T target = CloneObject<T>(original);
            // 克隆子级
            if (original.Children != null)
            {
                // A fresh list, so the clone never shares the original's list.
                target.Children = new List<ContentElement>();
                foreach (ContentElement child in original.Children)
                {
                    var childClone = child.Clone();// 克隆子级
                    // Only cloned children are set to New. This method does not change the root
                    // clone's Status.
                    childClone.Status = ElementStatus.New;// 修改状态为新建
                    childClone.UpdateParent(target);
                    target.Children.Add(childClone);
                }
            }
            return target;
        }

        /// <summary>
        /// 打印对象树
        /// </summary>
        public string LogObjectTree()
        {
            StringBuilder sb = new StringBuilder();
            LogObjectTree(this, 0, 0, sb);
            Console.WriteLine(sb.ToString());
            Logger.Log(sb.ToString(), ConsoleColor.DarkYellow);
            return sb.ToString();
        }

        /// <summary>
        /// 递归打印对象树
        /// </summary>
        private void LogObjectTree(ContentElement parentElement, int level, int index, StringBuilder sb)
        {
            if (parentElement != null)
            {              
                // The `<=` draws level + 1 segments, so the root gets one "———" and its children
                // get two.
                for (int i = 0; i <= level; i++)
                {
                    sb.Append("———");
                }
                sb.AppendFormat("[Index:{0}] {1} [Status:{2}]", index, parentElement.GetType().Name, parentElement.Status).AppendLine();// 输出结果

                if (parentElement is ParentElement element)
                {
                    if (element.Children != null)
                    {
                        level++;// 层级+1                       
                        // Indexes count siblings from 0 within each parent.
                        index = 0;// 下标重置

                        // 遍历所有子级
                        foreach (var child in element.Children)
                        {
                            LogObjectTree(child, level, index++, sb);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
