using ZalvoRo.Models.Abstract;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// One choice of a form field: a name plus a label and a content element, all null until set.
    /// </summary>
    internal class FormFieldOption
    {
        private string name;
        private ContentElement label;
        private ContentElement content;

        public string Name
        {
            set => name = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => name;
        }

        public ContentElement Label
        {
            set => label = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => label;
        }

        public ContentElement Content
        {
            set => content = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => content;
        }
    }
}
