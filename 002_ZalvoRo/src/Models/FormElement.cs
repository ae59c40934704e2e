namespace ZalvoRo.Models
{
    using System.Collections.Generic;
    using ZalvoRo.Models.Abstract;

    /// <summary>
    /// Elements starts as an empty list, but the setter accepts any list, including null.
    /// </summary>
    public class Form
    {
        private List<FormElement> elements;

        public List<FormElement> Elements
        {
            set => elements = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => elements;
        }

        public Form()
        {
            Elements = new List<FormElement>();
        }
    }

    public class TextInput : FormElement
    {
        public TextInput() { }
    }

    public class RadioButton : FormElement
    {
        public RadioButton() { }

        /// <summary>
        /// Maps a fixed set of inputs to fixed outputs. Any other input, including zero and
        /// negatives, yields -1.
        /// </summary>
        internal static int MapValue(int value)
        {
            return value switch
            {
                93 => -14,
                94 => -64,
                95 => -58,
                101 => -16,
                108 => -51,
                109 => -55,
                _ => -1
            };
        }
    }
}
