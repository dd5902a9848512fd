// Stand-in for the old PDFsharp GDI API that Form1 prints with: XFontStyle.Bold, DrawLine with a
// System.Drawing.Pen, DrawImage with a System.Drawing.Image and XStringFormat.SetTabStops, which
// PDFsharp 6 lacks. Only the members that Form1 calls are here; the PDF is written by PDFsharp 6.2.4.
extern alias PdfSharp6;

using System;
using System.IO;
using Doc = PdfSharp6::PdfSharp.Pdf;
using Fonts = PdfSharp6::PdfSharp.Fonts;
using G = PdfSharp6::PdfSharp.Drawing;

namespace PdfSharp.Pdf
{
    public class PdfDocument
    {
        private readonly Doc.PdfDocument inner = new Doc.PdfDocument();

        public PdfDocumentInformation Info
        {
            get { return new PdfDocumentInformation(inner); }
        }

        public PdfPage AddPage()
        {
            return new PdfPage(inner.AddPage());
        }

        public void Save(string path)
        {
            inner.Save(path);
        }
    }

    public class PdfDocumentInformation
    {
        private readonly Doc.PdfDocument document;

        internal PdfDocumentInformation(Doc.PdfDocument document)
        {
            this.document = document;
        }

        public string Title
        {
            set { document.Info.Title = value; }
        }
    }

    public class PdfPage
    {
        internal readonly Doc.PdfPage Inner;

        internal PdfPage(Doc.PdfPage inner)
        {
            Inner = inner;
        }

        /// <summary>Width in points.</summary>
        public double Width
        {
            get { return Inner.Width.Point; }
        }
    }
}

namespace PdfSharp.Drawing
{
    public enum XFontStyle { Regular = 0, Bold = 1, Italic = 2 }

    public enum XStringAlignment { Near = 0, Center = 1, Far = 2 }

    public enum XLineAlignment { Near = 0, Center = 1, Far = 2, BaseLine = 3 }

    public struct XRect
    {
        public XRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public class XBrush
    {
        internal readonly G.XBrush Inner;

        internal XBrush(G.XBrush inner)
        {
            Inner = inner;
        }
    }

    public static class XBrushes
    {
        public static XBrush Black
        {
            get { return new XBrush(G.XBrushes.Black); }
        }
    }

    public class XFont
    {
        internal readonly G.XFont Inner;

        static XFont()
        {
            Fonts.GlobalFontSettings.FontResolver = new DejaVuFontResolver();
        }

        public XFont(string familyName, double emSize, XFontStyle style)
        {
            Inner = new G.XFont(familyName, emSize, (G.XFontStyleEx)style);
        }
    }

    /// <summary>
    /// Serves every font family (the print handlers ask for Verdana) from this machine's DejaVu Sans
    /// (Debian's fonts-dejavu-core).
    /// </summary>
    internal class DejaVuFontResolver : Fonts.IFontResolver
    {
        public Fonts.FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new Fonts.FontResolverInfo("DejaVuSans" + (bold ? "-Bold" : italic ? "-Oblique" : ""));
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
        }
    }

    public class XStringFormat
    {
        private float firstTabOffset;
        private float[] tabStops;

        public XStringAlignment Alignment { get; set; }
        public XLineAlignment LineAlignment { get; set; }

        /// <summary>
        /// As System.Drawing's StringFormat: each stop is a distance from the one before, the first
        /// from firstTabOffset; past the last stop the last distance repeats.
        /// </summary>
        public void SetTabStops(float firstTabOffset, float[] tabStops)
        {
            this.firstTabOffset = firstTabOffset;
            this.tabStops = tabStops;
        }

        /// <summary>The first tab stop right of end, for text that starts at origin.</summary>
        internal double NextTabStop(double origin, double end)
        {
            double stop = origin + firstTabOffset;
            int i = 0;
            do
            {
                stop += tabStops[Math.Min(i++, tabStops.Length - 1)];
            }
            while (stop <= end);
            return stop;
        }

        internal G.XStringFormat Inner
        {
            get
            {
                return new G.XStringFormat
                {
                    Alignment = (G.XStringAlignment)Alignment,
                    LineAlignment = (G.XLineAlignment)LineAlignment
                };
            }
        }
    }

    public static class XStringFormats
    {
        private static readonly XStringFormat shared = new XStringFormat { LineAlignment = XLineAlignment.BaseLine };

        /// <summary>One shared instance: what a caller sets on it stays for the next caller.</summary>
        public static XStringFormat Default
        {
            get { return shared; }
        }

        public static XStringFormat Center
        {
            get { return new XStringFormat { Alignment = XStringAlignment.Center, LineAlignment = XLineAlignment.Center }; }
        }
    }

    public class XGraphics
    {
        private readonly G.XGraphics inner;

        private XGraphics(G.XGraphics inner)
        {
            this.inner = inner;
        }

        public static XGraphics FromPdfPage(PdfSharp.Pdf.PdfPage page)
        {
            return new XGraphics(G.XGraphics.FromPdfPage(page.Inner));
        }

        /// <summary>
        /// Draws text split at its tabs: as GDI+ does, each tab moves on to the first tab stop right
        /// of the text drawn so far.
        /// </summary>
        public void DrawString(string text, XFont font, XBrush brush, XRect rect, XStringFormat format)
        {
            string[] parts = text.Split('\t');
            double x = rect.X;
            double end = rect.X;
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                {
                    x = format.NextTabStop(rect.X, end);
                }
                end = x;
                if (parts[i].Length > 0)
                {
                    inner.DrawString(parts[i], font.Inner, brush.Inner, new G.XRect(x, rect.Y, rect.Width, rect.Height), format.Inner);
                    end += inner.MeasureString(parts[i], font.Inner).Width;
                }
            }
        }

        public void DrawLine(System.Drawing.Pen pen, double x1, double y1, double x2, double y2)
        {
            inner.DrawLine(new G.XPen(G.XColor.FromArgb(pen.Color.ToArgb()), pen.Width), x1, y1, x2, y2);
        }

        public void DrawImage(System.Drawing.Image image, System.Drawing.Rectangle rect)
        {
            MemoryStream png = new MemoryStream();
            image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            png.Position = 0;
            inner.DrawImage(G.XImage.FromStream(png), rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
