using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace Dial.ExcelLibrary.Modeling
{
    public class ExcelLibraryModel : IDisposable
    {
        public MemoryStream MemoryStream { get; } = new MemoryStream();

        public SpreadsheetDocument SpreadsheetDocument { get; set; }

        /// <summary>
        /// Disposes the document first, so that it is saved to the stream before the stream is closed.
        /// </summary>
        public void Dispose()
        {
            SpreadsheetDocument?.Dispose();
            MemoryStream.Dispose();
        }
    }
}
