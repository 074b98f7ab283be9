using Autodesk.Revit.UI;
using QuateVik._2Layout;

namespace QuateVik
{
    /// <summary>
    /// The add-in's application, which Revit starts from QuateVik.addin beside the commands.
    /// </summary>
    public class App : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// Removes the temporary AutoCAD bundle that the exports install, once Revit closes.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            CreateAcadAddin.DeleteAcadAddinDir();
            return Result.Succeeded;
        }
    }
}
