using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Enables PDF rasterization for the application.
    /// Platform specific, i.e. OS-specific (Android, iOS, etc.), implementations are injected using dependency injection (on app startup).
    /// </summary>
    public interface IPdfRasterizer
    {
        /// <summary>
        /// Gets or sets the PDF rasterization cache directory.
        /// </summary>
        string RasterizationCacheDirectory { get; set; }

        /// <summary>
        /// Rasterizes the specified PDF document. Use the <see cref="RasterizationCacheDirectory"/> to define the cache directory.
        /// </summary>
        /// <returns>The rasterized PDF document.</returns>
        /// <param name="pdfPath">The name of the PDF document to rasterize. The directory is automatically added.</param>
        PdfDocument Rasterize(string pdfPath);
    }

}
