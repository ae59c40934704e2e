using ZalvoRo.Models.Abstract;
using ZalvoRo.Models;
using ZalvoRo.Enums;
using System.Collections.Generic;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// One form field: kind, name, enabled flag, options and values. Options and Values are created
    /// once per instance and have no setter, so callers fill these lists in place.
    /// </summary>
    internal class FormField
    {
        private ygfxll kind;
        private string name;
        private readonly List<FormFieldOption> options = new List<FormFieldOption>();
        private bool isEnabled;
        private readonly List<string> values = new List<string>();

        public ygfxll Kind
        {
            set => kind = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => kind;
        }

        public string Name
        {
            set => name = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => name;
        }

        public List<FormFieldOption> Options =>
            options;

        public bool IsEnabled
        {
            set => isEnabled = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => isEnabled;
        }

        public List<string> Values =>
            values;

        /// <summary>
        /// Leaves Kind at its default value and Name null.
        /// </summary>
        public FormField()
        {
        }

        public FormField(ygfxll kind, string name)
        {
            Kind = kind;
            Name = name;
        }
    }
}
