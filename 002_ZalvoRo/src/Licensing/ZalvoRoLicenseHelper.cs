using System;
using System.ComponentModel;

namespace ZalvoRo.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ZalvoRoLicenseHelper
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DateTime GetBuildTime()
        {
            // This returns a fixed date. InvariantCulture makes the month/day order independent of
            // the machine's culture.
            return DateTime.ParseExact("07/01/2024", "MM/dd/yyyy",
                   System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
