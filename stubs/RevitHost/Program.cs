// The example that does Revit's part, which can't be had here: it reads the add-in's manifest
// QuateVik.addin, starts the application it names, runs the command named on the command line
// against a stand-in model with a few sheets, and shuts the application down.
// Usage: RevitHost <command>, for example RevitHost SheetsTo1DwgMultiLayoutCmd
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        private static int Main(string[] args)
        {
            var addIns = XDocument.Load(Path.Combine(Folder, "QuateVik.addin")).Root.Elements("AddIn").ToList();
            var commands = addIns.Where(a => (string)a.Attribute("Type") == "Command")
                .Select(a => (string)a.Element("FullClassName")).ToList();
            var command = commands.FirstOrDefault(c => c.EndsWith("." + args.FirstOrDefault()));
            if (command == null)
            {
                Console.WriteLine("Usage: RevitHost <command>, one of: " +
                                  string.Join(", ", commands.Select(c => c.Split('.').Last())));
                return 2;
            }

            var assembly = Assembly.LoadFrom(Path.Combine(Folder,
                (string)addIns.First(a => (string)a.Element("FullClassName") == command).Element("Assembly")));
            var application = (IExternalApplication)assembly.CreateInstance((string)addIns
                .Single(a => (string)a.Attribute("Type") == "Application").Element("FullClassName"));
            var controlledApplication = new UIControlledApplication();
            // Revit starts the application once at launch and may run many commands before
            // shutting it down, but here the startup, one command and the shutdown all run in a
            // single process.
            Run("Startup", () => application.OnStartup(controlledApplication));

            var uiApp = new UIApplication(new Application(Environment.UserName));
            var document = ExampleModel();
            uiApp.Application.Documents.Add(document);
            uiApp.ActiveUIDocument = new UIDocument(uiApp, document);
            var message = string.Empty;
            // The message the command may set is never shown here, while Revit displays it when
            // the command returns Failed or Cancelled.
            Run(command, () => ((IExternalCommand)assembly.CreateInstance(command))
                .Execute(new ExternalCommandData(uiApp), ref message, new ElementSet()));

            Run("Shutdown", () => application.OnShutdown(controlledApplication));
            return 0;
        }

        private static void Run(string step, Func<Result> call)
        {
            try
            {
                Console.WriteLine(step + ": " + call());
            }
            catch (Exception e)
            {
                Console.WriteLine(step + " stopped: " + e.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Three sheets with title blocks and a plan each, a sheet set of the first two, a DWG export
        /// setting, imported CAD and an imported fill pattern.
        /// </summary>
        private static Document ExampleModel()
        {
            var document = new Document("Example", Path.Combine(Folder, "Example.rvt"));
            document.Categories.AddRange(new[] { "Dimensions", "Title Blocks", "View Titles", "Viewports", "Walls" });
            var sheetSet = document.Add(new ViewSheetSet("Issue 1"));
            foreach (var (number, name, paper, widthMm, heightMm) in new[]
                     {
                         ("A101", "Ground Floor", "A1 metric", 841.0, 594.0),
                         ("A102", "First Floor", "A1 metric", 841.0, 594.0),
                         ("A201", "Sections", "A3 metric", 420.0, 297.0)
                     })
            {
                var sheet = document.Add(new ViewSheet(number, name));
                sheet.AddParameter(new Parameter("Drawn By", "QV"));
                document.Add(new FamilyInstance(paper) { Category = BuiltInCategory.OST_TitleBlocks, OwnerViewId = sheet.Id })
                    .AddParameter(new Parameter("Sheet Width", widthMm / 304.8, true, BuiltInParameter.SHEET_WIDTH))
                    .AddParameter(new Parameter("Sheet Height", heightMm / 304.8, true, BuiltInParameter.SHEET_HEIGHT));
                sheet.PlaceView(document.Add(new View(name + " Plan")));
                if (number.StartsWith("A1")) sheetSet.Views.Insert(sheet);
            }

            document.Add(new ImportInstance("Site.dwg"));
            document.Add(new FillPatternElement("Imported Hatch"), 100001);
            using (var t = new Transaction(document))
            {
                t.Start("Example setting");
                ExportDWGSettings.Create(document, "Example Setup");
                t.Commit();
            }

            return document;
        }
    }
}
