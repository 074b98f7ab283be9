using System;
using System.Reflection;
using System.Windows.Interop;
using Autodesk.Revit.UI;
using QuateVik._5WPF;

namespace QuateVik.Lib.Auth
{
    /// <summary>
    /// Who runs the add-in, and the licence check every command starts with.
    /// </summary>
    public class InitializeUtils
    {
        /// <summary>
        /// Names the licence folder (LicenseFolders) and is part of the help link (MNConstraint).
        /// </summary>
        public const string AppId = "4218061935872409153";

        public static string AssemVersion;
        public static string UserName;

        public static void GetAppInfo(UIApplication uiapp)
        {
            AssemVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            UserName = uiapp.Application.Username;
        }

        /// <summary>
        /// True only when the vendor's web service says that UserName holds a licence for AppId. A
        /// refusal or an unreachable service shows LoginDialogue and gives false.
        /// </summary>
        public bool Authentication(UIApplication uiapp)
        {
            GetAppInfo(uiapp);
            bool licensed;
            try
            {
                licensed = GetWebContent.HasLicence();
            }
            catch (Exception)
            {
                licensed = false;
            }

            if (licensed) return true;

            var loginDialogue = new LoginDialogue(uiapp);
            new WindowInteropHelper(loginDialogue) { Owner = uiapp.MainWindowHandle };
            loginDialogue.ShowDialog();
            return false;
        }
    }
}
