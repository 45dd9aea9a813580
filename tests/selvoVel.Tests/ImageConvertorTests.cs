/*
 * Checks that ImageToByteArray and ByteArrayToImage round-trip a bitmap through BMP bytes, keeping
 * its size and pixels, for both the Bitmap and Image overloads. It also checks that bytes which
 * are not an image make both decoders throw.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace selvoVel.Tests
{
    public class ImageConvertorTests
    {
        [Fact]
        public void BytesAndBackKeepSizeAndPixels()
        {
            using Bitmap bitmap = new Bitmap(20, 10, PixelFormat.Format24bppRgb);
            bitmap.SetPixel(3, 4, Color.Red);
            // The last pixel, (19, 9), shows that the far corner and the row order survive the
            // round trip.
            bitmap.SetPixel(19, 9, Color.Blue);

            byte[] bytes = ImageConvertor.ImageToByteArray(bitmap);
            Assert.Equal((byte)'B', bytes[0]);
            Assert.Equal((byte)'M', bytes[1]);
            Assert.Equal(bytes, ImageConvertor.ImageToByteArray((Image)bitmap));

            Assert.True(ImageConvertor.ByteArrayToImage(bytes, out Bitmap back));
            Assert.True(ImageConvertor.ByteArrayToImage(bytes, out Image image));
            Assert.Equal(bitmap.Size, back.Size);
            Assert.Equal(bitmap.Size, image.Size);
            Assert.Equal(Color.Red.ToArgb(), back.GetPixel(3, 4).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), back.GetPixel(19, 9).ToArgb());
            // An unset pixel of a new 24-bit bitmap reads back as opaque black.
            Assert.Equal(Color.Black.ToArgb(), back.GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void BytesThatAreNoImageThrow()
        {
            // Any exception type passes, since only the failure to decode is checked.
            Assert.ThrowsAny<Exception>(() => ImageConvertor.ByteArrayToImage(new byte[] { 1, 2, 3 }, out Bitmap bitmap));
            Assert.ThrowsAny<Exception>(() => ImageConvertor.ByteArrayToImage(new byte[] { 1, 2, 3 }, out Image image));
        }
    }
}
