using System;
using System.Xml.Serialization;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
    internal class WordProductInfo : IProductInfo
    {
        /// <summary>
        /// LicenseValidator and AnalyticsEngine receive a new instance of this class on each call;
        /// every property is worked out again on each access.
        /// </summary>
        public System.Reflection.Assembly ProductAssembly => typeof(ZalvoRo.WordDocument).Assembly;
        public DateTime BuildTime => new ZalvoRo.Licensing.ZalvoRoLicenseHelper().GetBuildTime();
        /// <summary>
        /// This version string is fixed here and is not read from the assembly.
        /// </summary>
        public string ProductVersion => "3.0";
        public string ProductName => "ZalvoRo";
        public string ApiUrl => "https://word.setup.ironsoftware.com/api/web/v2/Word/";
        public string UsageUrl => "https://word.setup.ironsoftware.com/api/web/v2/Word/usages";
        public string LicenseValidationUrl => "https://word.licenses.ironsoftware.com/licenses/validate-license/";
    }
}
