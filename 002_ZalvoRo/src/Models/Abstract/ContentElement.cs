using ZalvoRo.Models.Enums;
using ZalvoRo.Models.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvoRo.Models.Abstract;

/// <summary>
/// Base of document nodes. Each keeps a Status and an optional ParentElement owner, which is set
/// through UpdateParent.
/// </summary>
public abstract class ContentElement : ILoggable
{
    #region Property

    internal ILogger ILogger { get; }

    private ParentElement? _parent { get; set; }

    /// <summary>
    /// owner of current element
    /// </summary>
    public ParentElement? Parent {
        get => _parent;
        private set => _parent = value;
    }

    public ElementStatus Status = ElementStatus.New;

    #endregion

    /// <summary>
    /// Replace current element with new element
    /// </summary>
    /// <param name="newChild">New element that will replace current element</param>
    public void Replace(ContentElement newChild)
    {
        // Inserts at this element's index before removing it, and needs a non-null Parent.
        // Afterwards this element may stay in Children, flagged Deleted.
        int index = Parent.Children.IndexOf(this);
        Parent.InsertChildToIndex(index, newChild);
        Remove();
    }

    /// <summary>
    /// Remove current element from owner
    /// </summary>
    public virtual void Remove()
    {
        // A NoChange or Updated element, with or without a parent, is only flagged Deleted and
        // stays in the list. A New element, or one whose parent is Deleted, is taken out of the
        // list.
        if ((Status == ElementStatus.NoChange || Status == ElementStatus.Updated) &&
            Parent?.Status != ElementStatus.Deleted)
            Status = ElementStatus.Deleted;
        else
            Parent?.Children.Remove(this);
    }

    /// <summary>
    /// Set the no changed status to updated
    /// </summary>
    internal void SetNoChangeStatusAsUpdated()
    {
        // Only NoChange moves to Updated, so New and Deleted elements keep their status.
        if (Status == ElementStatus.NoChange)
            Status = ElementStatus.Updated;
    }

    /// <summary>
    /// Set owner of current element
    /// </summary>
    /// <param name="parent"></param>
    internal void UpdateParent(ParentElement parent)
    {
        Parent = parent;
    }

    /// <summary>
    /// Get index of current element depend on current element type in owner's children
    /// </summary>
    /// <typeparam name="T"> Type of ContentElement </typeparam>
    /// <returns>index of current element in owner's children</returns>
    protected int GetIndex<T>() where T : ContentElement
    {
        if (Parent is null)
            return 0;

        // Counts only siblings of type T, including Deleted-flagged ones still in Children. Gives
        // -1 if this element is absent.
        return Parent.Children.OfType<T>().ToList().IndexOf((T)this);
    }
    
    public virtual ContentElement Clone()
    {
        return CloneObject(this);
    }

    /// <summary>
    /// Shallow copy of the public read-write properties of the element's own type, so reference
    /// values are shared. Status is a field, so the clone stays New. That type needs a public
    /// parameterless constructor.
    /// </summary>
    protected static T CloneObject<T>(T original) where T : ContentElement
    {
        if (original == null)
        {
            throw new ArgumentNullException(nameof(original), "Object for clonning is null.");
        }

        // Создаем новый экземпляр того же типа
        T clone = (T)Activator.CreateInstance(original.GetType());

        Type type = original.GetType();
        
        // Проходим по всем свойствам типа T
        foreach (var property in type.GetProperties())
        {
            // Проверяем, можно ли скопировать свойство
            // An indexer, such as a table's cells, holds no value of its own and is skipped.
            if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                // Получаем значение свойства из оригинального объекта
                var value = property.GetValue(original);
                // Устанавливаем то же значение в клоне
                property.SetValue(clone, value);
            }
        }
        
        return clone;
    }
}
