// The phone head's PDF rasterizer, handed on to PDFtoImage (PDFium): each page of the PDF becomes
// 0.png, 1.png, ... in a new folder under the rasterization cache directory.
using System;
using System.IO;
using FenbeLix;

namespace FenbeLix.Example
{
    public class PdfRasterizer : IPdfRasterizer
    {
        public string RasterizationCacheDirectory { get; set; }

        public PdfDocument Rasterize(string pdfPath)
        {
            string directory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create)
                .AppendPath(RasterizationCacheDirectory.ToFolderPath()).AppendPath("/" + Guid.NewGuid().ToString("N")).ToFolderPath();
            Directory.CreateDirectory(directory);
            var document = new PdfDocument(Path.GetFileNameWithoutExtension(pdfPath), directory);
            byte[] pdf = File.ReadAllBytes(pdfPath);
            int page = 0;
            foreach (var image in PDFtoImage.Conversion.ToImages(pdf))
            {
                string png = directory + page++ + ".png";
                using (image)
                using (var file = File.Create(png))
                {
                    image.Encode(file, SkiaSharp.SKEncodedImageFormat.Png, 100);
                }
                document.Pages.Add(new PdfPage(png));
            }
            return document;
        }
    }
}
