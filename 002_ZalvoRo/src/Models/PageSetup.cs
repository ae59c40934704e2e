using System;
using ZalvoRo.Extensions;

using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    /// <summary>
    /// Holds every length in twips (1/1440 inch) and converts on the way in and out. The public
    /// double properties use inches, and the Get/Set methods take a unit.
    /// </summary>
    public class PageSetup
    {
        
        private PaperSize CurrentPaperSize { get; set; }
        private uint    PageWidthTwips { get; set; }
        private uint    PageHeightTwips { get; set; }
        private PageOrientation CurrentOrientation { get; set; }
        /// <summary>
        /// Top and bottom are signed while the other lengths are unsigned, matching the Open XML
        /// page margin element, where top and bottom are signed. No setter here rejects a negative
        /// top or bottom.
        /// </summary>
        private int   TopMarginTwips { get; set; }
        private int   BottomMarginTwips { get; set; }
        private uint          LeftMarginTwips { get; set; }
        private uint          RightMarginTwips { get; set; }
        internal PageNumberStyle trufth { get; set; }
        private uint          HeaderTwips { get; set; }
        private uint          FooterTwips { get; set; }
        private uint          GutterTwips { get; set; }
        internal bool         truftl { get; set; }
        internal string       truftm { get; set; }

        public PaperSize PaperSize
        {
            get => CurrentPaperSize;
            set
            {
                CurrentPaperSize = value;
                // Sizes are written portrait-first, and CurrentOrientation is not reapplied, so
                // set Orientation after PaperSize for a landscape page. Worked: 11907 / 1440 *
                // 25.4 ≈ 210 mm.
                switch (CurrentPaperSize)
                {
                    case PaperSize.A4:
                        PageWidthTwips = 11907;
                        PageHeightTwips = 16839;
                        break;
                    case PaperSize.A5:
                        PageWidthTwips = 8419;
                        PageHeightTwips = 11907;
                        break;
                    // Letter is 8.5 x 11 inches: 8.5 * 1440 = 12240 and 11 * 1440 = 15840. Legal
                    // differs only in height: 14 * 1440 = 20160.
                    case PaperSize.Letter:
                        PageWidthTwips = 12240;
                        PageHeightTwips = 15840;
                        break;
                    case PaperSize.Legal:
                        PageWidthTwips = 12240;
                        PageHeightTwips = 20160;
                        break;
                    // Custom needs explicit dimensions, so SetCustomPaperSize is the only way to
                    // end up with width and height set for Custom.
                    case PaperSize.Custom:
                        throw new ArgumentException(
                            "For custom size please use the method: SetCustomPaperSize(double width,double height,Units measurementUnit = Units.EMU)");
                    // An unlisted value keeps the previous width and height.
                    default:
                        break;
                }
            }
        }

        public PageOrientation Orientation
        {
            get => CurrentOrientation;
            set
            {
                CurrentOrientation = value;
                // Swaps only when the stored shape doesn't already match. A square page is never
                // swapped, and setting the same orientation twice changes nothing.
                switch (CurrentOrientation)
                {
                    case PageOrientation.Portrait:
                        if (PageWidthTwips > PageHeightTwips)
                        {
                            uint width = PageWidthTwips;
                            PageWidthTwips = PageHeightTwips;
                            PageHeightTwips = width;
                        }

                        break;
                    case PageOrientation.Landscape:
                        if (PageWidthTwips < PageHeightTwips)
                        {
                            uint width = PageWidthTwips;
                            PageWidthTwips = PageHeightTwips;
                            PageHeightTwips = width;
                        }

                        break;
                }
            }
        }

        public double TopMargin
        {
            get => ConvertFromTwips(TopMarginTwips, Units.inch);
            set => TopMarginTwips = ConvertToTwips(value, Units.inch);
        }

        public double BottomMargin
        {
            get => ConvertFromTwips(BottomMarginTwips, Units.inch);
            set => BottomMarginTwips = ConvertToTwips(value, Units.inch);
        }

        public double LeftMargin
        {
            get => ConvertFromTwips((int)LeftMarginTwips, Units.inch);
            set => LeftMarginTwips = (uint)ConvertToTwips(value, Units.inch);
        }

        public double RightMargin
        {
            get => ConvertFromTwips((int)RightMarginTwips, Units.inch);
            set => RightMarginTwips = (uint)ConvertToTwips(value, Units.inch);
        }

        public double Header
        {
            get => ConvertFromTwips((int)HeaderTwips, Units.inch);
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Header height can't be negative");
                HeaderTwips = (uint)ConvertToTwips(value, Units.inch);
            }
        }

        public double Footer
        {
            get => ConvertFromTwips((int)FooterTwips, Units.inch);
            set => FooterTwips = (uint)ConvertToTwips(value, Units.inch);
        }

        public double Gutter
        {
            get => ConvertFromTwips((int)GutterTwips, Units.inch);
            set => GutterTwips = (uint)ConvertToTwips(value, Units.inch);
        }

        ///<summary> creates a Page Setup element with the default setting (A4,1 inch,etc)</summary>
        public PageSetup()
        {
            // PaperSize is set before the margins, and Orientation is never assigned, so a new
            // page is 11907 x 16839 twips with Orientation at its default value.
            PaperSize = PaperSize.A4;
            TopMargin = 1;
            LeftMargin = 1;
            RightMargin = 1;
            BottomMargin = 1;
            RightMargin = 1;
            // 0.5 inch gives 720 twips, and each 1 inch margin gives 1440.
            Header = 0.5;
            Footer = 0.5;
            Gutter = 0;
        }

        /// <summary>gets page width in the desired unit type</summary>
        public double GetWidth(Units measurementUnit)
        {
            return ConvertFromTwips((int)PageWidthTwips, measurementUnit);
        }

        /// <summary> gets page height in the desired unit type</summary>
        public double GetHeight(Units measurementUnit)
        {
            return ConvertFromTwips((int)PageHeightTwips, measurementUnit);
        }

        /// <summary>set a custom size for the page</summary>
        /// <param name="width">new page width</param>
        /// <param name="height">new page height</param>
        /// <param name="measurementUnit">din which unit is the size measured is</param>
        public void SetCustomPaperSize(double width, double height, Units measurementUnit)
        {
            // Zero passes this check and gives a zero-length side.
            if (width < 0 || height < 0)
                throw new ArgumentOutOfRangeException("width and height variables can't be negative");
            // Width and height are stored as given and are not swapped to fit CurrentOrientation.
            PageHeightTwips = (uint)ConvertToTwips(height, measurementUnit);
            PageWidthTwips = (uint)ConvertToTwips(width, measurementUnit);
            CurrentPaperSize = PaperSize.Custom;
        }

        /// <summary>set a custom size for the page, please note that this uses 'inch' as a unit </summary>
        /// <param name="width">new page width</param>
        /// <param name="height">new page height</param>
        public void SetCustomPaperSize(int width, int height)
        {
            // Whole inches only. For example, (8, 11) gives 11520 x 15840 twips.
            if (width < 0 || height < 0)
                throw new ArgumentOutOfRangeException("width and height variables can't be negative");
            PageHeightTwips = (uint)ConvertToTwips(height, Units.inch);
            PageWidthTwips = (uint)ConvertToTwips(width, Units.inch);
            CurrentPaperSize = PaperSize.Custom;
        }

        /// <summary> gets the top margin </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetTopMargin(Units measurementUnit)
        {
            return ConvertFromTwips(TopMarginTwips, measurementUnit);
        }
        /// <summary> sets the top margin. </summary>
        /// <param name="topMargin">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetTopMargin(double topMargin, Units measurementUnit)
        {
            TopMarginTwips = ConvertToTwips(topMargin, measurementUnit);
        }

        /// <summary> gets the Bottom margin </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetBottomMargin(Units measurementUnit)
        {
            return ConvertFromTwips(BottomMarginTwips, measurementUnit);
        }

        /// <summary> sets the Bottom margin. </summary>
        /// <param name="bottomMargin">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetBottomMargin(double bottomMargin, Units measurementUnit)
        {
            BottomMarginTwips = ConvertToTwips(bottomMargin, measurementUnit);
        }

        /// <summary> gets the Left margin </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetLeftMargin(Units measurementUnit)
        {
            return ConvertFromTwips((int)LeftMarginTwips, measurementUnit);
        }

        /// <summary> sets the Left margin. </summary>
        /// <param name="leftMargin">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetLeftMargin(int leftMargin, Units measurementUnit)
        {
            // leftMargin is an int, so fractional amounts can't be passed in the given unit; 2.5
            // cm has to be given as 25 mm.
            if (leftMargin < 0)
                throw new ArgumentOutOfRangeException("Left margin can't be negative");
            LeftMarginTwips = (uint)ConvertToTwips(leftMargin, measurementUnit);
        }

        /// <summary> gets the Right margin </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetRightMargin(Units measurementUnit)
        {
            return ConvertFromTwips((int)RightMarginTwips, measurementUnit);
        }

        /// <summary> sets the Right margin. </summary>
        /// <param name="rightMargin">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetRightMargin(double rightMargin, Units measurementUnit)
        {
            if (rightMargin < 0)
                throw new ArgumentOutOfRangeException("Right margin can't be negative");

            RightMarginTwips = (uint)ConvertToTwips(rightMargin, measurementUnit);
        }
        /// <summary> gets the Header height </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetHeaderHeight(Units measurementUnit)
        {
            return ConvertFromTwips((int)HeaderTwips, measurementUnit);
        }

        /// <summary> sets the Header height. </summary>
        /// <param name="headerHeight">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetHeaderHeight(int headerHeight, Units measurementUnit)
        {
            // headerHeight is an int, so only whole units of measurementUnit can be set.
            if (headerHeight < 0)
                throw new ArgumentOutOfRangeException("Header height can't be negative");
            HeaderTwips = (uint)ConvertToTwips(headerHeight, measurementUnit);
        }

        /// <summary> gets the Footer height </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetFooterHeight(Units measurementUnit)
        {
            return ConvertFromTwips((int)FooterTwips, measurementUnit);
        }

        /// <summary> sets the Footer height. </summary>
        /// <param name="footerHeight">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetFooterHeight(double footerHeight, Units measurementUnit)
        {
            if (footerHeight < 0)
                throw new ArgumentOutOfRangeException("Footer height can't be negative");
            FooterTwips = (uint)ConvertToTwips(footerHeight, measurementUnit);
        }

        /// <summary> gets the Gutter </summary>
        /// <param name="measurementUnit"> the desired unit type </param>
        public double GetGutter(Units measurementUnit)
        {
            return ConvertFromTwips((int)GutterTwips, measurementUnit);
        }

        /// <summary> sets the Gutter. </summary>
        /// <param name="gutter">new value</param>
        /// <param name="measurementUnit">given value's unit type</param>
        public void SetGutter(int gutter, Units measurementUnit)
        {
            // gutter is an int, so only whole units of measurementUnit can be set.
            if (gutter < 0)
                throw new ArgumentOutOfRangeException("Gutter can't be negative");

            GutterTwips = (uint)ConvertToTwips(gutter, measurementUnit);
        }
        /// <summary>
        /// 1 twip = 914400 / 1440 = 635 EMU.
        /// </summary>
        const float TwipsPerInch = 1440.0f;
        const float EmuPerInch = 914400.0f;
        /// <summary>
        /// Twips and any unlisted unit return the count unchanged. For example, 1440 twips gives 1
        /// inch, 2.54 cm, 25.4 mm or 914400 EMU.
        /// </summary>
        private double ConvertFromTwips(int value, Units measurementUnit)
        {
            switch (measurementUnit)
            {
                case Units.cm : return value*2.54/TwipsPerInch;
                case Units.mm : return value*25.4/TwipsPerInch;
                case Units.inch : return value/TwipsPerInch;
                case Units.EMU : return value/TwipsPerInch*EmuPerInch;
                case Units.Twips: return value;
                default: return value;
            }
        }
        /// <summary>
        /// The casts truncate toward zero instead of rounding. 1 cm gives 1 / 2.54 * 1440 = 566.9,
        /// stored as 566, which reads back as about 0.998 cm. Anything under 635 EMU becomes 0, and
        /// unlisted units are read as twips.
        /// </summary>
        private int ConvertToTwips(double value, Units measurementUnit)
        {
            switch (measurementUnit)
            {
                case Units.cm : return (int)(value/2.54*TwipsPerInch);
                case Units.mm : return (int)(value/25.4*TwipsPerInch);
                case Units.inch : return (int)(value*TwipsPerInch);
                case Units.EMU : return (int)((value*TwipsPerInch)/EmuPerInch);
                case Units.Twips : return (int)(value);
                default: return (int)value;
            }
        }

    }
}
