/*
 * Checks how sheet numbers are ordered and how paper sizes are looked up for each sheet.
 */
using System.Linq;
using QuateVik.Lib.Others;
using Xunit;

namespace QuateVik.Tests
{
    public class SheetListTests
    {
        [Fact]
        public void SheetNumbersSortByTheValueOfTheirDigits()
        {
            var numbers = new[] { "A10", "B1", "A2", "A1.10", "A1.2", "10", "9", "A02B" };

            var sorted = numbers.OrderBy(n => n, new SemiNumericComparer()).ToList();

            // Digit runs compare by value: 9 comes before 10, A1.2 before A1.10, and A02B falls
            // between A2 and A10.
            Assert.Equal(new[] { "9", "10", "A1.2", "A1.10", "A2", "A02B", "A10", "B1" }, sorted);
        }

        [Fact]
        public void PaperSizeComesFromTheTitleBlockAndIsUnknownWithoutOne()
        {
            var doc = Model.NewDocument();
            var withTitleBlock = Model.AddSheet(doc, "A101", "A1 metric", 2.76, 1.95);
            var without = Model.AddSheet(doc, "A102");

            var (paperSize, sheetWidth, sheetHeight) =
                ViewTools.GetPaperSizeEachSheet(doc, new[] { withTitleBlock, without }.ToList());

            // The three lists follow the input order, and a sheet without a title block gets
            // Unknown with zero width and height.
            Assert.Equal(new[] { "A1 metric", "Unknown" }, paperSize);
            Assert.Equal(new[] { 2.76, 0 }, sheetWidth);
            Assert.Equal(new[] { 1.95, 0 }, sheetHeight);
        }
    }
}
