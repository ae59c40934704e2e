using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZalvoRo.Models.Abstract
{
    /// <summary>
    /// Base class for elements with Text content (i.g. TextContainers, Texts, Runs)
    /// </summary>
    public abstract class TextContentElement : ContentElement, Interfaces.ITextContentElement
    {
        private string _text;

        /// <summary>
        /// Element inner Text
        /// </summary>
        public string Text
        {
            get => _text;
            set
            {
                // Only a real change marks the element updated. Assigning the same string keeps
                // the current status.
                if (_text != value)
                {
                    _text = value;
                    SetNoChangeStatusAsUpdated();
                }
            }
        }

        private TextStyle _style;

        /// <summary>
        /// Element styling
        /// </summary>
        public TextStyle Style
        {
            get
            {
                // Inside a Run, the Run's style wins, so this element's own _style is not read
                // until it leaves the Run.
                if (Parent is Run run)
                {
                    return run.Style;
                }
                // Created on first read, so this getter never returns null outside a Run.
                if (this._style == null)
                {
                    this._style = new TextStyle();
                }
                return this._style;
            }
            set
            {
                // The value is kept locally and also pushed to the parent Run. Every Text in that
                // Run then reads the new style.
                this._style = value;
                SetNoChangeStatusAsUpdated();

                if (Parent is Run run)
                {
                    run.Style = value;
                    run.SetNoChangeStatusAsUpdated();
                }
            }
        }

        protected TextContentElement()
        {

        }

        /// <summary>
        /// Replaces content of all match content elements with another string
        /// </summary>
        /// <param name="searchText">regex pattern string to search</param>
        /// <param name="replaceText">string to be replaced to</param>
        /// <param name="regexOption">regex options</param>
        /// <param name="wholeWordOnly">set it True if you want to search only for whole words</param>
        /// <param name="caseSensitive">set it True if your search is case sensitive</param>
        public Interfaces.ITextContentElement Replace(string searchText, string replaceText, RegexOptions? regexOption = null,
            bool wholeWordOnly = false, bool caseSensitive = false)
        {
            if (searchText == null)
            {
                throw new System.ArgumentNullException("You have to provide a search pattern.");
            }
            RegexOptions option = RegexOptions.None;
            if (regexOption != null)
            {
                option = (RegexOptions)regexOption;
            }
            if (!caseSensitive)
            {
                option |= RegexOptions.IgnoreCase;
            }
            // The search text is escaped and matched literally, so "a.b" matches "a.b" but not
            // "axb". The \b boundaries only match next to word characters, so with wholeWordOnly a
            // search text that starts or ends with punctuation may not match where expected.
            string pattern = wholeWordOnly == true ? @"\b" + Regex.Escape(searchText) + @"\b" : Regex.Escape(searchText);
            // Regex.Replace throws when Text is null. "$" sequences in replaceText are treated as
            // substitutions; for example, "$0" inserts the match.
            Text = Regex.Replace(Text, pattern, replaceText, option);
            return this;
        }

        /// <summary>
        /// Finds positions of content elements that match the search string
        /// </summary>
        /// <param name="searchText">regex pattern string to search</param>
        /// <param name="regexOption">regex options</param>
        /// <param name="wholeWordOnly">set it True if your search has to find only complete words</param>
        /// <param name="caseSensitive">set it True if your search is case sensitive</param>
        public List<int> Find(string searchText, RegexOptions? regexOption = null, bool wholeWordOnly = false, bool caseSensitive = false)
        {
            if (searchText == null)
            {
                throw new System.ArgumentNullException("You have to provide a search pattern.");
            }
            RegexOptions option = RegexOptions.None;
            if (regexOption != null)
            {
                option = (RegexOptions)regexOption;
            }
            if (!caseSensitive)
            {
                option |= RegexOptions.IgnoreCase;
            }
            string pattern = wholeWordOnly == true ? @"\b" + Regex.Escape(searchText) + @"\b" : Regex.Escape(searchText);
            // Returns character offsets into Text. Matches never overlap: "aa" in "aaa" gives [0].
            return Regex.Matches(Text, pattern, option).Cast<Match>().Select(item => item.Index).ToList();
        }

        /// <summary>
        /// Gets inner text
        /// </summary>
        public override string ToString() => Text;

        /// <summary>
        /// Unlike Style, this never creates a style. It is null outside a Run when no style was
        /// set, which is how AddChild tells whether a Text has its own style.
        /// </summary>
        internal TextStyle StyleElement => Parent is Run run ? run.Style : this._style;
    }
}
