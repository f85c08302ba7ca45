// Stand-in for the app's web service, fiche-vol.ashx: the flight sheet of a spot as a two-page PDF
// (page 1: the spot, its position and flight ceiling; page 2: notes, comments and the pre-flight checklist).
using System.Globalization;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace FenbeLix.Server;

static class FlightSheet
{
    public static byte[] Write(Store s, Spot x)
    {
        var doc = new PdfDocument();
        doc.Info.Title = $"Fiche de vol n°{x.id} - {x.lieu}";
        var zone = s.ZoneAt(x.lat, x.lon);
        string ceiling = x.plafond >= 0 && x.plafond < WebService.Metres.Length && WebService.Metres[x.plafond] > 0 ? $"{WebService.Metres[x.plafond]} m" : "vol interdit";
        var inv = CultureInfo.InvariantCulture;

        var page = Page(doc, $"Fiche de vol n°{x.id}", x.lieu);
        page.Line("Pays", x.pays);
        page.Line("Type", WebService.Types[x.type]);
        page.Line("Accès", WebService.Acces[x.acces]);
        page.Line("Position", $"{x.lat.ToString("0.0000", inv)}, {x.lon.ToString("0.0000", inv)} ({Dms(x.lat, "N", "S")} {Dms(x.lon, "E", "O")})");
        page.Line("Plafond du spot", ceiling);
        page.Line("Zone", zone == null ? "hors zone réglementée connue" : WebService.Ceiling(zone).Replace("#", "").Replace("\n", " : "));
        page.Line("Télé-pilote", x.pilote);
        page.Line("Mise à jour", x.date.ToString("dd/MM/yyyy"));
        page.Line("Appréciations", $"{x.evaluation} j'aime, {x.vues} vues");
        if (!string.IsNullOrEmpty(x.video)) page.Line("Vidéo", x.video);
        page.Done();

        page = Page(doc, "Notes", x.lieu);
        page.Text(x.notes);
        page.Heading("Commentaires");
        page.Text(x.comments.Count == 0 ? "Aucun commentaire." : string.Join("\n", x.comments.TakeLast(10).Select(c => $"{c[0]} {c[1]} : {c[2]}")));
        page.Heading("Avant le vol");
        page.Text(string.Join("\n", s.Checklist.Select(c => $"- {c.libelle} : {c.commentaires}")));
        page.Done();

        using var ms = new MemoryStream();
        doc.Save(ms, false);
        return ms.ToArray();
    }

    static string Dms(double v, string pos, string neg)
    {
        double a = Math.Abs(v);
        int d = (int)a, m = (int)((a - d) * 60);
        return $"{d}°{m:00}'{(a - d - m / 60.0) * 3600:00}\" {(v >= 0 ? pos : neg)}";
    }

    static Writer Page(PdfDocument doc, string title, string subtitle)
    {
        var w = new Writer(doc.AddPage());
        w.Draw(title, 20, XFontStyle.Bold);
        w.Draw(subtitle, 14, XFontStyle.Regular);
        w.Y += 12;
        return w;
    }

    /// <summary>Writes lines down an A4 page from the top margin.</summary>
    class Writer
    {
        const double Margin = 50;
        readonly PdfPage page; readonly XGraphics g;
        public double Y = Margin;
        public Writer(PdfPage p) { page = p; g = XGraphics.FromPdfPage(p); }

        public void Draw(string text, double size, XFontStyle style)
        {
            var font = new XFont("DejaVu Sans", size, style);
            g.DrawString(text ?? "", font, XBrushes.Black, new XPoint(Margin, Y + size));
            Y += size * 1.6;
        }

        public void Line(string label, string value)
        {
            var bold = new XFont("DejaVu Sans", 11, XFontStyle.Bold);
            g.DrawString(label, bold, XBrushes.Black, new XPoint(Margin, Y + 11));
            g.DrawString(value ?? "", new XFont("DejaVu Sans", 11, XFontStyle.Regular), XBrushes.Black, new XPoint(Margin + 130, Y + 11));
            Y += 20;
        }

        public void Heading(string text) { Y += 10; Draw(text, 14, XFontStyle.Bold); }

        /// <summary>Word-wrapped paragraphs, one per line of text.</summary>
        public void Text(string text)
        {
            var font = new XFont("DejaVu Sans", 11, XFontStyle.Regular);
            double width = page.Width.Point - 2 * Margin;
            foreach (string paragraph in (text ?? "").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string next = line == "" ? word : line + " " + word;
                    if (line != "" && g.MeasureString(next, font).Width > width) { Draw(line, 11, XFontStyle.Regular); next = word; }
                    line = next;
                }
                Draw(line, 11, XFontStyle.Regular);
            }
            Y += 6;
        }

        public void Done() => g.Dispose();
    }
}
