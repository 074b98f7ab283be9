/*
 * A splash window that starts with the app icon. If a general settings JSON file turns on a custom
 * image that exists on disk, it shows that image at the stored size, with the stored loading text
 * and font. ReadJson copies the file's values into the public fields, which the constructor then
 * applies. Any failure while reading or applying them is swallowed, so the window still opens.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Annotations;
using QuateVik.Lib.CustomMn;
using Newtonsoft.Json;
using Image = System.Windows.Controls.Image;

namespace QuateVik._5WPF
{
    public partial class WelcomeWpf : INotifyPropertyChanged
    {
        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        /// <summary>
        /// Filled by ReadJson from the matching GeneralSettingsData fields; ImageSourceCheck comes
        /// from ImageSourceCk.
        /// </summary>
        public bool ImageSourceCheck;
        public string DestFileName;
        public int ImageHeight;
        public int ImageWidth;
        public string LoadingText;
        public int CtFontSize;
        public FontFamily CtFontFamily;
        public FontStretch CtFontStretch;
        public FontWeight CtFontWeight;
        public FontStyle CtFontStyle;

        /// <summary>
        /// Shape the settings JSON is deserialised into. A value missing from the file keeps its
        /// type's default, such as 0 for the image height.
        /// </summary>
        public class GeneralSettingsData
        {
            public string LoadingText;
            public bool ImageSourceCk;
            public int ImageHeight;
            public int ImageWidth;
            public string DestFileName;
            public FontFamily CtFontFamily;
            public FontStretch CtFontStretch;
            public FontWeight CtFontWeight;
            public FontStyle CtFontStyle;
            public int CtFontSize;
        }
        public WelcomeWpf()
        {
            InitializeComponent();
            // Set before the try, so the default icon remains when reading or applying the
            // settings throws.
            LoadingImage.Source =
                new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.Combine(sollevoConstraint.ImageFolder, "Icon app.png")));
            try
            {

                ReadJson();

                // The flag and the file are both needed; a path to a missing file falls back to
                // the default icon.
                if (File.Exists(DestFileName) && ImageSourceCheck)
                {
                    LoadingImage.Source =
                        new System.Windows.Media.Imaging.BitmapImage(new Uri(DestFileName));
                    // The stored sizes are applied as they are, so a height of 0 read from the
                    // file leaves the image with no height.
                    LoadingImage.Height = ImageHeight;
                    LoadingImage.Width = ImageWidth;

                    GuideText.Text = LoadingText;
                    GuideText.FontFamily = CtFontFamily;
                    GuideText.FontStyle = CtFontStyle;
                    GuideText.FontStretch = CtFontStretch;
                    GuideText.FontWeight = CtFontWeight;
                    GuideText.FontSize = CtFontSize;
                }
                else
                {
                    LoadingImage.Source =
                        new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.Combine(sollevoConstraint.ImageFolder, "Icon app.png")));
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }

        public void ReadJson()
        {
            // AppFolder.GeneralSettings gives the path. If the file is missing, ReadAllText
            // throws, and the constructor catches that and keeps the default icon.
            var jsonString = File.ReadAllText(AppFolder.GeneralSettings);
            // Deserialises into GeneralSettingsData; a null result, for instance from a file
            // containing only "null", throws on the next line and is caught by the constructor.
            var settings = JsonConvert.DeserializeObject<GeneralSettingsData>(jsonString);

            LoadingText = settings.LoadingText;
            ImageHeight = settings.ImageHeight;
            ImageWidth = settings.ImageWidth;
            DestFileName = settings.DestFileName;
            ImageSourceCheck = settings.ImageSourceCk;
            CtFontFamily = settings.CtFontFamily;
            CtFontStretch = settings.CtFontStretch;
            CtFontStyle = settings.CtFontStyle;
            CtFontWeight = settings.CtFontWeight;
            CtFontSize = settings.CtFontSize;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
