using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ZalvoRo.Models.Abstract;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// A span of content elements given by start index and length, with typed views over the
    /// elements it holds.
    /// </summary>
    internal class RangeOfParagraphs
    {

        private bool inclusive;
        private int startIndex;
        private int length;
        private ContentElement[] elements;

        public bool Inclusive
        {
            set => inclusive = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => inclusive;
        }

        public int StartIndex
        {
            // StartIndex, Length and Elements have private setters, so only this class can change
            // them.
            private set => startIndex = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => startIndex;
        }

        public int Length
        {
            private set => length = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => length;
        }

        /// <summary>
        /// Each view filters Elements by runtime type, so an element shows up only in the view its
        /// type matches. Reading a view while Elements is null throws ArgumentNullException.
        /// </summary>
        public IEnumerable<ZalvoRo.Models.Paragraph> ParagraphsInRange =>
            Elements.OfType<ZalvoRo.Models.Paragraph>();

        public IEnumerable<ZalvoRo.Models.DocumentSection> SectionsInRange =>
            Elements.OfType<ZalvoRo.Models.DocumentSection>();

        public IEnumerable<ZalvoRo.Models.Run> RunsInRange =>
            Elements.OfType<ZalvoRo.Models.Run>();

        public IEnumerable<ZalvoRo.Models.Image> ImagesInRange =>
            Elements.OfType<ZalvoRo.Models.Image>();

        public IEnumerable<ZalvoRo.Models.Chart> ChartsInRange =>
            Elements.OfType<ZalvoRo.Models.Chart>();

        public ContentElement[] Elements
        {
            private set => elements = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => elements;
        }

        /// <summary>
        /// The range is validated before Inclusive, StartIndex or Length is assigned. Inclusive
        /// defaults to false.
        /// </summary>
        internal RangeOfParagraphs(int startIndex, int length, bool inclusive = false)
        {
            if (!IsValidRange(startIndex, length))
            {
                throw new ArgumentException("Invalid range.");
            }
            Inclusive = inclusive;
            StartIndex = startIndex;
            Length = length;

            throw new NotImplementedException();
        }

        private bool IsValidRange(int startIndex, int length)
        {
            throw new NotImplementedException($"Range can't have index '{startIndex}' and length '{length}'");
        }

        internal RangeOfParagraphs WithStartIndex(int startIndex)
        {
            // The new start is checked against the current Length.
            if (!IsValidRange(startIndex, Length))
            {
                throw new ArgumentException($"Non-existing start index: {startIndex}.");
            }

            throw new NotImplementedException($"StartIndex: {startIndex}.");
        }

        internal RangeOfParagraphs WithLength(int length)
        {
            // The new length is checked against the current StartIndex.
            if (!IsValidRange(StartIndex, length))
            {
                throw new ArgumentException($"Non-existing length: {length}.");
            }

            throw new NotImplementedException($"Length: {length}.");
        }

        internal bool ContainsRange(RangeOfParagraphs range)
        {
            throw new NotImplementedException($"Does '{StartIndex}-{Length}' range '{range.StartIndex}-{range.Length}' exist");
        }

        internal ContentElement[] GetElements()
        {
            throw new NotImplementedException();
        }
    }
}
