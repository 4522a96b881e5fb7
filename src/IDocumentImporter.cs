/*
 * Contract for loading a spreadsheet, from a file path or a memory stream, into a model.
 */
using System.IO;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Importing.Abstractions
{
    public interface IDocumentImporter
    {
        ExcelLibraryModel OpenDocument(string filepath, ExcelLibraryModel excelLibraryModel);

        ExcelLibraryModel OpenDocument(MemoryStream newMemoryStream, ExcelLibraryModel excelLibraryModel);
    }
}
