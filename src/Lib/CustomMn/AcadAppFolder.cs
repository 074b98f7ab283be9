using System.IO;

namespace QuateVik.Lib.CustomMn
{
    /// <summary>
    /// Set file path to Autocad Folders uses for this app
    /// </summary>
    public class AcadAppFolder : AppFolder
    {
        /// <summary>
        /// Create file path to Autocad Folders uses for this app
        /// </summary>
        public AcadAppFolder()
        {
        }

        /// <summary>
        /// Created when the type is first used, so every path below points into an existing
        /// MergeSheets folder. Creating a folder that already exists is harmless.
        /// </summary>
        private static readonly DirectoryInfo acaDirectoryInfo = Directory
                .CreateDirectory(Path.Combine(QuateVikFolder.FullName,
                        @"MergeSheets"));
        public static string AcadCmd = Path.Combine(acaDirectoryInfo.FullName, @"AutoAcadCmd.json");
        public static string MultilayoutsSet = Path.Combine(acaDirectoryInfo.FullName, @"AppSettings.json");
        public static string AcadCmdFile = Path.Combine(acaDirectoryInfo.FullName, @"acadCommand.scr");
        public static string AcadShortCut = Path.Combine(acaDirectoryInfo.FullName, @"acadShortcut.lnk");
    }
}
