using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace QuateVik.Lib.Others
{
    public static class ViewTools
    {
        /// <summary>
        /// Three lists in the order of the sheets: the paper size name, and the sheet width and
        /// height in feet, read from each sheet's title block (its type name and its sheet width
        /// and height). A sheet without a title block gives "Unknown", 0 and 0.
        /// </summary>
        public static (List<string> paperSize, List<double> sheetWidth, List<double> sheetHeight)
            GetPaperSizeEachSheet(Document doc, List<ViewSheet> viewSheets)
        {
            var paperSize = new List<string>();
            var sheetWidth = new List<double>();
            var sheetHeight = new List<double>();
            foreach (var viewSheet in viewSheets)
            {
                var titleBlock = new FilteredElementCollector(doc, viewSheet.Id)
                    .OfCategory(BuiltInCategory.OST_TitleBlocks)
                    .FirstOrDefault();
                paperSize.Add(titleBlock?.Name ?? "Unknown");
                sheetWidth.Add(titleBlock?.get_Parameter(BuiltInParameter.SHEET_WIDTH)?.AsDouble() ?? 0);
                sheetHeight.Add(titleBlock?.get_Parameter(BuiltInParameter.SHEET_HEIGHT)?.AsDouble() ?? 0);
            }

            return (paperSize, sheetWidth, sheetHeight);
        }
    }
}
