/*
 * Gathers a Revit document's drawing sheets, sheet sets and DWG export settings into a view model
 * for a WPF export window, and lets the user reorder the sheet list by drag and drop. The
 * constructor queries the active document once and fills the name lists, defaults and
 * AllViewsExtension, a sheet list sorted by sheet number that the Drop handler later rearranges in
 * place. BrowseSavePath stores the chosen output file in Pathx. WriteJson and ReadJson save and
 * restore a subset of the options through SavedOptions. Only ViewTitle, PercentFinish,
 * OpacityNumber, Pathx, Percent and Percent2 call OnPropertyChanged when set; the other properties
 * are plain auto-properties.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GongSolutions.Wpf.DragDrop;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.DataGrid;
using QuateVik.Lib.Others;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Element = Autodesk.Revit.DB.Element;
using System.Collections.ObjectModel;
using File = System.IO.File;


namespace QuateVik._1Layout
{
    /// <summary>
    /// Implements GongSolutions' IDropTarget so that a drag within the sheet grid moves an item
    /// inside AllViewsExtension instead of copying it.
    /// </summary>
    public class PribenexSheetsTo1DwgVm : ViewModelBase, IDropTarget
    {
        /// <summary>
        /// Non-template drawing sheets, collected by the constructor with the same query that fills
        /// AllSheetViews.
        /// </summary>
        public List<ViewSheet> AllView;
        public Application App;

        public bool ChangeLanguage;

        public Document Doc;


        /// <summary>
        /// Every ExportDWGSettings in the document; SettingList holds their names in the same
        /// order, and SelectedSL is one of those names.
        /// </summary>
        public List<ExportDWGSettings> DWGSettings;

        /// <summary>
        /// The constructor replaces this collection twice, and the last replacement is the sorted
        /// one.
        /// </summary>
        public ObservableCollection<ViewExtensionSheet> AllViewsExtension { get; set; } =
            new ObservableCollection<ViewExtensionSheet>();

        public List<ViewExtensionSheet> SelectedViewsExtension { get; set; } = new List<ViewExtensionSheet>();

        public List<string> SortedParaList { get; set; } = new List<string>();

        public bool AutoRunCad { get; set; } = true;
        public List<string> SheetSetList { get; set; } = new List<string>();

        /// <summary>
        /// Choices for SeLocation; the constructor selects the first, "Left".
        /// </summary>
        public List<string> ViewtitleLocations { get; set; } = new List<string> { "Left", "Middle", "Right" };

        public string NewSettingName { get; set; } = "New Setup 1";

        /// <summary>
        /// "All" stays first; the constructor appends each distinct paper size found on the sheets.
        /// </summary>
        public List<string> PaperSizeList { get; set; } = new List<string> { "All" };

        public BrowserOrganization OrgSchedule;
        public List<Parameter> Parameters;



        public UIApplication UiApp;

        public UIDocument UiDoc;

        public List<ViewSheetSet> ViewSheetSets;


        private double _percent;
        private string _percentFinish;
        private string _pathx;
        private bool _viewTitle;
        private double _percent2;


        private int _opacityNumber;
        private IDropTarget _dropTargetImplementation;

        /// <summary>
        /// Requires an open active document, because UiDoc.Document is read straight away.
        /// </summary>
        public PribenexSheetsTo1DwgVm(UIApplication uiApp)
        {
            UiApp = uiApp;
            App = uiApp.Application;
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc.Document;

            ViewSheetSets = new FilteredElementCollector(Doc)
                .OfClass(typeof(ViewSheetSet))
                .Cast<ViewSheetSet>()
                .ToList();


            foreach (var sheetset in ViewSheetSets)
            {
                SheetSetList.Add(sheetset.Name);
            }

            // Null when the document has no sheet sets, since FirstOrDefault returns null for an
            // empty list.
            SelectedSheetSet = SheetSetList.FirstOrDefault();

            DWGSettings = new FilteredElementCollector(Doc)
                .OfClass(typeof(ExportDWGSettings))
                .Cast<ExportDWGSettings>()
                .ToList();

            SettingList = DWGSettings
                .Select(settings => settings.Name)
                .ToList();

            // Null when the document has no DWG export settings.
            SelectedSL = SettingList.FirstOrDefault();


            SheetSymbol = true;
            SelectView = true;
            ViewTitle = true;

            // Keeps only non-template views whose type is DrawingSheet.
            AllView = new FilteredElementCollector(Doc)
                .OfClass(typeof(ViewSheet))
                .Cast<ViewSheet>()
                .Where(v => !v.IsTemplate && v.ViewType == ViewType.DrawingSheet)
                .ToList();


            Pathx = "Please select a file path!";
            TextNoteValue = 0;
            SeLocation = ViewtitleLocations.FirstOrDefault();
            OpacityNumber = 100;
            CombineText = true;
            DisableXref = true;
            NoAsIndicated = false;

            ChangeColorEntity = true;

            OpenFile = true;
            RunAcadSilent = true;
            OpenFile2 = true;
            AllViewsExtension = new ObservableCollection<ViewExtensionSheet>();
            AllSheetViews = new FilteredElementCollector(Doc)
                .OfClass(typeof(ViewSheet))
                .Cast<ViewSheet>()
                .Where(v => !v.IsTemplate && v.ViewType == ViewType.DrawingSheet)
                .ToList();
            // The three lists in sizesResult are read at each sheet's position in AllSheetViews,
            // so they must have the same order and length as AllSheetViews.
            var sizesResult = ViewTools.GetPaperSizeEachSheet(Doc, AllSheetViews);


            foreach (var v in AllSheetViews)
            {
                var paperSize = sizesResult.paperSize[AllSheetViews.IndexOf(v)];
                var sheetSizeWidth = sizesResult.sheetWidth[AllSheetViews.IndexOf(v)];
                var sheetSizeHeight = sizesResult.sheetHeight[AllSheetViews.IndexOf(v)];


                // PaperSizeList adds each size once after "All", however many sheets use it.
                if (!PaperSizeList.Contains(paperSize)) PaperSizeList.Add(paperSize);


                var viewExtension = new ViewExtensionSheet(v, paperSize, sheetSizeWidth, sheetSizeHeight);
                AllViewsExtension.Add(viewExtension);
            }

            // Sorts by the length of the sheet number first, so "A2" comes before "A10" and "A10"
            // before "A101". SemiNumericComparer only orders numbers of equal length.
            AllViewsExtension =
                new ObservableCollection<ViewExtensionSheet>(AllViewsExtension
                    .OrderBy(sheet => sheet.SheetNumber.Length)
                    .ThenBy(s => s.SheetNumber, new SemiNumericComparer())
                    .ToList());
        }


        public List<ViewSheet> AllSheetViews { get; set; }

        public string SePara { get; set; }
        public bool NoMerging { get; set; }
        public bool OpenFile2 { get; set; }


        /// <summary>
        /// Entering and leaving the grid needs no handling; all feedback comes from DragOver.
        /// </summary>
        public void DragEnter(IDropInfo dropInfo)

        {
        }

        /// <summary>
        /// Accepts every drag without checking its data, so Drop relies on the payload being a
        /// ViewExtensionSheet; with any other payload the cast throws InvalidCastException.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)

        {
            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;

            dropInfo.Effects = DragDropEffects.Move;
        }

        public void DragLeave(IDropInfo dropInfo)

        {
        }


        /// <summary>
        /// Example with five items: dragging index 1 to insert index 4 lowers the target to 3.
        /// After the removal, inserting at 3 places the item just before the item originally at
        /// index 4.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var source = (ViewExtensionSheet)dropInfo.Data;
            var destinationIndex = dropInfo.InsertIndex; // Index where the item will be dropped
            var sourceIndex = dropInfo.DragInfo.SourceIndex; // Index where the item was dragged from

            // An insert index past the end is treated as no move. An index equal to Count is
            // allowed: with 5 items and source 1 it becomes 4, which appends after the removal.
            if (destinationIndex > AllViewsExtension.Count)

            {
                destinationIndex = sourceIndex;
            }

            if (destinationIndex < 0)
            {
                destinationIndex = 0;
            }

            // Removing the source first shifts every later item up by one, so a target below the
            // source needs this correction.
            if (destinationIndex > sourceIndex)
            {
                destinationIndex--;
            }
            // Remove the item from its source position
            AllViewsExtension.RemoveAt(sourceIndex);

            // Insert the item at the target index
            AllViewsExtension.Insert(destinationIndex, source);
        }


        /// <summary>
        /// Returns true and sets Pathx only when the user confirms the dialog. On cancel Pathx
        /// keeps its previous value, initially the "Please select a file path!" prompt.
        /// </summary>
        public bool BrowseSavePath()
        {
            // Month, day and two-digit year with no separators, appended to the document title to
            // form the suggested file name.
            var date = DateTime.Now.ToString("MMddyy");
            var dlg = new Microsoft.Win32.SaveFileDialog();
            var path = Path.GetTempPath() + "\\FQUL";

            dlg.InitialDirectory = @Path.GetFullPath(path);
            dlg.Title = "Save DWG File";
            dlg.CheckFileExists = false;
            // The folder must already exist, but the file need not, so a new DWG name can be
            // typed.
            dlg.CheckPathExists = true;
            dlg.DefaultExt = "dwg";
            dlg.Filter = "DWG files (*.dwg)|*.dwg|All files (*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.FileName = Doc.Title + "_" + date;


            var dialogResult = dlg.ShowDialog();
            if (dialogResult == true)
            {
                Pathx = dlg.FileName;


                return true;
            }

            return false;
        }


        public List<string> CadPaths { get; set; }


        public string CadPath { get; set; }

        public List<string> SettingList { get; set; }
        public string SelectedSheetSet { get; set; }

        public string SeLocation { get; set; }

        public string SelectedSL { get; set; }

        public bool SelectView { get; set; }

        public bool ViewSet { get; set; }

        public bool SeVtPr { get; set; }

        public bool OpenFile { get; set; }


        public bool DisableXref { get; set; }

        public bool CombineText { get; set; }

        public bool ChangeColorEntity { get; set; }

        public bool HiddenViewport { get; set; }


        public bool RasterToOle { get; set; }


        /// <summary>
        /// Raises a change notification so the bound view-title controls update when the value
        /// changes in code.
        /// </summary>
        public bool ViewTitle
        {
            get => _viewTitle;

            set
            {
                _viewTitle = value;
                OnPropertyChanged("ViewTitle");
            }
        }

        public bool SheetSymbol { get; set; }


        public bool ExportSetting { get; set; }

        public bool BarOnTop { get; set; }


        public bool NoAsIndicated { get; set; }

        public string SheetNumber { get; set; }

        public string SheetName { get; set; }
        public string SheetScale { get; set; }
        public string ImagePath { get; set; }
        public string DirPath { get; set; }

        public string HintAcadVer { get; set; }
        public int SeFileName { get; set; }

        public bool SpeedExport { get; set; }
        /// <summary>
        /// PercentFinish, Percent and Percent2 call OnPropertyChanged on every set, unlike the
        /// auto-properties, so the window can update while these values change.
        /// </summary>
        public string PercentFinish
        {
            get => _percentFinish;

            set
            {
                _percentFinish = value;
                OnPropertyChanged("PercentFinish");
            }
        }

        public int TextNoteValue { get; set; }

        public int OpacityNumber
        {
            get => _opacityNumber;

            set
            {
                _opacityNumber = value;
                OnPropertyChanged("OpacityNumber");
            }
        }

        public string Pathx
        {
            get => _pathx;

            set
            {
                _pathx = value;
                OnPropertyChanged("Pathx");
            }
        }

        public double Percent
        {
            get => _percent;

            set
            {
                _percent = value;
                OnPropertyChanged("Percent");
            }
        }

        public double Percent2
        {
            get => _percent2;

            set
            {
                _percent2 = value;
                OnPropertyChanged("Percent2");
            }
        }

        public string SePaperSize { get; set; }

        public int SePortraitIndex { get; set; }

        public bool RunAcadVisible { get; set; }

        public bool RunAcadSilent { get; set; }


        /// <summary>
        /// Saves the options held in SavedOptions to AppFolder.OneLayoutFt as indented JSON.
        /// Options such as CombineText and RunAcadSilent are not written. Any failure while writing
        /// is swallowed, so the caller is never told whether the save happened.
        /// </summary>
        public void WriteJson()
        {
            try
            {
                // SelectedSheetSet, SeLocation, OpacityNumber, CombineText, RunAcadSilent and the
                // other settings not copied here are not saved.
                var data = new SavedOptions();
                data.SelectView = SelectView;
                data.ViewSet = ViewSet;
                data.OpenFile = OpenFile;
                data.Pathx = Pathx;
                data.SheetSymbol = SheetSymbol;
                data.SheetNumber = SheetNumber;
                data.SheetName = SheetName;
                data.SheetScale = SheetScale;
                data.ExportSetting = ExportSetting;

                data.TextNoteValue = TextNoteValue;
                data.SelectedSL = SelectedSL;
                data.BarOnTop = BarOnTop;
                data.DisableXref = DisableXref;

                data.NoAsIndicated = NoAsIndicated;

                data.DirPath = DirPath;
                data.SeFileName = SeFileName;
                data.SePortraitIndex = SePortraitIndex;

                var strJson = JsonConvert.SerializeObject(data, Formatting.Indented);

                // Replaces the whole file on every save rather than merging with earlier content.
                File.WriteAllText(AppFolder.OneLayoutFt, strJson);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Restores the options written by WriteJson. If the file is missing or unreadable, the
        /// exception is swallowed and the constructor defaults remain in place.
        /// </summary>
        public void ReadJson()
        {
            try
            {
                var getJson = File.ReadAllText(AppFolder.OneLayoutFt);

                // If the file holds the literal null, data is null and the next line throws; the
                // catch then leaves every property unchanged. A key missing from the file sets its
                // property to false, 0 or null, not to the constructor default.
                var data = JsonConvert.DeserializeObject<SavedOptions>(getJson);
                SelectView = data.SelectView;
                ViewSet = data.ViewSet;
                OpenFile = data.OpenFile;
                // Goes through the Pathx setter, so a restored path calls OnPropertyChanged.
                Pathx = data.Pathx;
                SheetSymbol = data.SheetSymbol;
                SheetNumber = data.SheetNumber;
                SheetScale = data.SheetScale;
                SheetName = data.SheetName;
                ExportSetting = data.ExportSetting;
                TextNoteValue = data.TextNoteValue;
                BarOnTop = data.BarOnTop;
                DisableXref = data.DisableXref;
                NoAsIndicated = data.NoAsIndicated;
                DirPath = data.DirPath;

                SeFileName = data.SeFileName;
                SePortraitIndex = data.SePortraitIndex;

                // The saved setting name is applied only if the current document still has a DWG
                // setting with that name; otherwise the first name chosen by the constructor
                // stays.
                if (SettingList.Contains(data.SelectedSL)) SelectedSL = data.SelectedSL;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Public fields named like the view model properties, so each JSON key matches the
        /// property it restores.
        /// </summary>
        public class SavedOptions
        {
            public bool BarOnTop;


            public string DirPath;

            public bool DisableXref;

            public bool ExportSetting;

            public bool NoAsIndicated;


            public bool OpenFile;

            public string Pathx;


            public int SeFileName;

            public string SelectedSL;


            public bool SelectView;

            public int SePortraitIndex;

            public string SheetName;

            public string SheetNumber;
            public string SheetScale;

            public bool SheetSymbol;


            public int TextNoteValue;


            public bool ViewSet;
        }
    }
}
