/*
 * A multi-level list element whose children, managed by ParentElement, are ListItems. Items reads
 * them back through ExtractElements. Formatting defaults to a bullet list using "•" in the Symbol
 * font with numbering starting at 1. Indentation is stored as integer fields: the properties read
 * and write inches, while the Get/Set methods default to twips and share the same fields. Only the
 * indentation setters mark the element updated.
 */
using DocumentFormat.OpenXml;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;
using ZalvoRo.Models.Extensions;
using ZalvoRo.Extensions;
using System;
using System.Collections.Generic;

namespace ZalvoRo.Models
{
    public class MultiLevelTextList : ParentElement
    {
        public override ContentElement Clone()
        {
            return CloneElement(this);
        }
        public int Index
        {
            get
            {
                return GetIndex<MultiLevelTextList>();
            }
            set
            {
            }
        }
        public List<ListItem> Items
        {
            get
            {
                // Has no backing field; each read asks ExtractElements for the current ListItem
                // children.
                return ExtractElements<ListItem>();
            }
        }
        /// <summary>
        /// Unlike the indentation setters, the setters for type, numbering start, symbol and
        /// justification do not call SetNoChangeStatusAsUpdated.
        /// </summary>
        public NumberFormatValues ListType
        {
            get => _listType;
            set => _listType = value;
        }
        private NumberFormatValues _listType = NumberFormatValues.Bullet;

        public int StartNumberingValue { get => _startNumberingValue; set => _startNumberingValue = value; }
        private int _startNumberingValue = 1;
        public String SymbolText { get => _symbolStyle; set => _symbolStyle = value; }
        private string _symbolStyle = "•";
        public string SymbolTextFontName { get => _symbolTextFontName; set => _symbolTextFontName = value; }
        private string _symbolTextFontName = "Symbol";
        public JustificationValues Justification { get => _justification; set => _justification = value; }
        /// <summary>
        /// Left at the enum's default value until a caller assigns one.
        /// </summary>
        private JustificationValues _justification;
        public double StartIndentation
        {
            // Shares _startIdentation with GetStartIndentation and SetStartIndentation, which use
            // twips unless another unit is passed.
            get => _startIdentation.ConvertFromLongToAnyUnit(Units.inch);
            set
            {
                _startIdentation = value.ConvertToLong(Units.inch);
                SetNoChangeStatusAsUpdated();
            }
        }
        private long _startIdentation;

        public double HangingIndentation
        {
            get => _hangingIdentation.ConvertFromLongToAnyUnit(Units.inch);
            set
            {
                _hangingIdentation = value.ConvertToLong(Units.inch);
                SetNoChangeStatusAsUpdated();
            }
        }
        private long _hangingIdentation;


        /// <summary>
        /// Protected and starts at 0; nothing in this class assigns it.
        /// </summary>
        protected int NumberingId { get => _numberingId; set => _numberingId = value; }
        private int _numberingId;

        public MultiLevelTextList()
        {

        }

        public void AddItem(ListItem item)
        {
            AddChild(item);
        }

        public void RemoveItem(ListItem item)
        {
            {
                // Passes the single item to RemoveChildren, the same method ListItem calls with an
                // array of elements.
                RemoveChildren(item);
            }
        }
        public void Clear(ListItem item)
        {
            // Drops every child whatever item is passed. Items is then extracted again after the
            // removal.
            RemoveAllChildren();
            Items.Remove(item);
        }

        /// <summary>
        /// Defaults to twips, whereas the StartIndentation property reads the same field in inches.
        /// </summary>
        public double GetStartIndentation(Units measurementUnit = Units.Twips)
        {
            return _startIdentation.ConvertFromLongToAnyUnit(measurementUnit);
        }

        public void SetStartIndentation(double startIndentation, Units measurementUnit = Units.Twips)
        {
            _startIdentation = startIndentation.ConvertToLong(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public double GetHangingIndentation(Units measurementUnit = Units.Twips)
        {
            return _hangingIdentation.ConvertFromLongToAnyUnit(measurementUnit);
        }

        public void SetHangingIndentation(double hangingIndentation, Units measurementUnit = Units.Twips)
        {
            _hangingIdentation = hangingIndentation.ConvertToLong(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }
    }

}
