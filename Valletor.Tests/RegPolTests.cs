using Valletor.Math;
using Xunit;

namespace Valletor.Tests
{
    public class RegPolTests
    {
        [Fact]
        public void LfitFindsInterceptAndSlopeOfAStraightLine()
        {
            double[] x = { 0, 1, 2, 3, 4, 5 };
            double[] y = { 0, 5, 8, 11, 14, 17 };
            double[] a = new double[3];
            new RegPol().LFIT(x, y, new double[x.Length], x.Length, a, 2, 2, 0);
            Assert.Equal(2, a[1], 6);
            Assert.Equal(3, a[2], 6);
        }
    }
}
