/*
 * DocumentImporter throws this when data cannot be opened as a valid spreadsheet, keeping any
 * package error as the inner exception.
 */
using System;

namespace Dial.ExcelLibrary.Importing
{
    [System.Serializable]
    public class OpenSpreadsheetDocumentException : Exception
    {
        public OpenSpreadsheetDocumentException() { }
        public OpenSpreadsheetDocumentException(string message) : base(message) { }
        public OpenSpreadsheetDocumentException(string message, Exception inner) : base(message, inner) { }
    }
}
