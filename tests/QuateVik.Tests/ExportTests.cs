/*
 * Checks how the add-in builds its named DWG export setting, either from the general settings file
 * or from defaults, and how it exports one sheet or a list of sheets and writes their merge job.
 * Each test builds a document through Model, calls the export code, then reads back the resulting
 * options, files or job. The general settings file is shared on disk, so tests delete it first
 * when they need defaults and again after writing it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using QuateVik._2Layout;
using QuateVik._3Setting;
using QuateVik.Lib.CustomMn;
using Xunit;

namespace QuateVik.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Finds the layer entry whose key has the given category name; Single throws when there is
        /// no such key or more than one, so a missing category fails the test here.
        /// </summary>
        private static ExportLayerInfo Layer(DWGExportOptions options, string category)
        {
            var table = options.GetExportLayerTable();
            return table[table.GetKeys().Single(k => k.CategoryName == category)];
        }

        [Fact]
        public void AppSettingTakesUnitAndColoursFromGeneralSettings()
        {
            File.WriteAllText(AppFolder.GeneralSettings,
                JsonConvert.SerializeObject(new { SeUnit = ExportUnit.Inch, VpIndex = 1, DimIndex = 2, TbIndex = 3 }));
            var doc = Model.NewDocument();

            ExportDWGoption.CreateAppExportSettings(doc);

            var options = ExportDWGSettings.FindByName(doc, "QuateVik Settings").GetDWGExportOptions();
            Assert.Equal(ExportUnit.Inch, options.TargetUnit);
            Assert.True(options.MergedViews);
            // Each colour index is expected back plus one: VpIndex 1 gives colour 2, DimIndex 2
            // gives 3 and TbIndex 3 gives 4, and View Titles shares the title block layer and
            // colour.
            Assert.Equal(("SOLLEVO-VP", 2), (Layer(options, "Viewports").LayerName, Layer(options, "Viewports").ColorNumber));
            Assert.Equal(("SOLLEVO-DIMS", 3), (Layer(options, "Dimensions").LayerName, Layer(options, "Dimensions").ColorNumber));
            Assert.Equal(("SOLLEVO-TB", 4), (Layer(options, "Title Blocks").LayerName, Layer(options, "Title Blocks").ColorNumber));
            Assert.Equal(("SOLLEVO-TB", 4), (Layer(options, "View Titles").LayerName, Layer(options, "View Titles").ColorNumber));
            Model.Delete(AppFolder.GeneralSettings);
        }

        [Theory]
        [InlineData(DisplayUnit.METRIC, ExportUnit.Millimeter)]
        [InlineData(DisplayUnit.IMPERIAL, ExportUnit.Inch)]
        public void AppSettingWithoutGeneralSettingsTakesTheDefaults(DisplayUnit displayUnit, ExportUnit unit)
        {
            // With no general settings file, the target unit follows the document's display unit,
            // metric to millimetres and imperial to inches, and the layers get fixed colour
            // numbers.
            Model.Delete(AppFolder.GeneralSettings);
            var doc = Model.NewDocument(displayUnit);

            ExportDWGoption.CreateAppExportSettings(doc);

            var options = ExportDWGSettings.FindByName(doc, "QuateVik Settings").GetDWGExportOptions();
            Assert.Equal(unit, options.TargetUnit);
            Assert.Equal(7, Layer(options, "Viewports").ColorNumber);
            Assert.Equal(15, Layer(options, "Dimensions").ColorNumber);
            Assert.Equal(152, Layer(options, "Title Blocks").ColorNumber);
        }

        [Fact]
        public void AppSettingIsMadeOnceAndKeptWhenItsLayersCantBeSet()
        {
            Model.Delete(AppFolder.GeneralSettings);
            // Only the Walls category exists, so the viewport, dimension and title layers have no
            // entries, yet the setting is still made and Walls keeps its own layer name.
            var doc = Model.NewDocument(DisplayUnit.METRIC, "Walls");
            ExportDWGoption.CreateAppExportSettings(doc);
            var setting = ExportDWGSettings.FindByName(doc, "QuateVik Settings");
            Assert.Equal("Walls", Layer(setting.GetDWGExportOptions(), "Walls").LayerName);

            // A second call with inches on file must neither add a setting nor change the first,
            // which stays the same object, merged and in millimetres.
            File.WriteAllText(AppFolder.GeneralSettings, JsonConvert.SerializeObject(new { SeUnit = ExportUnit.Inch }));
            ExportDWGoption.CreateAppExportSettings(doc);

            Assert.Same(setting, new FilteredElementCollector(doc).OfClass(typeof(ExportDWGSettings)).Single());
            Assert.True(setting.GetDWGExportOptions().MergedViews);
            Assert.Equal(ExportUnit.Millimeter, setting.GetDWGExportOptions().TargetUnit);
            Model.Delete(AppFolder.GeneralSettings);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OneSheetIsExportedAndMergesItsViewsOnlyWithoutXrefs(bool disableXref)
        {
            var doc = Model.NewDocument();
            var vm = Model.NewViewModel(doc);
            var sheet = Model.AddSheet(doc, "A101");
            vm.DisableXref = disableXref;
            var options = new DWGExportOptions();
            // A fresh random folder keeps each run's A101.dwg apart, and it is deleted with its
            // contents at the end.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

            new ExportDWGoption(options, vm, sheet.Id, folder, "A101");

            // MergedViews follows DisableXref directly: true when xrefs are turned off, false
            // otherwise.
            Assert.Equal(disableXref, options.MergedViews);
            Assert.StartsWith("Sheet A101 - Sheet A101", File.ReadAllText(Path.Combine(folder, "A101.dwg")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SheetsAreExportedInListOrderAndTheMergeJobListsThemWithTheTarget()
        {
            var doc = Model.NewDocument();
            Model.AddSetting(doc, "Setup A");
            var vm = Model.NewViewModel(doc);
            // The slash in A/2 becomes an underscore in the expected file name A_2.dwg, and the
            // files keep the list's order.
            var sheets = new List<ViewSheet> { Model.AddSheet(doc, "A10"), Model.AddSheet(doc, "A/2") };
            var target = Path.Combine(Path.GetTempPath(), "Tower.dwg");

            var files = SheetsTo1DwgExport.ExportSheets(vm, sheets);
            // The job read back from AcadAppFolder.AcadCmd must list the same files, the target
            // path and the OneLayout flag passed as true.
            SheetsTo1DwgExport.WriteAcadCmd(vm, files, target, true);

            Assert.Equal(new[] { "A10.dwg", "A_2.dwg" }, files.Select(Path.GetFileName));
            Assert.StartsWith("Sheet A10", File.ReadAllText(files[0]));
            Assert.StartsWith("Sheet A/2", File.ReadAllText(files[1]));
            var job = JsonConvert.DeserializeObject<SheetsTo1DwgExport.AutoAcadCmd>(File.ReadAllText(AcadAppFolder.AcadCmd));
            Assert.Equal(files, job.DwgFiles);
            Assert.Equal(target, job.TargetPath);
            Assert.True(job.OneLayout);
            Directory.Delete(Path.GetDirectoryName(files[0]), true);
        }
    }
}
