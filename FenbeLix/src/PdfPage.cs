/*
 * One rasterized PDF page, identified by its image file path.
 */
namespace FenbeLix
{
    public class PdfPage
    {
        public string Path { get; set; }

        public PdfPage()
        {

        }

        public PdfPage(string path)
        {
            Path = path;
        }
    }
}
