/*
 * Checks LeastSquareMethod. MultiLine fits polynomials and returns the coefficients lowest power
 * first. Lagrange interpolates at, between and beyond its nodes, and with node counts of 0, 1 and
 * 2. getFitCurve samples the fitted curve, and getFitCurveMax finds its peak.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace selvoVel.Tests
{
    public class LeastSquareMethodTests
    {
        [Fact]
        public void MultiLineRecoversAKnownPolynomial()
        {
            double[] x = { 1, 2, 3, 4, 5, 6 };
            double[] y = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
                y[i] = 2 + 3 * x[i] - 0.5 * x[i] * x[i];

            // Six points lying exactly on 2 + 3x − 0.5x² make a degree-2 fit return that
            // polynomial as three coefficients, constant first.
            double[] factor = new LeastSquareMethod().MultiLine(x, y, x.Length, 2);

            Assert.Equal(3, factor.Length);
            Assert.Equal(2, factor[0], 9);
            Assert.Equal(3, factor[1], 9);
            Assert.Equal(-0.5, factor[2], 9);
        }

        [Fact]
        public void MultiLineCountsTheYOfAPointAtXZero()
        {
            // The points (0, 2), (1, 3) and (2, 4) lie on y = 2 + x.
            double[] factor = new LeastSquareMethod().MultiLine(new double[] { 0, 1, 2 }, new double[] { 2, 3, 4 }, 3, 1);

            Assert.Equal(2, factor[0], 9);
            Assert.Equal(1, factor[1], 9);
        }

        [Fact]
        public void MultiLinePivotsOnTheLargestAbsoluteValue()
        {
            // The four points lie exactly on 1 + x + x² + x³ (at −2: 1 − 2 + 4 − 8 = −5), so a
            // cubic fit gives all ones.
            double[] factor = new LeastSquareMethod().MultiLine(new double[] { -2, -1, 1, 2 }, new double[] { -5, 0, 4, 15 }, 4, 3);

            foreach (double a in factor)
                Assert.Equal(1, a, 9);
        }

        [Fact]
        public void MultiLineOfASingularSystemReturnsZeros()
        {
            // All x equal 2, so the least-squares equations [[3, 6], [6, 12]] are singular, and
            // zeros come back instead of an exception.
            double[] factor = new LeastSquareMethod().MultiLine(new double[] { 2, 2, 2 }, new double[] { 1, 2, 3 }, 3, 1);

            Assert.Equal(new double[] { 0, 0 }, factor);
        }

        [Theory]
        [InlineData(2.5)]   // inner interval, binary search
        [InlineData(1)]     // x[0], first interval
        [InlineData(5)]     // x[n-1], last interval
        [InlineData(0)]     // before x[0]
        [InlineData(6)]     // beyond x[n-1]
        public void LagrangeIsExactOnASquare(double t)
        {
            double[] x = { 1, 2, 3, 4, 5 };
            double[] y = { 1, 4, 9, 16, 25 };

            Assert.Equal(t * t, LeastSquareMethod.Lagrange(x, y, 5, t), 9);
        }

        [Fact]
        public void LagrangeWithFewerThanThreeNodes()
        {
            double[] x = { 1, 3 };
            double[] y = { 2, 6 };

            // With a count of 0 the result is 0, with 1 it is y[0], and with 2 the line through
            // (1, 2) and (3, 6) gives 4 at x = 2.
            Assert.Equal(0, LeastSquareMethod.Lagrange(x, y, 0, 2));
            Assert.Equal(2, LeastSquareMethod.Lagrange(x, y, 1, 2));
            Assert.Equal(4, LeastSquareMethod.Lagrange(x, y, 2, 2), 9);
        }

        [Fact]
        public void FitCurveAndItsPeak()
        {
            double[] factor = { -2, 6, -1 };   // -x²+6x-2
            LeastSquareMethod method = new LeastSquareMethod();

            // Going from 1 to 5 in steps of 0.1 is 40 steps, so the check allows 40 or more
            // samples in case rounding drops the end point.
            Dictionary<string, List<double>> curve = method.getFitCurve(factor, 1, 5, 0.1);
            Assert.True(curve["x"].Count >= 40);
            Assert.Equal(curve["x"].Count, curve["y"].Count);
            Assert.Equal(1, curve["x"][0], 9);
            for (int i = 0; i < curve["x"].Count; i++)
            {
                double x = curve["x"][i];
                Assert.Equal(-x * x + 6 * x - 2, curve["y"][i], 9);
            }

            // The peak of −x² + 6x − 2 is at x = 6 / 2 = 3, where −9 + 18 − 2 = 7; max holds x
            // first, then y.
            double[] max = method.getFitCurveMax(factor, 1, 5, 0.1);
            Assert.Equal(3, max[0], 6);
            Assert.Equal(7, max[1], 6);
        }
    }
}
