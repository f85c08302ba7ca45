using System.Collections.Generic;

namespace FenbeLix
{
    /// <summary>
    /// Represents the verified contents of a PDF catalog entry
    /// </summary>
    public class PdfDocument
    {
        /// <summary>
        /// The name of the PDF file.
        /// Eg. "MyPDF.pdf"
        /// </summary>
        public string nom { get; set; }

        /// <summary>
        /// The directory within the app cache directory.
        /// </summary>
        public string directory { get; set; }

        /// <summary>
        /// Relevant rasterization images.
        /// </summary>
        public List<PdfPage> Pages { get; set; }


        public PdfDocument()
        {
            Pages = new List<PdfPage>();
        }

        /// <summary>
        /// Create a new state.
        /// </summary>
        /// <param name="filename">See \ref nom</param>
        /// <param name="directory">See \ref directory</param>
        public PdfDocument(string filename, string directory) : this()
        {
            nom = filename;
            this.directory = directory;
        }
    }
}
