// Stand-in for the Revit API's Autodesk.Revit.DB, which can't be had here. Revit is a CAD host, so
// this is a plain in-memory model that lets the add-in's code run: documents holding elements (sheets
// with their parameters and placed views, title blocks, sheet sets, DWG export settings with their
// options and layer tables, imported CAD, fill patterns), a collector over them, transactions that a
// change to the model needs, and an export that writes, per call, a text description of what it was
// asked to export. Add, Categories and the constructors are how a host (or a test) fills a document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        VIEWPORT_SHEET_NUMBER,
        SHEET_WIDTH,
        SHEET_HEIGHT
    }

    public enum BuiltInCategory
    {
        OST_TitleBlocks = 1
    }

    public enum ViewType
    {
        DrawingSheet = 1
    }

    public enum DisplayStyle
    {
        HLR = 1,
        Wireframe
    }

    public enum DisplayUnit
    {
        METRIC,
        IMPERIAL
    }

    public enum ExportUnit
    {
        Millimeter,
        Centimeter,
        Meter,
        Inch
    }

    public enum TextTreatment
    {
        Approximate = 1
    }

    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => other is not null && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
    }

    public class Definition
    {
        public Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Parameter
    {
        private readonly object _value;

        public Parameter(string name, object value, bool isReadOnly = false, BuiltInParameter? builtIn = null)
        {
            Definition = new Definition(name);
            _value = value;
            IsReadOnly = isReadOnly;
            BuiltIn = builtIn;
        }

        public Definition Definition { get; }
        public bool IsReadOnly { get; }
        public BuiltInParameter? BuiltIn { get; }
        public string AsString() => _value as string;
        public double AsDouble() => _value is double d ? d : 0;
    }

    public class ParameterSet : IEnumerable
    {
        internal readonly List<Parameter> Items = new List<Parameter>();
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class Element
    {
        public Element(string name = null)
        {
            Name = name;
        }

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public string Name { get; set; }
        public ParameterSet Parameters { get; } = new ParameterSet();

        /// <summary>The view that owns this element (a title block's sheet), or null.</summary>
        public ElementId OwnerViewId { get; set; }

        public BuiltInCategory? Category { get; set; }

        public Element AddParameter(Parameter parameter)
        {
            Parameters.Items.Add(parameter);
            return this;
        }

        public Parameter get_Parameter(BuiltInParameter builtIn) =>
            Parameters.Items.FirstOrDefault(p => p.BuiltIn == builtIn);

        public Parameter get_Parameter(Definition definition) =>
            Parameters.Items.FirstOrDefault(p => p.Definition.Name == definition.Name);
    }

    public class View : Element
    {
        private DisplayStyle _displayStyle;

        public View(string name = null) : base(name)
        {
        }

        public ViewType ViewType { get; set; }
        public bool IsTemplate { get; set; }

        public DisplayStyle DisplayStyle
        {
            get => _displayStyle;
            set
            {
                Document?.CheckModifiable();
                _displayStyle = value;
            }
        }
    }

    public class ViewSheet : View
    {
        private readonly HashSet<ElementId> _placedViews = new HashSet<ElementId>();

        public ViewSheet(string sheetNumber, string name) : base(name)
        {
            SheetNumber = sheetNumber;
            ViewType = ViewType.DrawingSheet;
            AddParameter(new Parameter("Sheet Number", sheetNumber));
            AddParameter(new Parameter("Sheet Name", name));
        }

        public string SheetNumber { get; }
        public bool CanBePrinted { get; set; } = true;

        /// <summary>Places a view of the same document on this sheet.</summary>
        public void PlaceView(View view)
        {
            _placedViews.Add(view.Id);
            view.AddParameter(new Parameter("Sheet Number", SheetNumber, true, BuiltInParameter.VIEWPORT_SHEET_NUMBER));
        }

        public ISet<ElementId> GetAllPlacedViews() => new HashSet<ElementId>(_placedViews);
    }

    /// <summary>A placed family; a title block when its category is OST_TitleBlocks.</summary>
    public class FamilyInstance : Element
    {
        public FamilyInstance(string typeName) : base(typeName)
        {
        }
    }

    public class ImportInstance : Element
    {
        public ImportInstance(string name) : base(name)
        {
        }
    }

    public class FillPatternElement : Element
    {
        public FillPatternElement(string name) : base(name)
        {
        }
    }

    public class ViewSet : IEnumerable
    {
        private readonly List<View> _views = new List<View>();
        public bool Insert(View view)
        {
            _views.Add(view);
            return true;
        }

        public IEnumerator GetEnumerator() => _views.GetEnumerator();
    }

    public class ViewSheetSet : Element
    {
        public ViewSheetSet(string name) : base(name)
        {
        }

        public ViewSet Views { get; } = new ViewSet();
    }

    public class BrowserOrganization : Element
    {
    }

    public class ExportLayerKey : IEquatable<ExportLayerKey>
    {
        public ExportLayerKey(string categoryName, string subCategoryName)
        {
            CategoryName = categoryName;
            SubCategoryName = subCategoryName ?? string.Empty;
        }

        public string CategoryName { get; }
        public string SubCategoryName { get; }

        public bool Equals(ExportLayerKey other) => other is not null &&
            other.CategoryName == CategoryName && other.SubCategoryName == SubCategoryName;
        public override bool Equals(object obj) => Equals(obj as ExportLayerKey);
        public override int GetHashCode() => (CategoryName + "\t" + SubCategoryName).GetHashCode();
    }

    public class ExportLayerInfo
    {
        public string LayerName { get; set; }
        public int ColorNumber { get; set; }
        public string CutLayerName { get; set; }
        public int CutColorNumber { get; set; }

        internal ExportLayerInfo Copy() => (ExportLayerInfo)MemberwiseClone();
    }

    /// <summary>
    /// Layers by category and subcategory name, in the order they were added. Like the options that
    /// hold it, it hands out and takes copies.
    /// </summary>
    public class ExportLayerTable
    {
        private readonly List<ExportLayerKey> _keys = new List<ExportLayerKey>();
        private readonly Dictionary<ExportLayerKey, ExportLayerInfo> _layers = new Dictionary<ExportLayerKey, ExportLayerInfo>();

        public IList<ExportLayerKey> GetKeys() => _keys.ToList();

        public ExportLayerInfo this[ExportLayerKey key]
        {
            get => _layers[key].Copy();
            set
            {
                if (!_layers.ContainsKey(key)) _keys.Add(key);
                _layers[key] = value.Copy();
            }
        }

        internal ExportLayerTable Copy()
        {
            var copy = new ExportLayerTable();
            foreach (var key in _keys) copy[key] = _layers[key];
            return copy;
        }
    }

    public class DWGExportOptions
    {
        private ExportLayerTable _layerTable = new ExportLayerTable();
        private string _layerMapping;

        public bool MergedViews { get; set; }
        public bool HideReferencePlane { get; set; }
        public TextTreatment TextTreatment { get; set; }
        public ExportUnit TargetUnit { get; set; }

        /// <summary>
        /// A layer mapping file: each line not starting with '#' is category, subcategory, layer name,
        /// colour number and, when present, cut layer name and cut colour number, separated by tabs.
        /// Setting it to a file that exists loads that file's rows into the layer table.
        /// </summary>
        public string LayerMapping
        {
            get => _layerMapping;
            set
            {
                _layerMapping = value;
                if (!File.Exists(value)) return;
                foreach (var line in File.ReadAllLines(value).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
                {
                    var cells = line.Split('\t');
                    _layerTable[new ExportLayerKey(cells[0], cells.ElementAtOrDefault(1))] = new ExportLayerInfo
                    {
                        LayerName = cells.ElementAtOrDefault(2),
                        ColorNumber = int.TryParse(cells.ElementAtOrDefault(3), out var color) ? color : -1,
                        CutLayerName = cells.ElementAtOrDefault(4),
                        CutColorNumber = int.TryParse(cells.ElementAtOrDefault(5), out var cut) ? cut : -1
                    };
                }
            }
        }

        public ExportLayerTable GetExportLayerTable() => _layerTable.Copy();
        public void SetExportLayerTable(ExportLayerTable table) => _layerTable = table.Copy();

        /// <summary>The options of the named export setting of the document, or null.</summary>
        public static DWGExportOptions GetPredefinedOptions(Document document, string settingName) =>
            ExportDWGSettings.FindByName(document, settingName)?.GetDWGExportOptions();

        internal DWGExportOptions Copy()
        {
            var copy = (DWGExportOptions)MemberwiseClone();
            copy._layerTable = _layerTable.Copy();
            return copy;
        }
    }

    public class ExportDWGSettings : Element
    {
        private DWGExportOptions _options;

        private ExportDWGSettings(string name, DWGExportOptions options) : base(name)
        {
            _options = options.Copy();
        }

        public static ExportDWGSettings FindByName(Document document, string name) =>
            new FilteredElementCollector(document).OfClass(typeof(ExportDWGSettings))
                .Cast<ExportDWGSettings>().FirstOrDefault(s => s.Name == name);

        /// <summary>A new setting whose layer table has a layer for each category of the document.</summary>
        public static ExportDWGSettings Create(Document document, string name)
        {
            var options = new DWGExportOptions();
            var table = options.GetExportLayerTable();
            foreach (var category in document.Categories)
                table[new ExportLayerKey(category, string.Empty)] = new ExportLayerInfo { LayerName = category, ColorNumber = 7 };
            options.SetExportLayerTable(table);
            return Create(document, name, options);
        }

        public static ExportDWGSettings Create(Document document, string name, DWGExportOptions options)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("The name of the setting is empty.");
            if (FindByName(document, name) != null) throw new ArgumentException("A setting named " + name + " already exists.");
            document.CheckModifiable();
            return document.Add(new ExportDWGSettings(name, options));
        }

        public DWGExportOptions GetDWGExportOptions() => _options.Copy();

        public void SetDWGExportOptions(DWGExportOptions options)
        {
            Document.CheckModifiable();
            _options = options.Copy();
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly IEnumerable<Element> _elements;

        /// <summary>
        /// Unlike Revit, which throws when a collector is iterated before any filter is applied,
        /// this collector can be enumerated unfiltered and then gives every element of the
        /// document.
        /// </summary>
        public FilteredElementCollector(Document document) : this(document.Elements)
        {
        }

        /// <summary>The elements owned by the given view, such as the title block of a sheet.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
            : this(document.Elements.Where(e => viewId.Equals(e.OwnerViewId)))
        {
        }

        private FilteredElementCollector(IEnumerable<Element> elements)
        {
            _elements = elements;
        }

        public FilteredElementCollector OfClass(Type type) =>
            new FilteredElementCollector(_elements.Where(type.IsInstanceOfType));

        public FilteredElementCollector OfCategory(BuiltInCategory category) =>
            new FilteredElementCollector(_elements.Where(e => e.Category == category));

        public IEnumerator<Element> GetEnumerator() => _elements.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Document : IDisposable
    {
        private readonly List<Element> _elements = new List<Element>();
        private int _nextId = 1000;
        internal int OpenTransactions;

        public Document(string title, string pathName, DisplayUnit displayUnitSystem = DisplayUnit.METRIC)
        {
            Title = title;
            PathName = pathName;
            DisplayUnitSystem = displayUnitSystem;
        }

        public string Title { get; }
        public string PathName { get; }
        public bool IsLinked { get; set; }
        public DisplayUnit DisplayUnitSystem { get; }

        /// <summary>The category names that a new export setting makes a layer for.</summary>
        public List<string> Categories { get; } = new List<string>();

        internal IEnumerable<Element> Elements => _elements;

        /// <summary>Adds an element to the model under the given id, or under the next free one.</summary>
        public T Add<T>(T element, int id = 0) where T : Element
        {
            element.Document = this;
            element.Id = new ElementId(id > 0 ? id : _nextId++);
            _elements.Add(element);
            return element;
        }

        internal void CheckModifiable()
        {
            // This throws a plain System.InvalidOperationException, where Revit throws its own
            // ModificationOutsideTransactionException for a change made outside a transaction.
            if (OpenTransactions == 0)
                throw new InvalidOperationException("Attempt to modify the model outside of a transaction.");
        }

        public Element GetElement(ElementId id) => _elements.FirstOrDefault(e => e.Id.Equals(id));

        public ICollection<ElementId> Delete(ElementId id)
        {
            CheckModifiable();
            var deleted = _elements.Where(e => e.Id.Equals(id) || id.Equals(e.OwnerViewId)).ToList();
            if (!deleted.Any()) throw new ArgumentException("The element " + id + " is not in the document.");
            _elements.RemoveAll(deleted.Contains);
            return deleted.Select(e => e.Id).ToList();
        }

        /// <summary>
        /// Writes folder\name.dwg: a text description of the views it was given, with what each
        /// sheet holds, and of the options the export ran with.
        /// </summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, DWGExportOptions options)
        {
            var text = new StringBuilder();
            foreach (var view in views.Select(GetElement).OfType<View>())
            {
                text.AppendLine(view is ViewSheet sheet ? "Sheet " + sheet.SheetNumber + " - " + sheet.Name : "View " + view.Name);
                foreach (var owned in new FilteredElementCollector(this, view.Id))
                    text.AppendLine("  " + owned.Category + " " + owned.Name);
                if (view is ViewSheet placing)
                    foreach (var placed in placing.GetAllPlacedViews().Select(GetElement).OfType<View>())
                        text.AppendLine("  View " + placed.Name + " (" + placed.DisplayStyle + ")");
            }

            text.AppendLine("MergedViews " + options.MergedViews + ", TargetUnit " + options.TargetUnit
                            + ", TextTreatment " + options.TextTreatment + ", HideReferencePlane " + options.HideReferencePlane);
            var table = options.GetExportLayerTable();
            foreach (var key in table.GetKeys())
                text.AppendLine("Layer " + key.CategoryName + "\t" + key.SubCategoryName + "\t"
                                + table[key].LayerName + "\t" + table[key].ColorNumber);
            File.WriteAllText(Path.Combine(folder, name + ".dwg"), text.ToString());
            return true;
        }

        public bool Close(bool saveModified)
        {
            // This returns true and changes nothing, unlike Revit, which closes the document and,
            // when saveModified is true and the document has changes, saves it first.
            return true;
        }

        public void Dispose()
        {
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private bool _started;

        public Transaction(Document document)
        {
            _document = document;
        }

        public void Start(string name)
        {
            if (_started) throw new InvalidOperationException("The transaction has already started.");
            _started = true;
            _document.OpenTransactions++;
        }

        public void Commit() => End();

        /// <summary>
        /// Disposing a started transaction only closes it, and the changes made under it stay in
        /// the model, unlike Revit, which rolls back a transaction that is disposed without being
        /// committed.
        /// </summary>
        public void Dispose() => End();

        private void End()
        {
            if (!_started) return;
            _started = false;
            _document.OpenTransactions--;
        }
    }

    /// <summary>Groups transactions; it undoes nothing.</summary>
    public class TransactionGroup : IDisposable
    {
        public TransactionGroup(Document document)
        {
        }

        public void Start(string name)
        {
        }

        /// <summary>
        /// Revit's RollBack undoes every transaction committed inside the group, but here the
        /// changes made under the group stay in the model.
        /// </summary>
        public void RollBack()
        {
        }

        public void Dispose()
        {
        }
    }

    public class ModelPath
    {
        internal ModelPath(string userVisiblePath)
        {
            UserVisiblePath = userVisiblePath;
        }

        internal string UserVisiblePath { get; }
    }

    public static class ModelPathUtils
    {
        public static ModelPath ConvertUserVisiblePathToModelPath(string path) => new ModelPath(path);
    }

    public enum DetachFromCentralOption
    {
        DetachAndPreserveWorksets = 1
    }

    public enum WorksetConfigurationOption
    {
        CloseAllWorksets = 1
    }

    public class WorksetConfiguration
    {
        public WorksetConfiguration(WorksetConfigurationOption option)
        {
        }
    }

    /// <summary>Has no effect: the stand-in's models have no central file or worksets.</summary>
    public class OpenOptions
    {
        public bool Audit { get; set; }
        public DetachFromCentralOption DetachFromCentralOption { get; set; }

        public void SetOpenWorksetsConfiguration(WorksetConfiguration configuration)
        {
        }
    }
}
