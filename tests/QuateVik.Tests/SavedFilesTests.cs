/*
 * Checks that the view model's saved options survive a write followed by a fresh read, and that
 * clearing the add-in's saved files empties those that exist without creating the others. Both
 * tests delete the shared files under AppFolder when done.
 */
using System.IO;
using Autodesk.Revit.DB;
using QuateVik.Lib.CustomMn;
using Xunit;

namespace QuateVik.Tests
{
    public class SavedFilesTests
    {
        [Fact]
        public void ViewModelOptionsComeBackAndTheSettingOnlyWhileItExists()
        {
            var doc = Model.NewDocument();
            Model.AddSetting(doc, "Setup A");
            var setupB = Model.AddSetting(doc, "Setup B");
            var vm = Model.NewViewModel(doc);
            vm.SelectedSL = "Setup B";
            vm.Pathx = Path.Combine(Path.GetTempPath(), "Tower.dwg");
            vm.SelectView = false;
            vm.ViewSet = true;
            vm.DisableXref = false;
            vm.SeFileName = 2;

            // A second view model made on the same document reads back every option the first one
            // wrote.
            vm.WriteJson();
            var restored = Model.NewViewModel(doc);
            restored.ReadJson();

            Assert.Equal("Setup B", restored.SelectedSL);
            Assert.Equal(vm.Pathx, restored.Pathx);
            Assert.False(restored.SelectView);
            Assert.True(restored.ViewSet);
            Assert.False(restored.DisableXref);
            Assert.Equal(2, restored.SeFileName);

            using (var t = new Transaction(doc))
            {
                t.Start("Delete");
                doc.Delete(setupB.Id);
                t.Commit();
            }

            // After Setup B is deleted, the stored name matches no setting, so the read falls back
            // to the remaining Setup A while the other options still load.
            var withoutSetupB = Model.NewViewModel(doc);
            withoutSetupB.ReadJson();
            Assert.Equal("Setup A", withoutSetupB.SelectedSL);
            Assert.True(withoutSetupB.ViewSet);
            Model.Delete(AppFolder.OneLayoutFt);
        }

        [Fact]
        public void ClearingEmptiesTheSavedFilesThatExistAndSkipsTheOthers()
        {
            File.WriteAllText(AppFolder.SheetListMem, "{ \"docTitle\": \"Tower\" }");
            File.WriteAllText(AppFolder.GeneralSettings, "{ \"VsBl\": true }");
            // Two files are written and two removed beforehand, so the call meets both cases.
            Model.Delete(AppFolder.OneLayoutFt, AppFolder.SheetListFile);

            new ClearContentSaveFiles(true);

            Assert.Equal(string.Empty, File.ReadAllText(AppFolder.SheetListMem));
            Assert.Equal(string.Empty, File.ReadAllText(AppFolder.GeneralSettings));
            Assert.False(File.Exists(AppFolder.OneLayoutFt));
            Assert.False(File.Exists(AppFolder.SheetListFile));
            Model.Delete(AppFolder.SheetListMem, AppFolder.GeneralSettings);
        }
    }
}
