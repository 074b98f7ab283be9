using System;
using System.IO;
using System.Reflection;
using QuateVik.Lib.Auth;

namespace QuateVik.Lib.CustomMn
{
    /// <summary>
    /// Set root folder paths
    /// </summary>
    public class RootFolder
    {
        /// <summary>
        /// Create root folder details
        /// </summary>
        public RootFolder(){ }

        //-------------Root Folder--------------//
        protected static readonly string DocumentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// Must stay below DocumentFolder. Static fields initialise in source order, and reading it
        /// earlier would give null.
        /// </summary>
        protected static readonly DirectoryInfo QuateVikFolder = Directory.CreateDirectory(Path.Combine(DocumentFolder, "QuateVikRevit"));

        protected static DirectoryInfo AboutDirectoryInfo = Directory.CreateDirectory(Path.Combine(QuateVikFolder.FullName, @"About"));
        /// <summary>
        /// The assembly must carry an AssemblyTitle attribute. Its title names the per-app folder
        /// under QuateVikRevit.
        /// </summary>
        protected static string AppName = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;

    }
    /// <summary>
    /// Set file path to License Folders uses for this app
    /// </summary>
    public class LicenseFolders : RootFolder
    {
        /// <summary>
        /// Create file path to License Folders uses for this app
        /// </summary>
        public LicenseFolders() { }

        //--------License Folder------//
        public static readonly DirectoryInfo LicenseFolder = Directory.CreateDirectory(Path.Combine(AboutDirectoryInfo.FullName, @InitializeUtils.AppId));
        /// <summary>
        /// License and activation files sit in a subfolder named by the app id, while appId.json
        /// sits one level up in About.
        /// </summary>
        public static string LicenseFile = Path.Combine(LicenseFolder.FullName, @"VNkey.json");
        public static string ActivateOffline = Path.Combine(LicenseFolder.FullName, @"VNPeace.json");
        public static string GeneralLicense = Path.Combine(AboutDirectoryInfo.FullName, @"appId.json");
    }


    /// <summary>
    /// Set file path to App Folders uses for this app
    /// </summary>
    public class AppFolder : LicenseFolders
    {
        /// <summary>
        /// Create file path to App Folders uses for this app
        /// </summary>
        public AppFolder() { }

        /// <summary>
        /// One folder per add-in, named by the assembly title, so add-ins sharing the QuateVikRevit
        /// root keep separate settings.
        /// </summary>
        public static DirectoryInfo AppFolderInfo = Directory.CreateDirectory(Path.Combine(QuateVikFolder.FullName, AppName));

        public static string RateUsFile = Path.Combine(AppFolderInfo.FullName, @"rateus.json");
        public static string SheetListMem = Path.Combine(AppFolderInfo.FullName, @"SheetListMem.json");
        public static string OneLayoutFt = Path.Combine(AppFolderInfo.FullName, @"ExportDWG.json");
        public static string GeneralSettings = Path.Combine(AppFolderInfo.FullName, @"generalSet.json");
        public static string SheetListFile = Path.Combine(AppFolderInfo.FullName, @"SheetList.json");
    }
}
