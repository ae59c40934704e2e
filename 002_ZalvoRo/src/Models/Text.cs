using System;
using System.Collections.Generic;
using ZalvoRo.Models.Abstract;

namespace ZalvoRo.Models
{
    /// <summary>
    /// For text in document
    /// </summary>
    public class Text : TextContentElement
    {
        public Text()
        {
        }

        public Text(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Split current text to list of new text instances
        /// </summary>
        /// <param name="delimiter">delimiter for spliting current text</param>
        public List<Text> Split(string delimiter)
        {
            List<Text> result = new List<Text>();

            // A null or empty delimiter or text returns this same instance, not a copy. Null text
            // gives an empty list.
            if (string.IsNullOrEmpty(delimiter) ||
                delimiter == "" ||
                string.IsNullOrEmpty(Text) ||
                Text == "")
            {
                if (Text is null)
                    return result;

                result.Add(this);
                return result;
            }

            foreach (string text in Text.Split(new[] { delimiter }, StringSplitOptions.None))
            {
                // Empty pieces are dropped, so "a,,b" split on "," gives "a" and "b".
                if (!string.IsNullOrEmpty(text))
                    result.Add(new Text(text));
            }

            return result;
        }

        /// <summary>
        /// Append text to current text.
        /// </summary>
        /// <returns>The current text</returns>
        public Text? Append(Text text)
        {
            // A null argument appends nothing but still marks the text updated.
            Text = this.Text + text?.ToString();
            SetNoChangeStatusAsUpdated();
            return this;
        }
    }
}
