using System;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models
{
    /// <summary>
    /// A chart placed as content. Every property is stored exactly as given, with no checks in the
    /// setters.
    /// </summary>
    public class Chart : ContentElement
    {
        /// <summary>
        /// Leaves Type at the enum default and every reference null.
        /// </summary>
        public Chart() { }

        /// <summary>
        /// Constructor to create Chart with all params
        /// </summary>
        /// <param name="chartType">Type of the chart.</param>
        /// <param name="title">Chart title</param>
        public Chart(ChartType chartType, string title = null)
        {
            // DataSource, HasLegend, AxisConfig and Style keep their defaults until set
            // separately.
            Type = chartType;
            Title = title;
        }

        private string title;
        private ChartType type;
        private ChartDataSource dataSource;
        private bool hasLegend;
        private AxisConfiguration axisConfig;
        private ChartStyle style;

        /// <summary>
        /// Optional title
        /// </summary>
        public string Title
        {
            set => title = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => title;
        }

        /// <summary>
        /// Represents the type of chart (Bar, Line, Circle, Area). Cannot be <see cref="ChartType.Unkown"/>.
        /// </summary>
        public ChartType Type
        {
            set => type = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => type;
        }

        /// <summary>
        /// Represents the source of the chart data. Cannot be null.
        /// </summary>
        public ChartDataSource DataSource
        {
            set => dataSource = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => dataSource;
        }

        /// <summary>
        /// Indicates whether to include a legend in the chart.
        /// </summary>
        public bool HasLegend
        {
            set => hasLegend = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => hasLegend;
        }

        /// <summary>
        /// Settings for configuring the axes of the chart.
        /// </summary>
        public AxisConfiguration AxisConfig
        {
            set => axisConfig = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => axisConfig;
        }

        /// <summary>
        /// Style settings for the chart.
        /// </summary>
        public ChartStyle Style
        {
            set => style = value;
            [System.Diagnostics.DebuggerStepThrough]
            get => style;
        }

        // Method to manually add a data series to the chart
        internal void AddDataSeries()
        {
            throw new NotImplementedException("Adding a data series is not implemented.");
        }
    }

    /// <summary>
    /// These three types have no members, so a Chart only holds references to them.
    /// </summary>
    public class ChartDataSource 
    {
        public ChartDataSource() { }
    }

    public class AxisConfiguration 
    {
        public AxisConfiguration() { }
    }

    public class ChartStyle 
    {
        public ChartStyle() { }
    }
}
