/*
 * Checks DocumentImporter against workbooks built in memory: opening a temp file, opening a stream
 * not at its start, returning the passed model when there is nothing to open, and wrapping the
 * error for a zip without a workbook.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Dial.ExcelLibrary.Creation;
using Dial.ExcelLibrary.Importing;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Dial.ExcelLibrary.Tests
{
    public class DocumentImporterTests
    {
        private readonly DocumentImporter _importer = new DocumentImporter(new SpreadsheetCreator());

        /// <summary>
        /// Builds a one-sheet workbook named Data; a null table leaves out the shared string part.
        /// The using block ends before the return, so the package is saved into the stream.
        /// </summary>
        private static MemoryStream CreateWorkbook(SharedStringTable sharedStringTable)
        {
            var stream = new MemoryStream();
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(new SheetData());
                // The Id ties the sheet to the worksheet part through its relationship id.
                workbookPart.Workbook = new Workbook(new Sheets(
                    new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Data" }));
                if (sharedStringTable != null)
                {
                    workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = sharedStringTable;
                }
            }
            return stream;
        }

        [Fact]
        public void OpensFileAndAddsSharedStringTable()
        {
            var path = Path.GetTempFileName();
            // The file has no shared string part, so the NotNull check below proves the importer
            // added one.
            File.WriteAllBytes(path, CreateWorkbook(null).ToArray());
            var passed = new ExcelLibraryModel();

            using var model = _importer.OpenDocument(path, passed);

            // Opening from a file is expected to dispose the passed model's stream.
            Assert.False(passed.MemoryStream.CanRead);
            var workbookPart = model.SpreadsheetDocument.WorkbookPart;
            Assert.Equal("Data", workbookPart.Workbook.Descendants<Sheet>().Single().Name.Value);
            Assert.NotNull(workbookPart.SharedStringTablePart);
            File.Delete(path);
        }

        [Fact]
        public void OpensWholeStreamAndKeepsSharedStringTable()
        {
            var stream = CreateWorkbook(new SharedStringTable(new SharedStringItem(new Text("kept"))));
            // An offset position checks that the importer reads the stream from its start.
            stream.Position = 10;

            using var model = _importer.OpenDocument(stream, new ExcelLibraryModel());

            var table = model.SpreadsheetDocument.WorkbookPart.SharedStringTablePart.SharedStringTable;
            Assert.Equal("kept", table.Elements<SharedStringItem>().Single().InnerText);
        }

        [Fact]
        public void ReturnsPassedModelWhenNothingToOpen()
        {
            using var model = new ExcelLibraryModel();

            // An empty path, a file absent from the working directory and a null stream all give
            // back the same instance.
            Assert.Same(model, _importer.OpenDocument("", model));
            Assert.Same(model, _importer.OpenDocument("missing.xlsx", model));
            Assert.Same(model, _importer.OpenDocument((MemoryStream)null, model));
            Assert.True(model.MemoryStream.CanRead);
        }

        [Fact]
        public void RejectsPackageWithoutWorkbookPart()
        {
            var stream = new MemoryStream();
            // Disposing the archive writes a zip with no entries, and leaveOpen keeps the stream
            // usable.
            new ZipArchive(stream, ZipArchiveMode.Create, true).Dispose();
            using var passed = new ExcelLibraryModel();

            var e = Assert.Throws<OpenSpreadsheetDocumentException>(() => _importer.OpenDocument(stream, passed));

            Assert.Equal("The file is invalid", e.Message);
            // The package error must be kept as the inner exception, and the passed model's stream
            // left open.
            Assert.IsType<OpenXmlPackageException>(e.InnerException);
            Assert.True(passed.MemoryStream.CanRead);
        }
    }
}
