/*
 * Checks that Chart.Draw renders a bitmap of the requested width and height with at least one
 * pixel in the marker colour. It does so both for a 3-by-4 grid and for one whose values all lie
 * in the last column.
 */
using System.Drawing;
using Valletor.Drawing;
using Xunit;

namespace Valletor.Tests
{
    public class ChartTests
    {
        [Fact]
        public void DrawGivesAnImageOfTheSizeWithMarkers()
        {
            // Each of the three rows carries four values to match Columns, with 0 in the last
            // place.
            Chart chart = new Chart
            {
                Width = 400,
                Height = 300,
                Rows = 3,
                Columns = 4,
                MaxValue = 10,
                MinValue = 0,
                ChartFont = new Font("DejaVu Sans", 8),
                Data = new[] { new double[] { 2, 4, 6, 0 }, new double[] { 3, 5, 7, 0 }, new double[] { 1, 8, 9, 0 } }
            };
            chart.Draw();

            Bitmap image = Assert.IsType<Bitmap>(chart.ChartImage);
            Assert.Equal(400, image.Width);
            Assert.Equal(300, image.Height);
            Assert.True(MarkerPixels(image) > 0);

            // Only the last column holds values: it is drawn too.
            chart.Data = new[] { new double[] { 0, 0, 0, 5 }, new double[] { 0, 0, 0, 6 }, new double[] { 0, 0, 0, 7 } };
            chart.Draw();
            Assert.True(MarkerPixels((Bitmap)chart.ChartImage) > 0);
        }

        /// <summary>
        /// Compares ARGB integers, so only the colour value counts and not the other fields that
        /// Color equality also compares.
        /// </summary>
        private static int MarkerPixels(Bitmap image)
        {
            Color marker = Color.FromArgb(255, 167, 80, 23);
            int markerPixels = 0;
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (image.GetPixel(x, y).ToArgb() == marker.ToArgb())
                        markerPixels++;
            return markerPixels;
        }
    }
}
