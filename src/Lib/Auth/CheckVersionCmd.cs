using System;
using QuateVik._5WPF;

namespace QuateVik.Lib.Auth
{
    public class CheckVersionCmd
    {
        /// <summary>
        /// Runs at the end of every command: sends the run's usage record, and when the service
        /// answers with a version newer than this one, tells where to get it. The notice is not
        /// modal; the caller's dispatcher loop keeps it open. An unreachable service shows nothing.
        /// </summary>
        public static void CheckVersion()
        {
            string newest;
            try
            {
                newest = GetWebContent.ReportUsage();
            }
            catch (Exception)
            {
                return;
            }

            if (Version.TryParse(newest, out var newestVersion)
                && Version.TryParse(InitializeUtils.AssemVersion, out var version)
                && newestVersion > version)
            {
                new WarningDialogue("A new version (" + newest + ") of the add-in is available.\nPlease download it at:").Show();
            }
        }
    }
}
