/*
 * Renders a dot chart of a rows-by-columns grid of values into a new bitmap that ends up in
 * ChartImage. Callers set the size, Rows, Columns, Data, MinValue, MaxValue and ChartFont, then
 * call Draw, which reads them all at that moment. ChartFont must be set first, since every axis
 * and value label uses it. Draw draws a title, six horizontal grid lines, vertical lines with row
 * labels, then one marker per nonzero value.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Valletor.Drawing
{
	public class Chart : IChart
	{


		private int _width = 0;
		private int _height = 0;
		private int _rows = 0;
		private int _columns = 0;
		private double _maxValue = 0;
		private double _minValue = 0;
		private Font _chartFont = null;
		/// <summary>
		/// Indexed [row][column]; Draw reads every cell below Rows and Columns, so the arrays must
		/// be at least that large.
		/// </summary>
		private double[][] _data = null;
		private Image _chartImage = null;
		private bool _drawStringValue = false;
		/// <summary>
		/// Standard .NET numeric format; "N3" gives three decimals with group separators.
		/// </summary>
		private string _valueFormatter = "N3";
		private string _yValueFormatter = "N3";
		private string _chartTitle = "";

		public string ValueFormatter
		{
			get { return _valueFormatter; }
			set { _valueFormatter = value; }
		}

		public bool DrawStringValue
		{
			get { return _drawStringValue; }
			set { _drawStringValue = value; }
		}

		public string YValueFormatter
		{
			get { return _yValueFormatter; }
			set { _yValueFormatter = value; }
		}

		public Image ChartImage
		{
			get { return _chartImage; }
			set { _chartImage = value; }
		}

		public string ChartTitle
		{
			get { return _chartTitle; }
			set { _chartTitle = value; }
		}
		public double MinValue
		{
			get { return _minValue; }
			set { _minValue = value; }
		}
		public double MaxValue
		{
			get { return _maxValue; }
			set { _maxValue = value; }
		}

		public int Rows
		{
			get { return _rows; }
			set { _rows = value; }
		}

		public int Columns
		{
			get { return _columns; }
			set { _columns = value; }
		}

		public double[][] Data
		{
			get { return  _data; }
			set { _data = value; }
		}

		public int Width
		{
			get { return _width; }
			set { _width = value; }
		}

		public int Height { 
			get {return _height; }
			set { _height = value; } 
		}
		public Font ChartFont
		{
			get { return _chartFont; }
			set { _chartFont = value; }
		}


		public void Draw()
		{
			//设置画布大小
			Image image = new Bitmap(_width, _height);
			Graphics g = Graphics.FromImage(image);
			try
			{
				g.FillRectangle(new SolidBrush(Color.White), 0, 0, _width, _height);
				//画图颜色
				Brush brush = new SolidBrush(Color.Black);
				//顶点图形
				Rectangle markerRect = new Rectangle();
				markerRect.Width = 6;
				markerRect.Height = 6;

				double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
				//图形向上面移动的距离
				int moveup = 30;
				//图形左右两端空出的距离
				int moveleft = 50;
				//开始画布
				double new_Width = _width - 2 * moveleft;
				double new_Height = _height - 2 * moveup;

				Pen gridPen = new Pen(Color.Black, 1);
				// Pixel width of one row. For example, Width 600 leaves a plot 500 wide, so 10
				// rows get 50 px each.
				double colv = new_Width / _rows;

				//图形底部的坐标
				double pointy0 = new_Height + moveup;
				double pointx0 = moveleft;
				//y轴纵坐标值长度
				double maxy = pointy0 - pointx0;

				//按比例,调节,适用于最大值小于y轴最大长度
				double flot = 0;
				double realy = maxy + flot;
				//按比例,调节
				double mult = _maxValue / (maxy - pointx0);

				Font titleFont = new Font("Verdana", 12, FontStyle.Bold);
				RectangleF titleRectF = new RectangleF(moveleft, 15, _width - 2 * moveleft, 30);
				StringFormat titleFormat = new StringFormat();
				titleFormat.Alignment = StringAlignment.Center;
				g.DrawString(_chartTitle, titleFont, new SolidBrush(Color.Black), titleRectF, titleFormat);

				//Y轴标题 等分为5份!
				double divStep = _maxValue / 5;
				double firstY = 0;
				double lastY = 0;
				// Grid positions depend only on MaxValue. With Height 400, maxy is 320 and mult is
				// MaxValue/270, so the lines run from y 320 (i1 0) up to y 50 (i1 5), 54 px apart.
				// The labels step evenly from MinValue to MaxValue.
				for (int i1 = 0; i1 <= 5; i1++)
				{
					x1 = moveleft;//空出左边一定的距离
					y1 = (float)maxy - (float)(divStep * i1 / mult);
					if (i1 == 0) firstY = y1;
					if (i1 == 5) lastY = y1;
					x2 = moveleft + new_Width;
					y2 = y1;
					//画标记水平线
					g.DrawLine(gridPen, (float)x1, (float)y1, (float)x2, (float)y2);
					//添加Y轴刻度
					g.DrawString((_minValue + (_maxValue - _minValue) / 5 * i1).ToString(_yValueFormatter), _chartFont, brush, (float)x1 - moveleft + 20, (float)y1);

				}


				//X轴坐标点 
				int reduceFrequency = 2;//减低频率
				double xDivisions = _rows;//数据数量
				StringFormat stringFormatX = new StringFormat();
				// Rows narrower than 20 px are grouped into 20 px slots. With a plot 500 wide and
				// 50 rows, xDivisions is 25 and reduceFrequency is 2 rows per slot, and the labels
				// are written vertically.
				if (colv < 20)
				{
					xDivisions = (int)(new_Width / 20);
					colv = new_Width / xDivisions;
					reduceFrequency = (int)(_rows / xDivisions);
					stringFormatX.Alignment = StringAlignment.Near;
					stringFormatX.LineAlignment = StringAlignment.Far; //垂直对齐方式
					stringFormatX.FormatFlags = StringFormatFlags.DirectionVertical;//垂直方向显示字体坐标 
				}
				else
				{
					stringFormatX.Alignment = StringAlignment.Center;
				}

				for (int j = 0; j <= xDivisions; j++)
				{
					x1 = moveleft + colv * j;
					x2 = moveleft + colv * j;
					//画垂直标记
					g.DrawLine(gridPen, (float)x1, (float)firstY, (float)x2, (float)lastY);
					RectangleF labelRect = new RectangleF((float)x1, (float)firstY + 2, (float)colv, 80);
					if (j < xDivisions)
					{
						// Only the ungrouped case reaches here. reduceFrequency still starts at 2
						// and counts up, so the labels read 2, 3, 4 and so on.
						if (_rows == xDivisions)
						{
							if (j <= _rows - 1)
								g.DrawString((reduceFrequency++).ToString(), _chartFont, brush, labelRect, stringFormatX);

						}
						else
						{
							// Ranges for reduceFrequency 4: j = 0 gives "2 - 5", and j = 1 gives
							// "6 - 9".
							string rangeLabel = ($"{2 + reduceFrequency * j} - {1 + reduceFrequency * (j + 1)}");
							g.DrawString(rangeLabel, _chartFont, brush, labelRect, stringFormatX);
						}
					}
				}


				//画图


				Pen dotPen = new Pen(Color.Black, 1);
				dotPen.DashStyle = DashStyle.Dot;

				// Maps MinValue to the bottom grid line and MaxValue to the top one. For Height
				// 400, min 0 and max 10: maxy 270, realy 270, mult 10/270. A value of 5 then lands
				// at 270 - 135 + 46 = 181, near the 185 grid line.
				maxy = pointy0 - pointx0 - moveleft;
				flot = maxy / (_maxValue - _minValue) * _minValue;
				realy = maxy + flot;
				//按比例,调节
				mult = _maxValue / realy;
				// This resets the width to one row, so points follow the real rows even when the
				// labels were grouped.
				colv = new_Width / _rows;
				brush = new SolidBrush(Color.FromArgb(255, 167, 80, 23));
				//每对象抽样数进行循环
				for (int j = 0; j < _rows; j++)
				{
					{
						x1 = 0;
						y1 = 0;
						//抽样起点绝对位置
						double rowStart = moveleft + colv * j;
						// Each row's slot is split evenly among its columns.
						double columnStep = colv / _columns;
						//以抽样点为循环

						for (int i1 = 0; i1 < _columns; i1++)
						{


							// The -4 roughly centres the 6 px marker on its position.
							x1 = rowStart + columnStep * i1 - 4;
							double y = _data[j][i1];

							// Zero cells get no marker, bar or text.
							if (y != 0)
							{
								// Despite the name, this is the vertical pixel position of the
								// value.
								x2 = realy - y / mult + moveleft - 4;

								// The dotted bar runs from the marker down to the bottom grid
								// line.
								if (_rows <= 20)
								{
									//绘画bar
									g.DrawLine(dotPen, (float)x1 + 2, (float)x2 + 1, (float)x1 + 2, (float)firstY);
								}


								if (_drawStringValue)
								{
									//添加文字
									g.DrawString(y.ToString(_valueFormatter), _chartFont, new SolidBrush(Color.Red), (float)x1, (float)x2);
								}

								//绘画点
								g.FillEllipse(brush, (float)x1, (float)x2, markerRect.Width, markerRect.Height);
							}
						}
					}

				}
			}
			finally
			{
				// Disposes the Graphics even if drawing throws; the bitmap itself is kept.
				g.Dispose();
			}
			// Reached only when the drawing succeeded; an exception inside the try goes on to the
			// caller and ChartImage keeps what it held.
			_chartImage = image;
		}

	}

}
