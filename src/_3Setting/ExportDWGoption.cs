/*
 * Creates and applies DWG export settings in a Revit document. The constructor exports a single
 * sheet as soon as the object is built. CreateAppExportSettings adds a named ExportDWGSettings
 * element only when the document has none by that name. It fills that element's layer table from
 * the static unit and colour-index fields. ReadJson fills those fields from defaults or a JSON
 * file, so it must run before they are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik.Lib.Auth;
using QuateVik.Lib.SendError;
using Newtonsoft.Json;
using QuateVik._1Layout;
using QuateVik._5WPF;

namespace QuateVik._3Setting
{
    public class ExportDWGoption
    {
        /// <summary>
        /// One name is used both to look the setting up and to create it, so a document that
        /// already has this setting is never given a second one here.
        /// </summary>
        public static string AppExportSettings = "QuateVik Settings";
        public static ExportDWGSettings DwgSettings;
        /// <summary>
        /// These static fields are written by ReadJson and read by CreateAppExportSettings; each
        /// colour index is written to the layer table plus one.
        /// </summary>
        private static ExportUnit targetUnit;
        private static int vpIndex;
        private static int dimIndex;
        private static int tbIndex;
        
        /// <summary>
        /// The export happens inside the constructor, so creating the object writes the file.
        /// exportOptions is the caller's object and is changed in place, so MergedViews stays on
        /// for the caller afterwards.
        /// </summary>
        public ExportDWGoption(DWGExportOptions exportOptions, PribenexSheetsTo1DwgVm vm, ElementId viewsheet, 
            string pathx, string dwgname)
        {
            ICollection<ElementId> elemIds = new List<ElementId>(); // the sheets to export
            elemIds.Add(viewsheet);
            
            // With DisableXref set, views placed on the sheet are merged into the sheet's DWG
            // rather than written as separate referenced files.
            if (vm.DisableXref)
            {
                exportOptions.MergedViews = true;
            }
            
            // Only the one sheet id is in the list, so each call writes one DWG, named dwgname,
            // into the folder pathx.
            vm.Doc.Export(pathx, dwgname, elemIds, exportOptions);
        }
        
        public static void CreateAppExportSettings(Document doc)
        {
            // Check App's Export DWG Setting
            DwgSettings = ExportDWGSettings.FindByName(doc, AppExportSettings);
            // An existing setting is left untouched, so later changes to the JSON file never reach
            // a document that already holds it.
            if (DwgSettings == null)
            {
                // Creating the element and storing its options both need an open transaction; the
                // Commit below saves both at once.
                using (Transaction t = new Transaction(doc))
                {
                    t.Start("New DWG Export");
                    
                    DwgSettings = ExportDWGSettings.Create(doc, AppExportSettings);
                    var exportOptions = DwgSettings.GetDWGExportOptions();
                    vpIndex = 3;

                    if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL) targetUnit = ExportUnit.Inch;
                    else targetUnit = ExportUnit.Millimeter;

                    // These options are set before the try, so they are kept even if the
                    // layer-table steps below throw.
                    exportOptions.MergedViews = true;
                    exportOptions.HideReferencePlane = true;
                    exportOptions.TextTreatment = TextTreatment.Approximate;
                    
                    try
                    {
                        // ReadJson must run here, because the lines below read the unit and index
                        // fields it sets.
                        ReadJson(doc);
                    
                        exportOptions.TargetUnit = targetUnit;
                        ExportLayerTable layerTb = exportOptions.GetExportLayerTable();
                        // Each entry is found by its CategoryName in the layer table, then changed
                        // and written back under the same key.
                        ExportLayerKey clKey = layerTb.GetKeys().FirstOrDefault(layerKey => layerKey.CategoryName=="Viewports");
                        var elInfo = layerTb[clKey];

                        ExportLayerKey dmKey = layerTb.GetKeys().FirstOrDefault(layerKey => layerKey.CategoryName=="Dimensions");
                        var dmInfo = layerTb[dmKey];

                        ExportLayerKey vtKey = layerTb.GetKeys().FirstOrDefault(layerKey => layerKey.CategoryName=="View Titles");
                        var vtInfo = layerTb[vtKey];
                    
                        ExportLayerKey tsKey = layerTb.GetKeys().FirstOrDefault(layerKey => layerKey.CategoryName=="Title Blocks");
                        var tblInfo = layerTb[tsKey];
                        
                        // Update Dims layer values
                        dmInfo.ColorNumber = dimIndex + 1;
                        dmInfo.LayerName = "SOLLEVO-DIMS";
                        // With ReadJson's defaults, the colours are traced as follows: viewports 6
                        // + 1 = 7, dimensions 14 + 1 = 15 and title blocks 151 + 1 = 152.
                        elInfo.ColorNumber = vpIndex + 1;
                        elInfo.LayerName = "SOLLEVO-VP";
                    
                        tblInfo.LayerName = "SOLLEVO-TB";
                        tblInfo.ColorNumber = tbIndex + 1;

                        // The edited entries reach the settings only through these assignments and
                        // the SetExportLayerTable call that follows.
                        layerTb[clKey] = elInfo;
                        layerTb[dmKey] = dmInfo;
                        layerTb[vtKey] = tblInfo;
                        layerTb[tsKey] = tblInfo;
                        
                        exportOptions.SetExportLayerTable(layerTb);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }

                    // This runs whether or not the try succeeded, so the new setting is always
                    // stored with at least the options set before it.
                    DwgSettings.SetDWGExportOptions(exportOptions);
                    t.Commit();
                }
            }
        }
        
        /// <summary>
        /// Json.NET fills these public fields from the matching JSON property names. A property
        /// missing from the file leaves its field at the default, so a missing DimIndex gives 0 and
        /// a dimension colour of 1.
        /// </summary>
        public class GeneralSettingsData
        {
            public ExportUnit SeUnit;
            public int VpIndex;
            public int DimIndex;
            public int TbIndex;
        }
        
        /// <summary>
        /// Defaults are set first and then replaced by the file's values. A failure to read or
        /// parse the file leaves the defaults in place.
        /// </summary>
        public static void ReadJson(Document doc)
        {
            if (doc.DisplayUnitSystem == DisplayUnit.METRIC) targetUnit = ExportUnit.Millimeter;
            else targetUnit = ExportUnit.Inch;
            vpIndex = 6;
            dimIndex = 14;
            tbIndex = 151;

            // ReadJsonSettings
            try
            {
                string json = File.ReadAllText(QuateVik.Lib.CustomMn.AppFolder.GeneralSettings);
                var setting = JsonConvert.DeserializeObject<GeneralSettingsData>(json);
                // A file holding only null makes setting null, so this line throws before any
                // field is overwritten and the defaults stay.
                targetUnit = setting.SeUnit;
                vpIndex = setting.VpIndex;
                dimIndex = setting.DimIndex;
                tbIndex = setting.TbIndex;
            }
            catch (Exception)
            {
                // ignored
            }

        }
    }
}
