/*
 * Builds, per instance, the names and absolute paths of the add-in's bundled resources, all
 * relative to the folder that holds the executing assembly. The constructor fills every public
 * field and also loads the window icon as a bitmap, so each new instance repeats that path work
 * and image load.
 */
using System;
using System.IO;
using System.Reflection;
using QuateVik.Lib.Auth;

namespace QuateVik.Lib.CustomMn
{
    /// <summary>
    /// Generate file paths related to the add-in resources
    /// </summary>
    public class MNConstraint
    {
        /// <summary>
        /// Constructure to create the path of related file.
        /// </summary>
        public MNConstraint()
        {
            RibbonName = @"LanvoRo";
            Icon16x16 = @"QuateVik16x16.png";
            Icon32x32 = @"QuateVik32x32.png";
            IconWindowICO = @"About.ico";
            Other32x32 = @"Other32x32.png";
            Other16x16 = @"Other16x16.png";
            // Every other folder field derives from this one, so it must be set before them.
            ContentsFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Relies on RibbonName already being assigned above; moving this line earlier would
            // leave the name part null in the caption.
            MessageBoxCaption = RibbonName + @" - Effective Add-ins for Autodesk Revit";
            ResourcesFolder = Path.Combine(ContentsFolder, @"Resources");
            SettingFolder = Path.Combine(ResourcesFolder, @"Setting");
            HelperPath = @"https://apps.autodesk.com/RVT/en/Detail/HelpDoc?appId=" + InitializeUtils.AppId + "&appLang=en&os=Win64";
            ImageFolder = Path.Combine(ResourcesFolder, @"Image");
            // Depends on ImageFolder from the previous line; the result is an absolute path
            // because ContentsFolder comes from the assembly location.
            iconWindowPath = Path.Combine(ImageFolder, IconWindowICO);
            iconWindowUri = new Uri(iconWindowPath, UriKind.Absolute);
            IconWindow = new System.Windows.Media.Imaging.BitmapImage(iconWindowUri);
            DllFolder = ContentsFolder;
        }

        //-------public-------//
        public string RibbonName;
        public string ContentsFolder;
        public string ResourcesFolder;
        public string ImageFolder;
        public string SettingFolder;
        public string DllFolder;
        public string MessageBoxCaption;

        //-------Image-------//
        public string Icon16x16;
        public string Icon32x32;
        public string Other32x32;
        public string Other16x16;
        public string IconWindowICO;

        public string iconWindowPath;
        public Uri iconWindowUri;

        public System.Windows.Media.Imaging.BitmapImage IconWindow;

        public string HelperPath;
    }
}
