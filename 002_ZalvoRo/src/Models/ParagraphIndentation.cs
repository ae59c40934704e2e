using ZalvoRo.Extensions;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Stores each indentation value once, as whole twips (twentieths of a point). Each property
    /// and its Get/Set method pair share one field. The properties always work in inches, while the
    /// methods default to twips and accept any Units value. Null means the value is not set, which
    /// is kept distinct from an explicit zero.
    /// </summary>
    public class ParagraphIndentation
    {
        /// <summary>
        /// Returns or sets the start point of the indentation in inches.
        /// </summary>
        public double? Start
        {
            // Converts the stored twips to inches on every read, so a stored 720 reads back as
            // 0.5. A null field stays null rather than becoming zero.
            get => _start.HasValue ? _start.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            // The result is held as a long, so anything finer than one twip cannot round-trip.
            // Setting 0.5 inches stores 720, at 1440 twips per inch.
            set => _start = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// Start, SetStart and GetStart all use this field. A value written through one is seen by
        /// the others in their own unit.
        /// </summary>
        private long? _start { get; set; }

        /// <summary>
        /// Returns or sets the length of the starting indent measured in characters.
        /// </summary>
        public double? StartCharacters
        {
            // Converts with inches exactly as Start does. A value stored by
            // SetStartCharacters(1440) with the default unit therefore reads back here as 1.
            get => _startChar.HasValue ? _startChar.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _startChar = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// Kept separate from _start, so setting one never changes or clears the other.
        /// </summary>
        private long? _startChar { get; set; }

        /// <summary>
        /// Returns or sets the end point of the indentation in inches.
        /// </summary>
        public double? End
        {
            // A null _end reads as null, not as a zero indent.
            get => _end.HasValue ? _end.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _end = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// End, SetEnd and GetEnd all use this field.
        /// </summary>
        private long? _end { get; set; }

        /// <summary>
        /// Returns or sets the length of the ending indent measured in characters.
        /// </summary>
        public double? EndCharacters
        {
            get => _endChar.HasValue ? _endChar.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _endChar = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        private long? _endChar { get; set; }

        /// <summary>
        /// Returns or sets the right indentation in inches.
        /// </summary>
        public double? Right
        {
            // Uses its own field, so Right and End can hold different values at the same time.
            get => _right.HasValue ? _right.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _right = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// Right, SetRight and GetRight all use this field.
        /// </summary>
        private long? _right { get; set; }

        /// <summary>
        /// Returns or sets the right indentation in characters.
        /// </summary>
        public double? RightChars
        {
            get => _rightChar.HasValue ? _rightChar.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _rightChar = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        private long? _rightChar { get; set; }

        /// <summary>
        /// Returns or sets the left paragraph indentation in inches.
        /// </summary>
        public double? Left
        {
            // Uses its own field, so Left and Start can hold different values at the same time.
            get => _left.HasValue ? _left.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _left = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// Left, SetLeft and GetLeft all use this field.
        /// </summary>
        private long? _left { get; set; }

        /// <summary>
        /// Returns or sets the left paragraph indentation in characters.
        /// </summary>
        public double? LeftChars
        {
            get => _leftChar.HasValue ? _leftChar.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _leftChar = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        private long? _leftChar { get; set; }

        /// <summary>
        /// Returns or sets the hanging indentation value in inches.
        /// </summary>
        public double? Hanging
        {
            // Hanging and FirstLine use separate fields, and both may be set at once.
            get => _hanging.HasValue ? _hanging.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _hanging = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// Hanging, SetHanging and GetHanging all use this field.
        /// </summary>
        private long? _hanging { get; set; }

        /// <summary>
        /// Returns or sets the number of characters to hang the first line of the paragraph.
        /// </summary>
        public double? HangingChars
        {
            get => _hangingChar.HasValue ? _hangingChar.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _hangingChar = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        private long? _hangingChar { get; set; }

        /// <summary>
        /// Returns or sets the first line indent amount in inches.
        /// </summary>
        public double? FirstLine
        {
            get => _firstLine.HasValue ? _firstLine.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _firstLine = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        /// <summary>
        /// FirstLine, SetFirstLine and GetFirstLine all use this field.
        /// </summary>
        private long? _firstLine { get; set; }

        /// <summary>
        /// Returns or sets the size of the first line indent measured in characters.
        /// </summary>
        public double? FirstLineChars
        {
            get => _firstLineChar.HasValue ? _firstLineChar.Value.ConvertFromLongToAnyUnit(Units.inch) : (double?)null;
            set => _firstLineChar = value.HasValue ? value.Value.ConvertToLong(Units.inch) : (long?)null;
        }
        private long? _firstLineChar { get; set; }

        /// <summary>
        /// Sets the start point of the indentation in twentieths of a point.
        /// </summary>
        /// <param name="start">The start point, representing the left margin.</param>
        public void SetStart(double? start, Units measurementUnit = Units.Twips)
        {
            // The unit defaults to Twips, unlike the Start property, which always takes inches.
            // SetStart(720) and Start = 0.5 store the same value.
            _start = start.HasValue ? start.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the number of characters to indent the first paragraph line from the left margin.
        /// </summary>
        /// <param name="startCharacters">The start point, representing the left margin.</param>
        public void SetStartCharacters(double? startCharacters, Units measurementUnit = Units.Twips)
        {
            // A null argument clears the stored value instead of writing zero.
            _startChar = startCharacters.HasValue ? startCharacters.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the length of the ending indent measured in twentieths of points.
        /// </summary>
        /// <param name="end">The length of the ending indent in twentieths of a point.</param>
        public void SetEnd(double? end, Units measurementUnit = Units.Twips)
        {
            // Without a unit argument the value is taken as twips: SetEnd(1440) equals End = 1.
            _end = end.HasValue ? end.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the length of the ending indent measured in characters.
        /// </summary>
        /// <param name="endCharacters">The end point, representing the right margin.</param>
        public void SetEndCharacters(double? endCharacters, Units measurementUnit = Units.Twips)
        {
            _endChar = endCharacters.HasValue ? endCharacters.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the right indentation in twentieths of a point.
        /// </summary>
        /// <param name="right">The right indentation.</param>
        public void SetRight(double? right, Units measurementUnit = Units.Twips)
        {
            // Passing Units.inch makes this equivalent to setting Right.
            _right = right.HasValue ? right.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the right indentation in characters (hundredths).
        /// </summary>
        /// <param name="rightChars">The right indentation in characters (hundredths).</param>
        public void SetRightChars(double? rightChars, Units measurementUnit = Units.Twips)
        {
            _rightChar = rightChars.HasValue ? rightChars.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the left paragraph indentation in twentieths of a point.
        /// </summary>
        /// <param name="left">The left indentation.</param>
        public void SetLeft(double? left, Units measurementUnit = Units.Twips)
        {
            // Passing Units.inch makes this equivalent to setting Left. SetLeft(1, Units.inch)
            // stores 1440.
            _left = left.HasValue ? left.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the length of the left indent in characters (hundredths).
        /// </summary>
        /// <param name="leftChars">The left indentation in characters (hundredths).</param>
        public void SetLeftChars(double? leftChars, Units measurementUnit = Units.Twips)
        {
            _leftChar = leftChars.HasValue ? leftChars.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the hanging indentation value in twentieths of a point.
        /// </summary>
        /// <param name="hanging">Hanging indent.</param>
        public void SetHanging(double? hanging, Units measurementUnit = Units.Twips)
        {
            // A null argument clears the stored value instead of writing zero.
            _hanging = hanging.HasValue ? hanging.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the number of characters to hang the first line of the paragraph.
        /// </summary>
        /// <param name="hangingChars">The number of characters to hang the first line.</param>
        public void SetHangingChars(double? hangingChars, Units measurementUnit = Units.Twips)
        {
            _hangingChar = hangingChars.HasValue ? hangingChars.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the first line indent amount in twentieths of a point.
        /// </summary>
        /// <param name="firstLine">First-line indent size.</param>
        public void SetFirstLine(double? firstLine, Units measurementUnit = Units.Twips)
        {
            // Without a unit argument the value is taken as twips: SetFirstLine(360) equals
            // FirstLine = 0.25.
            _firstLine = firstLine.HasValue ? firstLine.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Sets the size of the first line indent measured in characters (hundredths).
        /// </summary>
        /// <param name="firstLineChars">First-line indent size in characters (hundredths).</param>
        public void SetFirstLineChars(double? firstLineChars, Units measurementUnit = Units.Twips)
        {
            _firstLineChar = firstLineChars.HasValue ? firstLineChars.Value.ConvertToLong(measurementUnit) : (long?)null;
        }

        /// <summary>
        /// Gets the start point of the indentation in twentieths of a point.
        /// </summary>
        /// <returns>The start point, representing the left margin.</returns>
        public double? GetStart(Units measurementUnit = Units.Twips)
        {
            // With the default unit this returns the raw stored twips, so after Start = 1 it
            // returns 1440. It returns null if nothing was set.
            return _start.HasValue ? _start.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the number of characters to indent the first paragraph line from the left margin.
        /// </summary>
        /// <returns>The start point, representing the left margin.</returns>
        public double? GetStartCharacters(Units measurementUnit = Units.Twips)
        {
            return _startChar.HasValue ? _startChar.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the length of the ending indent measured in twentieths of points.
        /// </summary>
        /// <returns>The length of the ending indent in twentieths of a point.</returns>
        public double? GetEnd(Units measurementUnit = Units.Twips)
        {
            // With the default unit this returns twips. Pass Units.inch to get the same number as
            // the End property.
            return _end.HasValue ? _end.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the length of the ending indent measured in characters.
        /// </summary>
        /// <returns>The end point, representing the right margin.</returns>
        public double? GetEndCharacters(Units measurementUnit = Units.Twips)
        {
            return _endChar.HasValue ? _endChar.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the right indentation in twentieths of a point.
        /// </summary>
        /// <returns>The right indentation.</returns>
        public double? GetRight(Units measurementUnit = Units.Twips)
        {
            // With the default unit this returns twips. Pass Units.inch to get the same number as
            // the Right property.
            return _right.HasValue ? _right.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the right indentation in characters (hundredths).
        /// </summary>
        /// <returns>The right indentation in characters (hundredths).</returns>
        public double? GetRightChars(Units measurementUnit = Units.Twips)
        {
            return _rightChar.HasValue ? _rightChar.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the left paragraph indentation in twentieths of a point.
        /// </summary>
        /// <returns>The left indentation.</returns>
        public double? GetLeft(Units measurementUnit = Units.Twips)
        {
            // With the default unit this returns twips, so after SetLeft(0.5, Units.inch) it
            // returns 720.
            return _left.HasValue ? _left.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the length of the left indent in characters (hundredths).
        /// </summary>
        /// <returns>The left indentation in characters (hundredths).</returns>
        public double? GetLeftChars(Units measurementUnit = Units.Twips)
        {
            return _leftChar.HasValue ? _leftChar.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the hanging indentation value in twentieths of a point.
        /// </summary>
        /// <returns>Hanging indent.</returns>
        public double? GetHanging(Units measurementUnit = Units.Twips)
        {
            // Returns null when no hanging value was stored, not zero.
            return _hanging.HasValue ? _hanging.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the number of characters to hang the first line of the paragraph.
        /// </summary>
        /// <returns>The number of characters to hang the first line.</returns>
        public double? GetHangingChars(Units measurementUnit = Units.Twips)
        {
            return _hangingChar.HasValue ? _hangingChar.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the first line indent amount in twentieths of a point.
        /// </summary>
        /// <returns>First-line indent size.</returns>
        public double? GetFirstLine(Units measurementUnit = Units.Twips)
        {
            // With the default unit this returns twips. Pass Units.inch to get the same number as
            // the FirstLine property.
            return _firstLine.HasValue ? _firstLine.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }

        /// <summary>
        /// Gets the size of the first line indent measured in characters (hundredths).
        /// </summary>
        /// <returns>First-line indent size in characters (hundredths).</returns>
        public double? GetFirstLineChars(Units measurementUnit = Units.Twips)
        {
            // Reads the same field as the FirstLineChars property, converted to the requested
            // unit.
            return _firstLineChar.HasValue ? _firstLineChar.Value.ConvertFromLongToAnyUnit(measurementUnit) : (double?)null;
        }
    }
}
