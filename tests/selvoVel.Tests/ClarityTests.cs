/*
 * Checks that each sharpness score in ImageProcessing ranks a drawn checkerboard above a blurred
 * copy of it. One test covers the overloads that take pixels in memory, as bytes or a Bitmap with
 * its size. The other covers the overloads that read an image file from a path. Only the order of
 * the two scores is checked, never their values.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace selvoVel.Tests
{
    public class ClarityTests
    {
        [Fact]
        public void SharpImageInMemoryScoresHigherThanItsBlurredCopy()
        {
            // Most of these scores work on a quarter of the given size, where 16 px squares are 4 px.
            using Bitmap sharp = Images.Checkerboard(16);
            using Bitmap blurred = Images.Blurred(sharp, 32);
            // Both bitmaps are 160×120, because the blurred copy is redrawn at the sharp one's
            // full size, so one width and height serve both.
            int w = sharp.Width, h = sharp.Height;
            // The byte overloads get what ImageToByteArray produces, which the convertor tests
            // show is BMP data starting with "BM".
            byte[] sharpBytes = ImageConvertor.ImageToByteArray(sharp), blurredBytes = ImageConvertor.ImageToByteArray(blurred);

            Assert.True(ImageProcessing.GetImageClarity(sharpBytes, w, h) > ImageProcessing.GetImageClarity(blurredBytes, w, h));
            Assert.True(ImageProcessing.GetImageClarity(sharp, w, h) > ImageProcessing.GetImageClarity(blurred, w, h));
            Assert.True(ImageProcessing.GetImageClarity_back(sharp, w, h) > ImageProcessing.GetImageClarity_back(blurred, w, h));
            Assert.True(ImageProcessing.GetImageClaritybyVariance(sharpBytes, w, h) > ImageProcessing.GetImageClaritybyVariance(blurredBytes, w, h));
            Assert.True(ImageProcessing.GetImageClarity_std(sharpBytes, w, h) > ImageProcessing.GetImageClarity_std(blurredBytes, w, h));
            Assert.True(ImageProcessing.GetImageClarity_std(sharp, w, h) > ImageProcessing.GetImageClarity_std(blurred, w, h));
        }

        [Fact]
        public void SharpImageFileScoresHigherThanItsBlurredCopy()
        {
            // The file-based scores take a path, so both images are written into a fresh temporary
            // folder first.
            string dir = Directory.CreateTempSubdirectory("selvoVel").FullName;
            string sharpPath = Path.Combine(dir, "sharp.png"), blurredPath = Path.Combine(dir, "blurred.png");
            try
            {
                // Shrinking 160×120 by 8 gives 20×15, so each small pixel spans 8×8 source pixels,
                // two 4 px squares each way.
                using (Bitmap sharp = Images.Checkerboard(4))
                using (Bitmap blurred = Images.Blurred(sharp, 8))
                {
                    sharp.Save(sharpPath, ImageFormat.Png);
                    blurred.Save(blurredPath, ImageFormat.Png);
                }

                Assert.True(ImageProcessing.getClarityEvaluation(sharpPath) > ImageProcessing.getClarityEvaluation(blurredPath));
                Assert.True(ImageProcessing.getClarityEvaluation2(sharpPath) > ImageProcessing.getClarityEvaluation2(blurredPath));
                Assert.True(ImageProcessing.getClarityEvaluation3(sharpPath) > ImageProcessing.getClarityEvaluation3(blurredPath));
            }
            finally
            {
                // Deleting recursively inside finally removes both files and the folder even when
                // an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
