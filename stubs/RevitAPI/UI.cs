// Stand-in for the Revit API's Autodesk.Revit.UI (RevitAPIUI.dll), which can't be had here: the
// command and application interfaces, the user interface session that a command gets, a posted
// command that is printed, and a task dialog that prints its text and command links and reads the
// number of the chosen link from standard input.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
        Failed,
        Cancelled
    }

    public enum PostableCommand
    {
        DWGExportSetup = 1
    }

    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001,
        CommandLink2,
        CommandLink3
    }

    /// <summary>No link chosen gives the unnamed value 0.</summary>
    public enum TaskDialogResult
    {
        CommandLink1 = 1001,
        CommandLink2,
        CommandLink3
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class UIControlledApplication
    {
    }

    public class ElementSet
    {
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    public class RevitCommandId
    {
        private RevitCommandId(PostableCommand command)
        {
            Command = command;
        }

        public PostableCommand Command { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand command) => new RevitCommandId(command);
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application)
        {
            Application = application;
        }

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; set; }
        public IntPtr MainWindowHandle => IntPtr.Zero;

        /// <summary>Revit runs a posted command after the add-in returns; here it is printed.</summary>
        public void PostCommand(RevitCommandId commandId) => Console.WriteLine("Posted command: " + commandId.Command);

        public UIDocument OpenAndActivateDocument(ModelPath modelPath, OpenOptions options, bool detachAndPrompt) =>
            ActiveUIDocument = new UIDocument(this, Application.OpenDocumentFile(modelPath, options));
    }

    public class UIDocument
    {
        public UIDocument(UIApplication application, Document document)
        {
            Application = application;
            Document = document;
        }

        public UIApplication Application { get; }
        public Document Document { get; }
        public Selection Selection { get; } = new Selection();
    }

    /// <summary>Nothing is selected in the stand-in model.</summary>
    public class Selection
    {
        public ICollection<ElementId> GetElementIds() => new List<ElementId>();
    }

    public class TaskDialog
    {
        private readonly string _title;
        private readonly List<(TaskDialogCommandLinkId id, string text)> _links = new List<(TaskDialogCommandLinkId, string)>();

        public TaskDialog(string title)
        {
            _title = title;
        }

        public bool AllowCancellation { get; set; }
        public string MainContent { get; set; }

        public void AddCommandLink(TaskDialogCommandLinkId id, string text) => _links.Add((id, text));

        public TaskDialogResult Show()
        {
            Console.WriteLine(_title);
            Console.WriteLine(MainContent);
            for (var i = 0; i < _links.Count; i++) Console.WriteLine("  " + (i + 1) + ". " + _links[i].text);
            var answer = Console.ReadLine();
            return int.TryParse(answer, out var chosen) && chosen >= 1 && chosen <= _links.Count
                ? (TaskDialogResult)_links[chosen - 1].id
                : 0;
        }
    }
}
