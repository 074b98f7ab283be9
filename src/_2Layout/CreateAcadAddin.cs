/*
 * Installs an add-in bundle for the acad application by copying three resource files into a bundle
 * folder under the machine-wide ApplicationPlugins directory, and removes that bundle again.
 * Creating a CreateAcadAddin instance runs the install: it checks whether the bundle is already
 * complete and copies only if it is not. Removal first deals with running acad processes.
 * Windowless ones are killed, and while a windowed one remains the user is asked in a loop to
 * close it, open a page for a separate install, or postpone. TargetObject and SourceObject hold
 * the fixed target and source paths, and TargetObject.Folder creates the bundle directory every
 * time it is called.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using QuateVik.Lib.CustomMn;
using File = System.IO.File;

namespace QuateVik._2Layout
{
    public class CreateAcadAddin
    {
        /// <summary>
        /// Resolved once, when the class is first used; every TargetObject path is built from it.
        /// </summary>
        private static readonly string appFolder = Path
            .Combine(Environment
                    .GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"Autodesk\ApplicationPlugins");

        /// <summary>
        /// SourceObject reads its resources folder from this instance.
        /// </summary>
        private static readonly MNConstraint mnConstraint = new MNConstraint();

        /// <summary>
        /// The constructor does the whole install. The boolean from CopyObjects is not used, so a
        /// failed copy shows nothing. Exceptions raised outside CopyObjects reach the message box.
        /// </summary>
        public CreateAcadAddin()
        {
            try
            {
                if (CheckAcadAddinExist())
                {
                    return;
                }

                CopyObjects();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private static bool CopyObjects()
        {
            try
            {
                // Copying overwrites, so a bundle left incomplete by an earlier failure is completed
                // on the next run. Any failure returns false and leaves the files copied before it
                // in place.
                File.Copy(SourceObject.Dll, TargetObject.Dll, true);
                File.Copy(SourceObject.Json, TargetObject.Json, true);
                File.Copy(SourceObject.Pack, TargetObject.Pack, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Counts the bundle as complete only when the DLL exists and the folder holds at least
        /// three files of any name. For example, a folder with only the DLL and PackageContents.xml
        /// has 2 files, so this returns false and the constructor copies again. The last line is
        /// reached only when the DLL is missing, so it returns false there.
        /// </summary>
        public bool CheckAcadAddinExist()
        {
            if (File.Exists(TargetObject.Dll))
            {
                if (TargetObject.Folder().GetFiles().Length < 3)
                {
                    return false;
                }

                return true;
            }

            return File.Exists(TargetObject.Dll);
        }

        /// <summary>
        /// Windowless acad processes are killed first. The result therefore reflects instances left
        /// afterwards, normally those with a main window, plus any that outlived the ten-second
        /// wait.
        /// </summary>
        public static bool CheckAcadRunning()
        {
            var proc = Process.GetProcessesByName("acad");
            KillAcadBackgroundProcess(proc);
            return Process.GetProcessesByName("acad").Any();
        }

        /// <summary>
        /// A process with no main window handle is treated as background and killed. The method
        /// then polls once a second until no windowless acad remains. It gives up after 10 sleeps
        /// and returns either way, without reporting whether all of them exited.
        /// </summary>
        public static void KillAcadBackgroundProcess(Process[] processesByName)
        {
            foreach (var single in processesByName)
            {
                if (single.MainWindowHandle == IntPtr.Zero)
                {
                    single.Kill();
                }
            }

            int i = 0;
            while (Process.GetProcessesByName("acad")
                .Any(process => process.MainWindowHandle == IntPtr.Zero))
            {
                i++;
                Thread.Sleep(1000);
                if (i == 10)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Creates every subdirectory first so that File.Copy has a target folder, then copies
        /// every file with overwrite. Each target path is formed by replacing the sourcePath text
        /// with targetPath in the full path.
        /// </summary>
        private static void CopyFilesRecursively(string sourcePath, string targetPath)
        {
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*",
                         SearchOption.AllDirectories))
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));

            foreach (string newPath in Directory.GetFiles(sourcePath, "*.*",
                         SearchOption.AllDirectories))
                File.Copy(newPath, newPath.Replace(sourcePath, targetPath), true);
        }

        /// <summary>
        /// When the DLL is present, a running acad may have the bundle loaded, so deletion depends
        /// on the user's choices. Without the DLL, the folder is deleted with no acad check.
        /// </summary>
        public static void DeleteAcadAddinDir()
        {
            if (File.Exists(TargetObject.Dll))
            {
                // Option 2 opens the page and loops back to the dialog. Option 1 waits with
                // retries and then leaves the loop whether or not acad closed. Option 3 leaves the
                // loop at once.
                while (CheckAcadRunning())
                {
                    // With cancellation disallowed, the dialog can end only through one of the
                    // three command links.
                    TaskDialog dialog = new TaskDialog("WARNING!")
                    {
                        AllowCancellation = false,
                    };
                    dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Close AutoCAD and Retry");
                    dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "Install \"Merge RvSheets\" AutoCAD Plugin");
                    dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, "Remove later and do not close AutoCAD");
                    dialog.MainContent =
                        "Please close AutoCAD application, temporary Merge Sheets add-in is running.\nTo avoid this warning box, please install the separate AutoCAD add-in";

                    TaskDialogResult taskDialogResult = dialog.Show();

                    if (TaskDialogResult.CommandLink1.Equals(taskDialogResult))
                    {
                        // Each Retry runs CheckAcadRunning again, which also kills any new
                        // windowless processes; Cancel stops waiting.
                        while (CheckAcadRunning())
                        {
                            DialogResult resultDialogShow = MessageBox.Show(
                                "Wait for AutoCAD to close completely!", String.Empty, MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Warning);
                            if (resultDialogShow == DialogResult.Cancel)
                            {
                                break;
                            }
                        }

                        break;
                    }

                    if (TaskDialogResult.CommandLink2.Equals(taskDialogResult))
                    {
                        // Opens the install page through the shell. The loop then shows the dialog
                        // again if acad is still running.
                        Process.Start(
                            "https://www.sheetplugins.example/vn-apps/export-autocad");
                    }

                    if (TaskDialogResult.CommandLink3.Equals(taskDialogResult))
                    {
                        break;
                    }
                }

                // Deletes only when no acad process remains. Choosing option 3, or cancelling the
                // wait, with AutoCAD open leaves the folder in place.
                if (!CheckAcadRunning())
                {
                    TargetObject.Folder().Delete(true);
                }
            }
            else
            {
                if (TargetObject.Folder().Exists)
                {
                    TargetObject.Folder().Delete(true);
                }
            }
        }

        /// <summary>
        /// The static path fields are computed on first access to this class. Each initialiser
        /// calls Folder(), so touching any of them creates the bundle directory. Folder() returns a
        /// new DirectoryInfo on every call.
        /// </summary>
        public static class TargetObject
        {
            public static DirectoryInfo Folder() => Directory
                .CreateDirectory(Path.Combine(appFolder, @"QuatevikAddinCad.bundle"));

            public static readonly string Dll = Path
                .Combine(Folder().FullName, @"RvtSheetsToDWG.dll");

            public static readonly string Pack = Path
                .Combine(Folder().FullName, @"PackageContents.xml");

            public static readonly string Json = Path
                .Combine(Folder().FullName, @"Newtonsoft.Json.dll");
        }

        /// <summary>
        /// Two of these resource files are stored under other names and get their final names only
        /// from the matching TargetObject paths during CopyObjects.
        /// </summary>
        public static class SourceObject
        {
            public static readonly string Folder =
                Path.Combine(mnConstraint.ResourcesFolder, @"AcadAddin");

            public static readonly string Dll = Path.Combine(Folder, @"RvtSheetsToDWG.dll");
            public static readonly string Pack = Path.Combine(Folder, @"packCont.sollevo");
            public static readonly string Json = Path.Combine(Folder, @"json.sollevo");
        }
    }
}
