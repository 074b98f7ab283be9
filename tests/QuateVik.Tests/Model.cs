using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._1Layout;
using Xunit;

// The tests share the add-in's files under the user's documents folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuateVik.Tests
{
    /// <summary>
    /// Stand-in models for the tests, and the files of the add-in they start without.
    /// </summary>
    internal static class Model
    {
        public static Document NewDocument(DisplayUnit unit = DisplayUnit.METRIC, params string[] categories)
        {
            var doc = new Document("Tower", Path.Combine(Path.GetTempPath(), "Tower.rvt"), unit);
            doc.Categories.AddRange(categories.Length > 0
                ? categories
                : new[] { "Viewports", "Dimensions", "View Titles", "Title Blocks", "Walls" });
            return doc;
        }

        public static ExportDWGSettings AddSetting(Document doc, string name)
        {
            using (var t = new Transaction(doc))
            {
                t.Start("Setting");
                var setting = ExportDWGSettings.Create(doc, name);
                t.Commit();
                return setting;
            }
        }

        /// <summary>
        /// A sheet row loads window resources, so a view model is made before its document has sheets.
        /// </summary>
        public static PribenexSheetsTo1DwgVm NewViewModel(Document doc)
        {
            var uiApp = new UIApplication(new Application("tester"));
            uiApp.ActiveUIDocument = new UIDocument(uiApp, doc);
            return new PribenexSheetsTo1DwgVm(uiApp);
        }

        public static ViewSheet AddSheet(Document doc, string number, string titleBlock = null, double width = 0, double height = 0)
        {
            var sheet = doc.Add(new ViewSheet(number, "Sheet " + number));
            if (titleBlock != null)
            {
                doc.Add(new FamilyInstance(titleBlock) { Category = BuiltInCategory.OST_TitleBlocks, OwnerViewId = sheet.Id })
                    .AddParameter(new Parameter("Sheet Width", width, true, BuiltInParameter.SHEET_WIDTH))
                    .AddParameter(new Parameter("Sheet Height", height, true, BuiltInParameter.SHEET_HEIGHT));
            }

            return sheet;
        }

        public static void Delete(params string[] files)
        {
            foreach (var file in files) File.Delete(file);
        }
    }
}
