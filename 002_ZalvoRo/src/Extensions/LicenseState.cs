namespace ZalvoRo.Extensions
{
    internal class LicenseState
    {
        /// <summary>
        /// False by default; once set, BusinessLogic rejects every save.
        /// </summary>
        public static bool IssueDetected { get; internal set; } = false;

        private static void MarkIssueDetected()
        {
            IssueDetected = true;
        }
    }
}
