/*
 * Checks template matching on white scenes that hold copies of a drawn 24×24 mark. The whole-image
 * overloads, given the scene as a Bitmap or as bytes, must report each copy once with its score.
 * The ROI overloads must shift every position by the ROI's top-left corner and return the best
 * hit, every hit, or the hit nearest a target. They return Point.Empty when nothing reaches the
 * threshold. A mark drawn at the scene's origin checks that the edge is searched too.
 */
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace selvoVel.Tests
{
    public class ImageMatchingTests
    {
        static readonly Point First = new Point(20, 30), Second = new Point(120, 80);
        static readonly Point RoiTopLeft = new Point(100, 200);

        /// <summary>
        /// Converts a scene point into what the ROI overloads report, which adds RoiTopLeft; for
        /// First that gives (120, 230).
        /// </summary>
        static Point Offset(Point p) => new Point(p.X + RoiTopLeft.X, p.Y + RoiTopLeft.Y);

        /// <summary>The mark twice, the second copy with a grey patch so that it scores below 1.</summary>
        static Bitmap TwoMarks()
        {
            Bitmap scene = Images.Scene(200, 150, First, Second);
            // The 4×4 grey patch at (+2, +2) lies inside the mark's first black rectangle, so 16
            // black pixels turn grey and the second copy no longer matches perfectly.
            using (Graphics g = Graphics.FromImage(scene))
                g.FillRectangle(Brushes.Gray, Second.X + 2, Second.Y + 2, 4, 4);
            return scene;
        }

        // At 0.5 the shifted neighbours of each copy pass too, and are merged into it.
        [Fact]
        public void ImageMatchingFindsEachCopyOnce()
        {
            using Bitmap template = Images.Template();
            using Bitmap scene = TwoMarks();

            foreach (Dictionary<Point, double> hits in new[] {
                ImageProcessing.ImageMatching(template, scene, 0.5),
                ImageProcessing.ImageMatching(template, ImageConvertor.ImageToByteArray(scene), 0.5) })
            {
                // Assert.Equal on the key sequence checks the order too: First, then Second.
                Assert.Equal(new[] { First, Second }, hits.Keys);
                Assert.Equal(1, hits[First], 3);
                Assert.InRange(hits[Second], 0.9, 0.999);
            }
        }

        [Fact]
        public void ImageMatchingRoiGivesTheBestHitOffset()
        {
            using Bitmap template = Images.Template();
            using Bitmap scene = TwoMarks();

            // At 0.9 both copies qualify, but First scores 1 and Second scores less, so First's
            // offset is expected.
            Point best = ImageProcessing.ImageMatchingRoi(template, ImageConvertor.ImageToByteArray(scene), 0.9, out double score, RoiTopLeft);

            Assert.Equal(Offset(First), best);
            Assert.Equal(1, score, 3);
        }

        [Fact]
        public void ImageMatchingRoiUnderTheThresholdGivesEmpty()
        {
            using Bitmap template = Images.Template();
            using Bitmap scene = Images.Scene(200, 150);
            using (Graphics g = Graphics.FromImage(scene))
                g.FillEllipse(Brushes.Black, 50, 40, 30, 20);

            Point best = ImageProcessing.ImageMatchingRoi(template, ImageConvertor.ImageToByteArray(scene), 0.9, out double score, RoiTopLeft);

            // No hit comes back as Point.Empty with no offset added, while score is still set and
            // lies below the threshold.
            Assert.Equal(Point.Empty, best);
            Assert.True(score < 0.9);
        }

        [Fact]
        public void ImageMatchingRoiGivesEveryHitOffset()
        {
            using Bitmap template = Images.Template();
            using Bitmap scene = TwoMarks();

            Dictionary<Point, double> hits = ImageProcessing.ImageMatchingRoi(template, ImageConvertor.ImageToByteArray(scene), 0.5, RoiTopLeft);

            Assert.Equal(new[] { Offset(First), Offset(Second) }, hits.Keys);
        }

        [Fact]
        public void ImageMatchingRoiGivesTheHitNearestTheTarget()
        {
            using Bitmap template = Images.Template();
            using Bitmap scene = TwoMarks();

            // Target (210, 290) is about 14 px from Second's offset (220, 280) and about 108 px
            // from First's (120, 230), so the lower-scoring Second is returned.
            Point nearest = ImageProcessing.ImageMatchingRoi(template, ImageConvertor.ImageToByteArray(scene), 0.5, out double score, RoiTopLeft, Offset(new Point(110, 90)));

            Assert.Equal(Offset(Second), nearest);
            Assert.InRange(score, 0.9, 0.999);
        }

        [Fact]
        public void TemplateAtTheTopLeftEdgeIsFound()
        {
            using Bitmap template = Images.Template();
            using Bitmap scene = Images.Scene(200, 150, Point.Empty);
            byte[] bytes = ImageConvertor.ImageToByteArray(scene);

            Assert.Equal(new[] { Point.Empty }, ImageProcessing.ImageMatching(template, scene, 0.9).Keys);
            Assert.Equal(new[] { Point.Empty }, ImageProcessing.ImageMatching(template, bytes, 0.9).Keys);
            // A hit at the scene's origin still gets the offset, which makes it RoiTopLeft itself.
            Assert.Equal(new[] { RoiTopLeft }, ImageProcessing.ImageMatchingRoi(template, bytes, 0.9, RoiTopLeft).Keys);
            Assert.Equal(RoiTopLeft, ImageProcessing.ImageMatchingRoi(template, bytes, 0.9, out double score, RoiTopLeft, RoiTopLeft));
        }
    }
}
