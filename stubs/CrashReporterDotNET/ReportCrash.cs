// Stand-in for CrashReporterDotNET's ReportCrash (the package and its mail service are not
// served here). It sends no mail: each report is kept as a text file in the app folder's
// CrashReports directory.
using System;
using System.IO;

namespace CrashReporterDotNET
{
    public class ReportCrash
    {
        private readonly string _toEmail;

        public bool Silent { get; set; }

        public bool ShowScreenshotTab { get; set; }

        public bool IncludeScreenshot { get; set; }

        public string ReportFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "CrashReports");

        public ReportCrash(string toEmail)
        {
            _toEmail = toEmail;
        }

        /// <summary>
        /// Reports are never sent, so there is nothing to retry: the kept files stay as they are.
        /// </summary>
        public void RetryFailedReports()
        {
        }

        public void Send(Exception exception)
        {
            Directory.CreateDirectory(ReportFolder);
            var file = Path.Combine(ReportFolder, $"crash-{DateTime.Now:yyyyMMdd-HHmmss-fff}.txt");
            File.WriteAllText(file, $"To: {_toEmail}{Environment.NewLine}{exception}");
        }
    }
}
