/*
 * Settings window for DWG export that binds to its own properties. It fills in defaults, overrides
 * them from the general settings JSON, and writes the whole set back when it closes or when a
 * banner image is picked. It also offers a plugin reset, a banner image picker that stores the
 * image in the app folder under a fixed name, and a font picker that opens a child window.
 * ReadJson assigns fields in order, so if it fails part way, the values already read stay and the
 * rest keep their defaults.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._5WPF;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.Others;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;

namespace QuateVik._3Setting
{
    public partial class OptimizeExportingWd : MetroWindow
    {
        /// <summary>
        /// The first entry is the default SeVs and is the value OptimizeExporting maps to hidden
        /// line.
        /// </summary>
        public List<string> VsList { get; set; } = new List<string>
            { "Hidden Line", "Wire Frame" };

        /// <summary>
        /// Holds every ExportUnit value in enum order. UnitList holds their names at the same
        /// indexes, and WriteJSon relies on that to map SeUnit back.
        /// </summary>
        private List<ExportUnit> _exportUnits;
        private List<ColorInfo> _colorInfos;
        /// <summary>
        /// These are filled only in WriteJSon, from the colour combo boxes.
        /// </summary>
        private int _vpIndex;
        private int _dimIndex;
        private int _tbIndex;

        public FontFamily CtFontFamily;
        public FontStretch CtFontStretch;
        public FontWeight CtFontWeight;
        public FontStyle CtFontStyle;

        private readonly MNConstraint sollevoConstraint = new MNConstraint();
        private string fileName;
        private string bannerPath;

        /// <summary>
        /// DestFileName is the full path of the stored banner image. The static NewName holds its
        /// fixed file name and stays set across window instances.
        /// </summary>
        public string DestFileName;
        public static string NewName;

        public OptimizeExportingWd(Document doc)
        {
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            DataContext = this;
            Icon = sollevoConstraint.IconWindow;

            MainWindow.Title = "DWG EXPORT SETTINGS - VER: " + InitializeUtils.AssemVersion;

            SeVs = VsList.FirstOrDefault();

            // The default-setup panel is hidden when the document already contains any DWG export
            // setup.
            if (new FilteredElementCollector(doc)
                .OfClass(typeof(ExportDWGSettings)).Any())
            {
                AppDefaultSetup.Visibility = System.Windows.Visibility.Collapsed;
            }

            _exportUnits = Enum.GetValues(typeof(ExportUnit)).Cast<ExportUnit>().ToList();
            UnitList = _exportUnits.ConvertAll(input => input.ToString());
            // The default unit is Inch for an imperial document and Millimeter otherwise, unless
            // the settings file overrides it.
            if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
            {
                SeUnit = ExportUnit.Inch.ToString();
            }
            else
            {
                SeUnit = ExportUnit.Millimeter.ToString();
            }

            // These starting colour indexes stand until ReadJson replaces them with the saved
            // ones.
            VpColor.cboboxColors.SelectedIndex = 6;
            DimColor.cboboxColors.SelectedIndex = 14;
            TbColor.cboboxColors.SelectedIndex = 151;

            LoadingText = "Loading...";
            ImageHeight = 50;
            ImageWidth = 50;

            ImageSourceCheck = false;
            CtFontSize = 25;

            try
            {
                ReadJson();
            }
            catch (Exception)
            {
            }
        }

        public bool ImportedElBl { get; set; }
        public bool VsBl { get; set; }
        public bool HatchBl { get; set; }
        public string SeVs { get; set; }
        public List<string> UnitList { get; set; }
        public string SeUnit { get; set; }
        public int CtFontSize { get; set; }

        public void ReadJson()
        {
            var allText = File.ReadAllText(AppFolder.GeneralSettings);
            var settings = JsonConvert.DeserializeObject<GeneralSettingsData>(allText);
            ImportedElBl = settings.ImportedElBl;
            VsBl = settings.VsBl;
            HatchBl = settings.HatchBl;
            SeVs = settings.SeVs;
            // The unit is stored as the enum and shown by its name, so that it matches an entry in
            // UnitList.
            SeUnit = settings.SeUnit.ToString();
            VpColor.cboboxColors.SelectedIndex = settings.VpIndex;
            DimColor.cboboxColors.SelectedIndex = settings.DimIndex;
            TbColor.cboboxColors.SelectedIndex = settings.TbIndex;
            LoadingText = settings.LoadingText;
            // Shows the name of the picked image, not the stored copy, whose name btnBrowse_Click
            // fixes.
            BannerPath.Text = settings.FileName;
            fileName = settings.FileName;
            ImageHeight = settings.ImageHeight;
            ImageWidth = settings.ImageWidth;
            DestFileName = settings.DestFileName;
            ImageSourceCheck = settings.ImageSourceCk;
            CtFontSize = settings.CtFontSize;
            CtFontFamily = settings.CtFontFamily;
            CtFontStretch = settings.CtFontStretch;
            CtFontWeight = settings.CtFontWeight;
            CtFontStyle = settings.CtFontStyle;
        }


        /// <summary>
        /// Rewrites the whole settings file. OptimizeExporting reads ImportedElBl, VsBl, HatchBl
        /// and SeVs from it by field name, so those names must match in both GeneralSettingsData
        /// classes.
        /// </summary>
        public void WriteJSon()
        {
            // The indexes are read at save time, so the file records whatever the combos show at
            // that moment.
            _vpIndex = VpColor.cboboxColors.SelectedIndex;
            _tbIndex = TbColor.cboboxColors.SelectedIndex;
            _dimIndex = DimColor.cboboxColors.SelectedIndex;

            var settings = new GeneralSettingsData();
            settings.ImportedElBl = ImportedElBl;
            settings.VsBl = VsBl;
            settings.HatchBl = HatchBl;
            settings.SeVs = SeVs;
            // The name is mapped back through its position. For example, "Millimeter" gives its
            // index in UnitList, and _exportUnits at that index is ExportUnit.Millimeter. A name
            // not in UnitList gives -1, and the indexer throws.
            settings.SeUnit = _exportUnits[UnitList.IndexOf(SeUnit)];
            settings.VpIndex = _vpIndex;
            settings.TbIndex = _tbIndex;
            settings.DimIndex = _dimIndex;
            settings.LoadingText = LoadingText;
            settings.bannerPath = DestFileName;
            settings.FileName = fileName;
            settings.ImageHeight = ImageHeight;
            settings.ImageWidth = ImageWidth;
            settings.DestFileName = DestFileName;
            settings.ImageSourceCk = ImageSourceCheck;
            settings.CtFontFamily = CtFontFamily;
            settings.CtFontWeight = CtFontWeight;
            settings.CtFontStretch = CtFontStretch;
            settings.CtFontStyle = CtFontStyle;
            settings.CtFontSize = CtFontSize;

            var json = JsonConvert.SerializeObject(settings, Formatting.Indented);
            // The file is overwritten, so any key not in GeneralSettingsData is dropped.
            File.WriteAllText(AppFolder.GeneralSettings, json);
        }


        /// <summary>
        /// Every close saves, including the close triggered by a reset or by a font-picker error.
        /// </summary>
        private void GeneralSettingsWD_OnClosed(object sender, EventArgs e)
        {
            WriteJSon();
        }

        private void ResetData_btn(object sender, System.Windows.RoutedEventArgs e)
        {
            TaskDialog dialog = new TaskDialog("RESET PLUGIN DATA!")
            {
                AllowCancellation = true,
            };
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Reset Plugin");
            dialog.MainContent =
                "All notification settings and preferences will be reset to default";

            TaskDialogResult tResult = dialog.Show();

            if (TaskDialogResult.CommandLink1.Equals(tResult))
            {
                // Close raises Closed, which saves the settings, before ClearContentSaveFiles is
                // created.
                Close();
                new ClearContentSaveFiles(true);
            }
        }

        public int ImageHeight { get; set; }
        public int ImageWidth { get; set; }
        public string LoadingText { get; set; }
        public bool ImageSourceCheck { get; set; }

        private void btnBrowse_Click(object sender,
            System.Windows.RoutedEventArgs e)
        {
            // The picked image is copied into the app folder under its own name and then renamed
            // to a fixed name. For example, logo.png ends up as QuateVik.png.
            var browse = new BrowseSavePath().BrowseOpenImg(false);
            // If the browse dialog returns false, nothing changes.
            if (browse)
            {
                fileName = System.IO.Path.GetFileName(BrowseSavePath.PathX);
                BannerPath.Text = fileName;

                bannerPath = Path.Combine(AppFolder.AppFolderInfo.FullName, fileName);

                File.Copy(BrowseSavePath.PathX, bannerPath, true);

                string ext = System.IO.Path.GetExtension(bannerPath);

                // The stored name keeps the picked extension; for example, a .jpg image becomes
                // QuateVik.jpg.
                NewName = "QuateVik" + ext;
                DestFileName = Path.Combine(AppFolder.AppFolderInfo.FullName, NewName);

                //Nếu file tồn tại thì hủy file để lưu cái mói
                if (File.Exists(DestFileName))
                {
                    try
                    {
                        File.Delete(DestFileName);
                    }
                    catch (Exception exception)
                    {
                        System.Windows.MessageBox.Show(exception.Message);
                        return;
                    }
                }

                File.Move(bannerPath, DestFileName);

                // Saves at once; the close handler saves again later.
                WriteJSon();
            }
        }

        /// <summary>
        /// The four font values are copied from ChangeFont after its dialog returns, however it was
        /// closed. Any exception shows an error and closes this window, and the Closed handler then
        /// saves the settings.
        /// </summary>
        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ChangeFont changeFont = new ChangeFont();
                changeFont.Owner = MainWindow;
                changeFont.ShowDialog();

                CtFontFamily = changeFont.CtFontFamily;
                CtFontStretch = changeFont.CtFontStretch;
                CtFontStyle = changeFont.CtFontStyle;
                CtFontWeight = changeFont.CtFontWeight;
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, string.Empty,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                Close();
                return;
            }
        }

        /// <summary>
        /// This is the shape of the settings file, and field names are the JSON keys.
        /// OptimizeExporting.GeneralSettingsData reads the first four fields back under the same
        /// names.
        /// </summary>
        public class GeneralSettingsData
        {
            public bool ImportedElBl;
            public bool VsBl;
            public bool HatchBl;
            public string SeVs;
            public ExportUnit SeUnit;
            public int VpIndex;
            public int DimIndex;
            public int TbIndex;
            public string LoadingText;
            public string bannerPath;
            public string FileName;
            public bool ImageSourceCk;
            public int ImageHeight;
            public int ImageWidth;
            public string DestFileName;
            public int CtFontSize;
            public FontFamily CtFontFamily;
            public FontStretch CtFontStretch;
            public FontWeight CtFontWeight;
            public FontStyle CtFontStyle;
        }
    }
}
