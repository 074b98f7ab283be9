using System;
using System.Windows;
using QuateVik._5WPF;

namespace QuateVik.Lib.Auth
{
    public class CheckVersionCmd
    {
        /// <summary>
        /// Runs at the end of every command: sends the run's usage record, and when the service
        /// answers with a version newer than this one, tells where to get it. The notice is not
        /// modal; the caller's dispatcher loop keeps it open. Returns the notice, or null when none
        /// is shown, as when the service can't be reached.
        /// </summary>
        public static Window CheckVersion()
        {
            string newest;
            try
            {
                newest = GetWebContent.ReportUsage();
            }
            catch (Exception)
            {
                return null;
            }

            if (Version.TryParse(newest, out var newestVersion)
                && Version.TryParse(InitializeUtils.AssemVersion, out var version)
                && newestVersion > version)
            {
                var notice = new WarningDialogue("A new version (" + newest + ") of the add-in is available.\nPlease download it at:");
                notice.Show();
                return notice;
            }

            return null;
        }
    }
}
