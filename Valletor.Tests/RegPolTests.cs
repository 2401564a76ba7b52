/*
 * Checks RegPol's least-squares routines on small cases that can be worked by hand. The cases
 * cover LFIT fitting or holding the parameters of a straight line, GAUSSJ inverting a matrix while
 * solving a right-hand side, COVSRT, ANOVARegPol's F statistic, and pf's F tail probability and
 * grade. Parameters, matrix rows and data points start at index 1.
 */
using Valletor.Math;
using Xunit;

namespace Valletor.Tests
{
    public class RegPolTests
    {
        [Fact]
        public void LfitFindsInterceptAndSlopeOfAStraightLine()
        {
            // The points from index 1 on follow y = 2 + 3x exactly; the one at index 0 does not,
            // yet the fit returns 2 and 3, so that point takes no part.
            double[] x = { 0, 1, 2, 3, 4, 5 };
            double[] y = { 0, 5, 8, 11, 14, 17 };
            double[] a = new double[3];
            double chisq = 0;
            // a[1] is the intercept and a[2] the slope, and the last two arguments ask for both of
            // the two parameters to be fitted.
            new RegPol().LFIT(x, y, new double[x.Length], x.Length, a, 2, 2, ref chisq);
            Assert.Equal(2, a[1], 6);
            Assert.Equal(3, a[2], 6);

            // The slope held at 3, only the intercept fitted.
            double[] held = { 0, 0, 3 };
            new RegPol().LFIT(x, y, new double[x.Length], x.Length, held, 2, 1, ref chisq);
            Assert.Equal(2, held[1], 6);
            Assert.Equal(3, held[2]);
        }

        [Fact]
        public void GaussjInvertsWithItsPivotSwapsUndoneAndRefusesASingularMatrix()
        {
            // A cyclic permutation: its inverse is its transpose, and full pivoting swaps twice.
            double[][] covar = { new double[4], new double[] { 0, 0, 1, 0 }, new double[] { 0, 0, 0, 1 }, new double[] { 0, 1, 0, 0 } };
            double[][] beta = { new double[2], new double[] { 0, 1 }, new double[] { 0, 2 }, new double[] { 0, 3 } };
            // Row 1 has its 1 in column 2, row 2 in column 3 and row 3 in column 1. The solution
            // of A x = (1, 2, 3) is Aᵀ(1, 2, 3) = (3, 1, 2), and covar is overwritten by the
            // inverse.
            new RegPol().GAUSSJ(covar, 3, beta, 1, 1);
            Assert.Equal(new double[] { 0, 0, 0, 1 }, covar[1]);
            Assert.Equal(new double[] { 0, 1, 0, 0 }, covar[2]);
            Assert.Equal(new double[] { 0, 0, 1, 0 }, covar[3]);
            Assert.Equal(new double[] { 3, 1, 2 }, new[] { beta[1][1], beta[2][1], beta[3][1] });

            // From index 1 on every x is 2, so the normal equations are singular; Assert.Throws
            // demands exactly System.Exception, not a derived type.
            double[] same = { 0, 2, 2, 2 };
            double chisq = 0;
            Assert.Throws<System.Exception>(() => new RegPol().LFIT(same, new double[] { 0, 1, 2, 3 }, new double[4], 4, new double[3], 2, 2, ref chisq));
        }

        [Fact]
        public void CovsrtKeepsTheVarianceOfEveryFittedParameter()
        {
            double[][] covar = { new double[3], new double[] { 0, 4, 1 }, new double[] { 0, 1, 9 } };
            // With both parameters fitted in their own order, COVSRT leaves the variances 4 and 9
            // and the covariance 1 where they were.
            new RegPol().COVSRT(covar, 2, new[] { 0, 1, 2 }, 2);
            Assert.Equal(4, covar[1][1]);
            Assert.Equal(9, covar[2][2]);
            Assert.Equal(1, covar[1][2]);
        }

        [Fact]
        public void AnovaGivesFWithResidualDegreesOfFreedom()
        {
            double[] x = { 0, 1, 2, 3, 4, 5 };
            // From index 1 on, the five points give slope 1.99, an explained sum of squares of
            // 39.601 and a residual of 0.107. With 5 − 2 = 3 residual degrees of freedom, F =
            // 39.601 / (0.107 / 3) ≈ 1110.3.
            double[] y = { 0, 2.1, 3.9, 6.2, 7.8, 10.1 };
            double[] a = new double[3];
            RegPol regPol = new RegPol();
            double chisq = 0;
            regPol.LFIT(x, y, new double[x.Length], x.Length, a, 2, 2, ref chisq);
            string sign = "";
            double r2 = 0, f = 0, prf = 0, explained = 0, residual = 0;
            regPol.ANOVARegPol(x, y, 2, a, ref sign, ref r2, ref f, ref prf, ref explained, ref residual, true, 0, 0);
            Assert.Equal(1110.308, f, 3);
            Assert.Equal(5.94e-5, prf, 7);
            // A tail probability this small is graded "++".
            Assert.Equal("++", sign);
        }

        [Theory]
        [InlineData(4, 1, 4, 0.116, "ns")]
        [InlineData(10, 1, 5, 0.025, "+")]
        [InlineData(2, 1, 7, 0.200, "ns")]
        [InlineData(6, 4, 6, 0.027, "+")]
        [InlineData(5, 3, 5, 0.058, "ns")]
        [InlineData(10, 3, 1, 0.227, "ns")]
        [InlineData(4, 1, 1, 0.295, "ns")]
        public void PfGivesTheFTailProbabilityAndItsGrade(double f, int v1, int v2, double expected, string grade)
        {
            // For one and one degrees of freedom the tail is 1 − (2/π)·atan√F, so F = 4 gives
            // about 0.295. Probabilities of 0.025 and 0.027 are graded "+", while 0.058 and above
            // are graded "ns".
            double prf = 0;
            string sign = "";
            new RegPol().pf(f, v1, v2, ref prf, ref sign);
            Assert.Equal(expected, prf, 3);
            Assert.Equal(grade, sign);
        }
    }
}
