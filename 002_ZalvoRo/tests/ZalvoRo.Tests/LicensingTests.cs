using System;
using System.IO;
using ObmerenSoftware.Exceptions;
using Xunit;

namespace ZalvoRo.Tests
{
    /// <summary>
    /// Setting License.LicenseKey changes process-wide state, so these tests run alone.
    /// </summary>
    [CollectionDefinition("Licence key", DisableParallelization = true)]
    public class LicenceKeyCollection
    {
    }

    /// <summary>
    /// The licence check stays in force: no key passes it, so every save is refused before anything
    /// is written.
    /// </summary>
    [Collection("Licence key")]
    public class LicensingTests
    {
        private const string SomeKey = "ZALVORO-TEST-KEY-0001";

        private static string NewPath() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".docx");

        [Fact]
        public void SaveWithoutKeyIsRefusedByTheLicenceCheck()
        {
            License.LicenseKey = null;
            var path = NewPath();
            var document = new WordDocument();
            document.AddText("text");

            var ex = Record.Exception(() => document.SaveAs(path));

            Assert.NotNull(ex);
            Assert.Contains("LicenseValidator", ex.StackTrace);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void SaveWithKeyIsRefusedWithLicensingException()
        {
            License.LicenseKey = SomeKey;
            try
            {
                var path = NewPath();
                var document = new WordDocument();
                document.AddText("text");

                Assert.Throws<LicensingException>(() => document.SaveAs(path));
                Assert.False(File.Exists(path));
            }
            finally
            {
                License.LicenseKey = null;
            }
        }

        [Fact]
        public void IsValidLicenseRefusesKey()
        {
            Assert.False(License.IsValidLicense(SomeKey));
        }
    }
}
