// Stand-in for BitmapConverter of the package OpenCvSharp4.Extensions, which is not served here.
// Only the member that selvoVel calls is written.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        /// <summary>
        /// Copies the bitmap's pixels into a new Mat: BGR for a 24-bit bitmap, BGRA for a 32-bit one.
        /// The bitmap is encoded losslessly as PNG and decoded by OpenCV unchanged.
        /// </summary>
        public static Mat ToMat(Bitmap src)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                src.Save(ms, ImageFormat.Png);
                return Cv2.ImDecode(ms.ToArray(), ImreadModes.Unchanged);
            }
        }
    }
}
