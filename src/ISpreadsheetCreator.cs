/*
 * Contract for adding a shared string table part to a document.
 */
using DocumentFormat.OpenXml.Packaging;

namespace Dial.ExcelLibrary.Creation.Abstractions
{
    public interface ISpreadsheetCreator
    {
        void AddStringTablePart(SpreadsheetDocument spreadsheetDocument);
    }
}
