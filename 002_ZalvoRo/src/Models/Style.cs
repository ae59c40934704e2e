using ZalvoRo;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;
using System;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Represents a style
    /// </summary>
    public class Style : DocumentStyle
    {
		
        /// <summary>
        /// Each public property below is backed by one of these private auto-properties so that its
        /// setter can also call SetNoChangeStatusAsUpdated.
        /// </summary>
        private string StyleNameValue {get;set;}
        
		/// <summary>
        /// Represents the name of the Style
        /// </summary>
        public string StyleName { 
            get {
                return StyleNameValue;
            }
            set {
                StyleNameValue = value;
                // Called on every assignment, even when the new value equals the old one or is
                // null.
                SetNoChangeStatusAsUpdated();
                // A StyleId assigned before StyleName is kept as is, and once an id exists,
                // renaming the style never changes it.
                if (StyleId == null)
                {
                    if (value != null)
                    {
                        // Spaces are removed and a new GUID appended, so "Heading 1" gives
                        // "Heading1", the separator, then a GUID. Two styles with the same name
                        // still get different ids.
                        StyleId = value.Replace(" ", "") + Constants.STYLE_NAME_ID_SEPARATOR + Guid.NewGuid().ToString();
                    }
                    else
                    {
                        // A null name still gets a unique id, made from the unnamed-style prefix
                        // and a fresh GUID.
                        StyleId = Constants.UNNAMED_STYLE + Guid.NewGuid().ToString();
                    }
                }
            } 
        }

        private string BasedOnValue {get;set;}

        /// <summary>
        /// Represents the styleId is inherited formatting. It is determined by its basedOn property.
        /// </summary>
        public string BasedOn { 
            get{
                return BasedOnValue;
            }
            set { 
                BasedOnValue=value;
                SetNoChangeStatusAsUpdated();
            }
        }
        
		private string NextParagraphStyleValue {get;set;}
        
		/// <summary>
        /// Represents the style to use in a new paragraph.
        /// </summary>
        public string NextParagraphStyle {
            get{
                return NextParagraphStyleValue;
            }
            set {
                NextParagraphStyleValue=value;
                SetNoChangeStatusAsUpdated();
            }
        }
        
		private bool? IsPrimaryStyleValue {get;set;}
        
		/// <summary>
        /// Defines for creation and consumption scenarios in which this style shall be surfaced prominently in the context of the parent document, as well as in additional scenarios (such as pickers or automatic markup/conversion) that prominent formatting of this style type is intended. This property value has no bearing on whether or not such styles (or any other) may be used—it simply displays them in places and circumstances that users are more likely to have interest
        /// </summary>
        public bool? IsPrimaryStyle 
        {
            get
            {
                return IsPrimaryStyleValue;
            }
            set
            {
                IsPrimaryStyleValue = value;
                SetNoChangeStatusAsUpdated();
            }
        }

        private StyleValues? StyleTypeValue {get;set;}
        
		/// <summary>
        /// Represents the value of the Style
        /// </summary>
        public StyleValues? StyleType {
            get{
                return StyleTypeValue;
            }
            set {
                StyleTypeValue=value;
                SetNoChangeStatusAsUpdated();
            }
        }

        private ParagraphStyle ParagraphStyleValue {get;set; }
        
		/// <summary>
        /// Represents the properties of the style
        /// </summary>
        public ParagraphStyle ParagraphStyle 
        {
            get
            {
                return ParagraphStyleValue;
            }
            set
            {
                ParagraphStyleValue =value;
                SetNoChangeStatusAsUpdated();
            }
        }
        
        private TextStyle TextStyleValue {get;set;}
        
		/// <summary>
        /// Represents the text properties
        /// </summary>
        public TextStyle TextStyle 
        {
            get{
                return TextStyleValue;
            }
            set 
            {
                TextStyleValue=value;
                SetNoChangeStatusAsUpdated();
            }
        }
    }
}
