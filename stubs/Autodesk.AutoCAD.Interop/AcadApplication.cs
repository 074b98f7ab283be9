// Stand-in for AutoCAD's COM interop (Autodesk.AutoCAD.Interop), which can't be had here: the
// interfaces of the AutoCAD application that RunAutoCadBg drives. AutoCAD hands the object in
// through COM, so nothing here implements them.
namespace Autodesk.AutoCAD.Interop
{
    public interface AcadApplication
    {
        bool Visible { get; set; }
        AcadDocuments Documents { get; }
        AcadDocument ActiveDocument { get; }
        void Quit();
    }

    public interface AcadDocuments
    {
        AcadApplication Application { get; }
    }

    public interface AcadDocument
    {
        void SendCommand(string command);
        void SaveAs(string fullFileName);
    }
}
