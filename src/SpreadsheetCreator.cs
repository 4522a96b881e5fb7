/*
 * Adds a shared string table part under the workbook part and gives it an empty table; the
 * document must already have a workbook part, since it is dereferenced.
 */
using Dial.ExcelLibrary.Creation.Abstractions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Creation
{
    public class SpreadsheetCreator : ISpreadsheetCreator
    {
        public void AddStringTablePart(SpreadsheetDocument spreadsheetDocument)
        {
            var sharedStringTablePart = spreadsheetDocument.WorkbookPart.AddNewPart<SharedStringTablePart>();
            sharedStringTablePart.SharedStringTable = new SharedStringTable();
        }
    }
}
