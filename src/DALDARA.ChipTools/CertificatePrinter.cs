/*
 * Prints the stored certificate image for one firmware download as a single page, stretched to the
 * printer's printable area. The constructor hooks a page handler onto a new PrintDocument; that
 * handler asks CertificateStorageManager for the image path each time a page is printed, and
 * Dispose unhooks the handler and releases the document.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace DALDARA.ChipTools
{
    public class CertificatePrinter : IDisposable
    {
        private readonly int _firmwareDownloadId;

        public CertificatePrinter(int firmwareDownloadId)
        {
            _firmwareDownloadId = firmwareDownloadId;

            Document = new PrintDocument();
            Document.DocumentName = string.Format("{0}", firmwareDownloadId);
            Document.PrintPage += DocumentOnPrintPage;
        }

        private void DocumentOnPrintPage(object sender, PrintPageEventArgs printPageEventArgs)
        {
            // Setting this before drawing ends the job after this one page, even if drawing
            // throws.
            printPageEventArgs.HasMorePages = false;
            using (var img = Image.FromFile(CertificateStorageManager.GetFilePath(_firmwareDownloadId)))
            {
                printPageEventArgs.Graphics.DrawImage(img, printPageEventArgs.PageSettings.PrintableArea);
            }
        }

        public PrintDocument Document { get; protected set; }

        public void Dispose()
        {
            Document.PrintPage -= DocumentOnPrintPage;
            Document.Dispose();
        }
    }
}
