/*
 * Applies saved export-optimization choices to the open Revit document. It reads flags from the
 * general settings JSON and then, for each flag that is set, deletes imported CAD instances, sets
 * the display style of views placed on the selected sheets, or deletes fill patterns. All of this
 * happens in the constructor. If the settings file cannot be read or parsed, every flag stays
 * false and nothing runs. Each step commits its own transaction on the view model's document, even
 * when some elements fail.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._1Layout;
using QuateVik._5WPF;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.DataGrid;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuateVik._3Setting
{
    public class OptimizeExporting
    {
        /// <summary>
        /// Supplies the document, the UI document for the progress display, and the selected
        /// sheets.
        /// </summary>
        private PribenexSheetsTo1DwgVm _viewModel;
        /// <summary>
        /// ChangeVisualStyle compares SeVs with the first entry, so that entry must stay the
        /// hidden-line choice, matching the settings window's list.
        /// </summary>
        public List<string> VsList { get; set; } = new List<string>
            { "Hidden Line", "Wire Frame" };
        public bool ImportedElBl;
        public bool VsBl;
        public bool HatchBl;
        public string SeVs;

        public OptimizeExporting(PribenexSheetsTo1DwgVm viewModel)
        {
            _viewModel = viewModel;

            try
            {
                ReadJson();
            }
            catch (Exception)
            {
            }

            // The progress display is started only when at least one step will run. The same
            // condition guards the stop call below.
            if (ImportedElBl || VsBl || HatchBl)
            {
                UtilitiesLoading.RunProgress(_viewModel.UiDoc, "Optimize Exporting...");
            }

            if (ImportedElBl) //xóa các imported CAD
            {
                DeleteImportedDwg();
            }

            if (VsBl) //đổi hidden lines 
            {
                ChangeVisualStyle();
            }

            if (HatchBl) //xóa các imported hatch pattern
            {
                DelHatchPattern();
            }

            if (ImportedElBl || VsBl || HatchBl)
            {
                UtilitiesLoading.StopProgress(_viewModel.UiDoc);
            }
        }

        private void DeleteImportedDwg()
        {
            // The list is materialised before the transaction so that deleting elements does not
            // alter the collection being iterated.
            var allCad = new FilteredElementCollector(_viewModel.Doc)
                .OfClass(typeof(ImportInstance))
                .Cast<ImportInstance>()
                .ToList();
            using (Transaction t = new Transaction(_viewModel.Doc))
            {
                t.Start("Del Import cats");
                // An element that cannot be deleted is skipped, and the commit keeps every
                // deletion that succeeded.
                foreach (var single in allCad)
                {
                    try
                    {
                        _viewModel.Doc.Delete(single.Id);
                    }
                    catch (Exception)
                    {
                    }
                }

                t.Commit();
            }
        }

        /// <summary>
        /// SeVs equal to the first VsList entry gives HLR; any other value, null included, gives
        /// Wireframe. A view that rejects the style, or an id that does not resolve to a View, is
        /// skipped by the catch.
        /// </summary>
        private void ChangeVisualStyle()
        {
            var viewSheets = _viewModel.SelectedViewsExtension.Select(v => v.View)
                .ToList();

            // A view's display style is part of the model, so it changes inside a transaction.
            using var t = new Transaction(_viewModel.Doc);
            t.Start("Change visual style");
            foreach (var sheet in viewSheets)
            {
                var viewsOnSheets = sheet.GetAllPlacedViews();

                foreach (var single in viewsOnSheets)
                {
                    var vWithin = _viewModel.Doc.GetElement(single) as View;
                    try
                    {
                        if (SeVs == VsList.FirstOrDefault())
                        {
                            vWithin.DisplayStyle = DisplayStyle.HLR;
                        }
                        else
                        {
                            vWithin.DisplayStyle = DisplayStyle.Wireframe;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            t.Commit();
        }

        private void DelHatchPattern()
        {
            // Only fill patterns whose id text is longer than five characters are selected. For
            // example, id 12345 is kept and id 123456 is deleted.
            var allImported = new FilteredElementCollector(_viewModel.Doc)
                .OfClass(typeof(FillPatternElement))
                .Cast<FillPatternElement>()
                .Where(el => el.Id.ToString().Length > 5)
                .ToList();
            using (Transaction t = new Transaction(_viewModel.Doc))
            {
                t.Start("Del patterns");
                foreach (var single in allImported)
                {
                    try
                    {
                        _viewModel.Doc.Delete(single.Id);
                    }
                    catch (Exception)
                    {
                    }
                }

                t.Commit();
            }
        }

        /// <summary>
        /// Deserialising into the smaller class below reads only these four keys and ignores the
        /// rest of the file.
        /// </summary>
        public void ReadJson()
        {
            var allText = File.ReadAllText(AppFolder.GeneralSettings);
            var settings = JsonConvert.DeserializeObject<GeneralSettingsData>(allText);
            ImportedElBl = settings.ImportedElBl;
            VsBl = settings.VsBl;
            HatchBl = settings.HatchBl;
            SeVs = settings.SeVs;
        }

        public class GeneralSettingsData
        {
            public bool ImportedElBl;
            public bool VsBl;
            public bool HatchBl;
            public string SeVs;
        }
    }
}
