/*
 * Starts AutoCAD through COM on its own STA background thread as soon as an instance is built, and
 * sends the stored command string to AutoCAD's active document. The constructor stores the options
 * and starts the thread, whose entry method picks silent or visible mode from _silent. Silent mode
 * keeps AutoCAD hidden, saves the active document to _filePath, then either shows AutoCAD or opens
 * the file's folder and quits AutoCAD. Visible mode shows AutoCAD before sending the command. If
 * the outer step throws, RestartAcad kills the acad processes, asks the user, and on confirmation
 * retries the same mode, which can repeat for as long as the user keeps confirming.
 */
namespace QuateVik._2Layout
{
    public class RunAutoCadBg
    {
        private ProgressBarWd progressBarWd;

        private readonly QuateVik.Lib.CustomMn.MNConstraint mnConstraint = new QuateVik.Lib.CustomMn.MNConstraint();

        /// <summary>
        /// Command text given to SendCommand in both modes.
        /// </summary>
        private string _commandAcad;

        private bool _silent;

        /// <summary>
        /// Read only in silent mode: true shows AutoCAD after saving, false opens the folder and
        /// quits AutoCAD.
        /// </summary>
        private bool _openFile;

        /// <summary>
        /// Target of SaveAs in silent mode; its directory is what gets opened when _openFile is
        /// false.
        /// </summary>
        private string _filePath;

        public RunAutoCadBg(bool openFile, string filePath, string commandAcad, bool silent)
        {
            this._filePath = filePath;
            this._openFile = openFile;
            this._commandAcad = commandAcad;
            this._silent = silent;
            // The constructor returns right after the thread starts, so the caller does not wait
            // for AutoCAD.
            this.RunThreadAcadSilent();
        }

        private void RunAcadVisible()
        {
            QuateVik._5WPF.LoadingWpf loadingWpf = new QuateVik._5WPF.LoadingWpf();
            try
            {
                loadingWpf.GuideText.Text = "AutoCAD starting...!";
                loadingWpf.Show();
                // Creates the COM object for this CLSID and casts it to AcadApplication.
                Autodesk.AutoCAD.Interop.AcadApplication applicationRunning = (Autodesk.AutoCAD.Interop.AcadApplication)System.Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new System.Guid("8B4929F8-076F-4AEC-AFEE-8928747B7AE3")));
                // Made visible before the command is sent, so the user watches it run.
                applicationRunning.Visible = true;
                loadingWpf.Close();
                try
                {
                    var acDoc = applicationRunning.Documents.Application.ActiveDocument;
                    acDoc.SendCommand(this._commandAcad);
                }
                catch (System.Exception)
                {
                    // A failure after AutoCAD has started only shows this message; it does not
                    // lead to a restart.
                    System.Windows.Forms.MessageBox.Show("The progress is stopped!" + "\n" + "Please try again!", "We are sorry :(", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (System.Exception)
            {
                // The loading window is closed here too, because this catch can be reached before
                // the close above runs.
                loadingWpf.Close();
                this.RestartAcad();
            }
        }

        private void RunAcadSilent()
        {
            QuateVik._5WPF.LoadingWpf loadingWpf = new QuateVik._5WPF.LoadingWpf();
            try
            {
                loadingWpf.GuideText.Text = "Silent Mode starting...!";
                loadingWpf.GuideText.FontSize = 12;
                loadingWpf.GuideText.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(500);
                loadingWpf.GuideText.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                loadingWpf.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                loadingWpf.Top = 0;
                loadingWpf.Left = 0;
                loadingWpf.Show();
                // Visible is left unset here, so the command runs in a hidden instance.
                Autodesk.AutoCAD.Interop.AcadApplication applicationRunning = (Autodesk.AutoCAD.Interop.AcadApplication)System.Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new System.Guid("8B4929F8-076F-4AEC-AFEE-8928747B7AE3")));
                loadingWpf.Close();
                try
                {
                    var acDoc = applicationRunning.Documents.Application.ActiveDocument;
                    acDoc.SendCommand(this._commandAcad);
                    // SaveAs comes after SendCommand, so the saved file holds what the command
                    // produced.
                    acDoc.SaveAs(this._filePath);
                    if (this._openFile)
                    {
                        applicationRunning.Visible = true;
                    }
                    else
                    {
                        // Passing a directory path to Process.Start opens that folder in the
                        // shell.
                        System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(this._filePath));
                        applicationRunning.Quit();
                    }
                }
                catch (System.Exception)
                {
                    System.Windows.Forms.MessageBox.Show("The progress is stopped!" + "\n" + "Please try again!", "We are sorry :(", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            catch (System.Exception)
            {
                loadingWpf.Close();
                this.RestartAcad();
            }
        }


        private void RestartAcad()
        {
            // Every process named acad is handed to KillAcadBackgroundProcess before the retry.
            QuateVik._2Layout.CreateAcadAddin.KillAcadBackgroundProcess(System.Diagnostics.Process.GetProcessesByName("acad"));
            QuateVik._5WPF.WarningDialogueAcad warningDialogueACad = new QuateVik._5WPF.WarningDialogueAcad();
            // ShowDialog returns a nullable bool; only true retries, while false or null ends
            // without starting AutoCAD.
            if (warningDialogueACad.ShowDialog() == true)
            {
                if (this._silent)
                {
                    this.RunAcadSilent();
                }
                else
                {
                    this.RunAcadVisible();
                }
            }
        }

        /// <summary>
        /// Entry point of the worker thread. _silent decides the mode, here and on a restart.
        /// </summary>
        private void ShowSubAcadSilent()
        {
            if (this._silent)
            {
                this.RunAcadSilent();
            }
            else
            {
                this.RunAcadVisible();
            }

            // Runs what the WPF windows created here still have queued, then ends the loop, so the
            // thread ends too.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Background);
            System.Windows.Threading.Dispatcher.Run();
        }

        private void RunThreadAcadSilent()
        {
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(this.ShowSubAcadSilent));
            // WPF windows need an STA thread, and the loading and warning windows are created on
            // this thread.
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            // As a background thread it does not keep the host process running once its foreground
            // threads end.
            t.IsBackground = true;
            // Start the thread.
            t.Start();
        }
    }
}
