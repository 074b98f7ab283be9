// Stand-in for the Revit API's Autodesk.Revit.ApplicationServices and Autodesk.Revit.Attributes,
// which can't be had here: the session, which knows its user and the models it can open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Application(string username)
        {
            Username = username;
        }

        public string Username { get; }

        /// <summary>The models this session can open, by their path.</summary>
        public List<Document> Documents { get; } = new List<Document>();

        public Document OpenDocumentFile(ModelPath modelPath, OpenOptions options) =>
            Documents.FirstOrDefault(d => string.Equals(d.PathName, modelPath.UserVisiblePath, StringComparison.OrdinalIgnoreCase))
            ?? throw new FileNotFoundException("No model at this path.", modelPath.UserVisiblePath);
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
