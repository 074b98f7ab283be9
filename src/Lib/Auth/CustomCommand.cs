using System.Diagnostics;
using Autodesk.Revit.UI;
using QuateVik.Lib.CustomMn;

namespace QuateVik.Lib.Auth
{
    public class CustomCommand
    {
        /// <summary>
        /// Opens the add-in's about and help page in the default browser.
        /// </summary>
        public static void OpenAboutMe(UIApplication uiapp)
        {
            Process.Start(new ProcessStartInfo(new MNConstraint().HelperPath));
        }
    }
}
