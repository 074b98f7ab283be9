using System.Threading;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Revit.UI;
using QuateVik._2Layout;
using QuateVik.Lib.Auth;
using QuateVik.Lib.Others;

namespace QuateVik._5WPF
{
    // ReSharper disable once PartialTypeWithSinglePart
    public class UtilitiesPaidApp
    {
        private static string _stt = "App Running";
        private static UIDocument UiDoc;
        /// <summary>
        /// The progress window's thread, which both progress methods start; starting a new one
        /// overwrites it, so StopProgress only reaches the most recent one.
        /// </summary>
        private static Thread thread;

        public static void StopProgress()
        {
            // The thread makes its dispatcher when it creates the window, so a stop that comes
            // sooner waits for it.
            SpinWait.SpinUntil(() => thread?.IsAlive != true || Dispatcher.FromThread(thread) != null);
            // Be sure to invoke the shutdown on the correct thread (the one that started the run), else
            // it won't do anything.
            Dispatcher.FromThread(thread)?.InvokeShutdown();
        }

        public static void RunProgress(UIDocument uidoc, string stt = "App Running")
        {
            // A progress window still open from an earlier call is closed before its thread
            // reference is replaced.
            StopProgress();
            UiDoc = uidoc;
            _stt = stt;
            RunProgressThread();
        }

        // ReSharper disable once UnusedMember.Global
        public static void RunAndStopProgress(UIDocument uidoc, int milliseconds, string stt = "App Running")
        {
            UiDoc = uidoc;
            _stt = stt;
            RunProgressThread();
            Thread.Sleep(milliseconds);
            StopProgress();
        }

        private static void ShowProgressBarForm()
        {
            var progressBarWd = new ProgressBarWd();
            progressBarWd.TextRunning.Text = _stt;
            // With no Revit window to own it, Topmost keeps the progress window visible.
            if (UiDoc != null)
            {
                var hwnd = UiDoc.Application.MainWindowHandle;
                new WindowInteropHelper(progressBarWd) { Owner = hwnd }; //A revit element of type System.IntPtr
            }
            else
            {
                progressBarWd.Topmost = true;

            }
            
            
            // Show our window
            progressBarWd.Show();

            // Starts this thread's message loop. This message loop will run until the dispatcher is shutdown.
            Dispatcher.Run();
        }

        private static void RunProgressThread()
        {
            thread = new Thread(ShowProgressBarForm);
            // WPF windows must be created on an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            // Background threads do not keep the process alive when Revit exits.
            thread.IsBackground = true;
            thread.Start();
        }


        public static void FinishApp()
        {
            RunThread();
        }

        private static void ShowSubForm()
        {
            // After the version check, the loop keeps the thread alive for the notice it opened,
            // and ends when the notice closes; without a notice there is no loop.
            var notice = CheckVersionCmd.CheckVersion();
            if (notice == null) return;
            notice.Closed += (sender, e) => notice.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);

            // Starts this thread's message loop. This message loop will run until the dispatcher is shutdown.
            Dispatcher.Run();
        }

        private static void RunThread()
        {
            // Its own thread, so the progress window's thread reference is kept.
            var versionThread = new Thread(ShowSubForm);
            versionThread.SetApartmentState(ApartmentState.STA);
            versionThread.IsBackground = true;
            versionThread.Start();
        }
    }
}
