/*
 * Declares a chart's settings and its Draw call. Chart implements it by reading these settings
 * when Draw runs and storing the rendered bitmap in ChartImage.
 */
using System.Drawing;

namespace Valletor.Drawing
{
	interface IChart
	{
		Font ChartFont { get; set; }
		Image ChartImage { get; set; }
		string ChartTitle { get; set; }
		int Columns { get; set; }
		double[][] Data { get; set; }
		void Draw();
		bool DrawStringValue { get; set; }
		int Height { get; set; }
		double MaxValue { get; set; }
		double MinValue { get; set; }
		int Rows { get; set; }
		string ValueFormatter { get; set; }
		int Width { get; set; }
		string YValueFormatter { get; set; }
	}
}
