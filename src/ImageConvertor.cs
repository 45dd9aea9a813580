/*
 * Converts System.Drawing images to and from byte arrays. Image-to-bytes always encodes as BMP,
 * whatever the image's original format. Bytes-to-image decodes any format that Image.FromStream
 * accepts. The Bitmap decoder copies the pixels so the result no longer depends on the stream.
 * ImageProcessing uses that decoder to turn sample bytes into Bitmaps before handing them to
 * OpenCV.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace selvoVel
{
    public static class ImageConvertor
    {

        /// <summary>
        /// 将图片转换为bytearray 
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static byte[] ImageToByteArray(System.Drawing.Image image)
        {
            byte[] buffer = null;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // BMP encoding is uncompressed, so a W×H 24-bit image yields about W×H×3 bytes
                    // plus headers and row padding.
                    image.Save(ms, ImageFormat.Bmp);
                    buffer = ms.ToArray();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw ex;
            }
            return buffer;
        }
        /// <summary>
        /// ToBytes
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static byte[] ImageToByteArray(Bitmap bitmap)
        {
            byte[] buffer = null;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap.Save(ms, ImageFormat.Bmp);
                    buffer = ms.ToArray();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw ex;
            }
            return buffer;
        }

        /// <summary>
        /// 将bytearray 转化为图片
        /// </summary>
        /// <param name="imageBytes"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public static bool ByteArrayToImage(byte[] imageBytes, out System.Drawing.Image image)
        {
            // Every failure is rethrown rather than returned, so a returned value is always true.
            bool result = true;
            try
            {
                // The stream is left open, as the Image returned by FromStream may still need it
                // for later pixel access.
                MemoryStream ms = new MemoryStream(imageBytes);
                image = System.Drawing.Image.FromStream(ms);
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw ex;
            }
            return result;

        }

        /// <summary>
        /// ToImage
        /// </summary>
        /// <param name="imageBytes"></param>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static bool ByteArrayToImage(byte[] imageBytes, out Bitmap bitmap)
        {
            // Like the Image overload, a decode failure is rethrown, so false is never actually
            // returned.
            bool result = false;
            try
            {
                using (MemoryStream ms = new MemoryStream(imageBytes))
                {
                    // The pixels are copied into a new Bitmap. That lets the using blocks dispose
                    // both the stream and the decoded source, and the returned bitmap stays valid
                    // after the stream is gone.
                    using (System.Drawing.Image source = System.Drawing.Image.FromStream(ms))
                        bitmap = new System.Drawing.Bitmap(source);
                    result = true;
                }
              }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw ex;
            }
            return result;

        }
    }
}
