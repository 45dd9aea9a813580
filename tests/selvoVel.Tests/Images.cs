using System.Drawing;
using System.Drawing.Drawing2D;

namespace selvoVel.Tests
{
    /// <summary>Images drawn for the tests: a mark to match, scenes holding it, and a checkerboard and its blurred copy.</summary>
    static class Images
    {
        public const int MarkSize = 24;

        static void DrawMark(Graphics g, int x, int y)
        {
            g.FillRectangle(Brushes.Black, x + 2, y + 2, 8, 14);
            g.FillRectangle(Brushes.Black, x + 14, y + 4, 7, 7);
            g.FillRectangle(Brushes.Black, x + 12, y + 16, 10, 5);
        }

        /// <summary>The template: the mark on white, 32-bit like a bitmap read back from bytes.</summary>
        public static Bitmap Template() => Scene(MarkSize, MarkSize, new Point(0, 0));

        /// <summary>A white scene with the mark at each of the points.</summary>
        public static Bitmap Scene(int width, int height, params Point[] marks)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                foreach (Point p in marks)
                    DrawMark(g, p.X, p.Y);
            }
            return bitmap;
        }

        public static Bitmap Checkerboard(int square)
        {
            Bitmap bitmap = new Bitmap(160, 120);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                for (int y = 0; y < 120; y += square)
                    for (int x = (y / square % 2) * square; x < 160; x += 2 * square)
                        g.FillRectangle(Brushes.Black, x, y, square, square);
            }
            return bitmap;
        }

        /// <summary>The image scaled down by the factor and back up smoothly.</summary>
        public static Bitmap Blurred(Bitmap sharp, int factor)
        {
            using Bitmap small = new Bitmap(sharp, sharp.Width / factor, sharp.Height / factor);
            Bitmap blurred = new Bitmap(sharp.Width, sharp.Height);
            using (Graphics g = Graphics.FromImage(blurred))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.DrawImage(small, 0, 0, sharp.Width, sharp.Height);
            }
            return blurred;
        }
    }
}
