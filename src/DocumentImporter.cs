/*
 * Loads a spreadsheet from a file path or a MemoryStream into a new ExcelLibraryModel that
 * replaces the one the caller passed. Both OpenDocument overloads copy the source bytes into the
 * new model's MemoryStream. OpenSpreadsheetDocument then opens that copy as an editable
 * SpreadsheetDocument and checks that it has a workbook part. It adds a shared string table
 * through the injected ISpreadsheetCreator when none exists.
 */
using Dial.ExcelLibrary.Creation.Abstractions;
using Dial.ExcelLibrary.Importing.Abstractions;
using Dial.ExcelLibrary.Modeling;
using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace Dial.ExcelLibrary.Importing
{
    public class DocumentImporter : IDocumentImporter
    {
        private readonly ISpreadsheetCreator _spreadsheetCreator;

        public DocumentImporter(ISpreadsheetCreator spreadsheetCreator)
        {
            _spreadsheetCreator = spreadsheetCreator;
        }

        public ExcelLibraryModel OpenDocument(string filepath, ExcelLibraryModel excelLibraryModel)
        {
            // An empty path or a missing file is not an error: nothing is read, and the caller's
            // model is returned unchanged.
            if (!string.IsNullOrEmpty(filepath) && File.Exists(filepath))
            {
                // The passed model is disposed once the new one opens; callers must keep only the returned model.
                var passedModel = excelLibraryModel;
                excelLibraryModel = new ExcelLibraryModel();

                // The file is copied into memory, so the package opened later edits this copy and
                // never the file on disk.
                var srcBuffer = File.ReadAllBytes(filepath);
                excelLibraryModel.MemoryStream.Write(srcBuffer, 0, srcBuffer.Length);
                OpenSpreadsheetDocument(excelLibraryModel);
                // If opening throws, this line is never reached: the new model has already been
                // disposed and the passed model stays undisposed.
                passedModel.Dispose();
            }

            return excelLibraryModel;
        }

        public ExcelLibraryModel OpenDocument(MemoryStream newMemoryStream, ExcelLibraryModel excelLibraryModel)
        {
            if (newMemoryStream != null && newMemoryStream.CanRead)
            {
                var passedModel = excelLibraryModel;
                excelLibraryModel = new ExcelLibraryModel();
                // WriteTo copies the stream's whole buffer whatever its current position, and
                // newMemoryStream itself is left to the caller.
                newMemoryStream.WriteTo(excelLibraryModel.MemoryStream);
                OpenSpreadsheetDocument(excelLibraryModel);
                passedModel.Dispose();
            }
            
            return excelLibraryModel;
        }

        internal void OpenSpreadsheetDocument(ExcelLibraryModel excelLibraryModel)
        {
            // Open the copy of the stream as a SpreadsheetDocument.

            try
            {
                excelLibraryModel.SpreadsheetDocument =
                    SpreadsheetDocument.Open(excelLibraryModel.MemoryStream, true);

                if (excelLibraryModel.SpreadsheetDocument.WorkbookPart == null)
                {
                    // This is not an OpenXmlPackageException, so it goes to the general catch
                    // below, which disposes the model and rethrows it unchanged.
                    throw new OpenSpreadsheetDocumentException("The file is invalid", 
                        new DocumentFormat.OpenXml.Packaging.OpenXmlPackageException("The specified package is invalid. The main part is missing."));
                }
            }
            catch (DocumentFormat.OpenXml.Packaging.OpenXmlPackageException e)
            {
                // The model is disposed before wrapping because it will not be returned.
                excelLibraryModel.Dispose();
                throw new OpenSpreadsheetDocumentException("The file is invalid", e);
            }
            catch
            {
                excelLibraryModel.Dispose();
                throw;
            }

            // This runs only after a successful open, so the creator always receives a document
            // that has a workbook part.
            if (excelLibraryModel.SpreadsheetDocument.WorkbookPart?.SharedStringTablePart == null)
            {
                _spreadsheetCreator.AddStringTablePart(excelLibraryModel.SpreadsheetDocument);
            }
        }
    }
}
