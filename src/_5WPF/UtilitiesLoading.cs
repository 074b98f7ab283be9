using System.Threading;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Revit.UI;

namespace QuateVik._5WPF
{
    // ReSharper disable once PartialTypeWithSinglePart
    public class UtilitiesLoading
    {
        private static System.Threading.Thread thread;
        private static string _stt = "App Running";
        private static UIDocument UiDoc;

        private static void ShowSubForm()
        {
            var loadingWpf = new LoadingWpf();
            // UiDoc must be set before the thread starts; RunProgress assigns it first, and a null
            // document would throw here on the worker thread.
            var hwnd = UiDoc.Application.MainWindowHandle;
            new WindowInteropHelper(loadingWpf) { Owner = hwnd };

            loadingWpf.GuideText.Text = _stt;
            loadingWpf.Show();



            // Starts this thread's message loop. This message loop will run until the dispatcher is shutdown.
            Dispatcher.Run();
        }

        private static void RunThread()
        {
            thread = new Thread(ShowSubForm);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The uidoc argument is not used; the stored thread decides which loop is stopped.
        /// </summary>
        public static void StopProgress(UIDocument uidoc)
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

            // A loading window still open from an earlier call is closed before its thread
            // reference is replaced.
            StopProgress(uidoc);
            UiDoc = uidoc;
            _stt = stt;
            // Each call starts a new loading window on its own thread and replaces the stored
            // thread reference.
            RunThread();
        }
    }
}
