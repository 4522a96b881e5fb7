/*
 * Opens the workbook named by the first argument, then prints its sheet names and shared string
 * count, or a message when nothing opened or import fails.
 */
#:project ../src/Dial.ExcelLibrary.csproj
using System;
using Dial.ExcelLibrary.Creation;
using Dial.ExcelLibrary.Importing;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

var importer = new DocumentImporter(new SpreadsheetCreator());
try
{
    // With no argument an empty path is passed, which the tests show yields the model with no
    // document.
    using var model = importer.OpenDocument(args.Length > 0 ? args[0] : "", new ExcelLibraryModel());
    if (model.SpreadsheetDocument == null)
    {
        Console.WriteLine("No workbook was opened.");
        return;
    }

    var workbookPart = model.SpreadsheetDocument.WorkbookPart;
    foreach (var sheet in workbookPart.Workbook.Descendants<Sheet>())
    {
        Console.WriteLine(sheet.Name);
    }
    Console.WriteLine($"Shared strings: {workbookPart.SharedStringTablePart.SharedStringTable.ChildElements.Count}");
}
catch (OpenSpreadsheetDocumentException e)
{
    Console.WriteLine(e.Message);
}
