/*
 * Draws the vertical axis as a subclass of XAxis, reusing its range, colors, division count, grid
 * flag and rectangle. Ticks run down the right edge of RectArea with labels to their left, from
 * EndValue at the top to StartValue at the bottom, dotted grid lines cross the graph area, and a
 * horizontal zero line is added when the y range spans zero.
 */
namespace torneTec.Common.BasicDotNetControls {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// YAxis class.
	/// </summary>
	internal class YAxis : XAxis {
		/// <summary>
		/// A field of its own, separate from XAxis's private field of the same name; both start at
		/// 5.
		/// </summary>
		private int divisionToLabelGap = 5;

		/// <summary>
		/// Draws the YAxis on the selected graphics object.
		/// </summary>
		/// <param name="graphicsObject">Graphics object.</param>
		public override void Draw(Graphics graphicsObject) {
			// Number of divisions will be height/Number of divisions
			if (this.RectArea.Width <= 0 || this.RectArea.Height <= 0) {
				return;
			}

			//Defining the initial points for the graph
			Pen pen = new Pen(this.AxisColor);
			Font drawFont = new Font("Arial", 7f);
			Brush myBrush = new SolidBrush(this.AxisColor);

			Pen signPen = new Pen(this.GridColor);
			signPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			int gapFromRight = 3;
			// A height of 200 with 10 divisions gives 20 pixels per division and 11 ticks, at
			// Top+0 through Top+200.
			float gapBetweenDivisions = (float)this.RectArea.Height / (float)this.NumberOfDivisions;
			PointF startPointOfLine = PointF.Empty;
			PointF endPointOfLine = PointF.Empty;
			// Unlike the x axis, a 0 to 0 range is not replaced by defaults, so all labels then
			// read 0.
			float oldYVal = this.EndValue;
			// For a range of -5 to 5 over 10 divisions the step is 1, giving labels 5, 4, down to
			// -5 from the top, each rounded to two places.
			float yIncreasingVal = Math.Abs(EndValue - StartValue) / NumberOfDivisions;
			string yVal = string.Empty;
			float roundedVal = 0f;
			int oldLabelPos = 0;
			SizeF textWidth = new SizeF();
			for (int i = 0; i < this.NumberOfDivisions + 1; i++) {
				if (this.ShowGridLines && i > 0 && i < this.NumberOfDivisions) {
					startPointOfLine = new PointF(this.LinearGraphObject.GraphDrawingArea.Left + 1,
						this.LinearGraphObject.GraphDrawingArea.Top + i * gapBetweenDivisions);

					endPointOfLine = new PointF(this.LinearGraphObject.GraphDrawingArea.Right,
									this.LinearGraphObject.GraphDrawingArea.Top + i * gapBetweenDivisions);
					graphicsObject.DrawLine(signPen, startPointOfLine, endPointOfLine);
				}

				startPointOfLine = new Point(this.RectArea.Right, (int)(this.RectArea.Top + i * gapBetweenDivisions));
				endPointOfLine = new Point(this.RectArea.Right - gapFromRight, (int)(this.RectArea.Top + i * gapBetweenDivisions));
				graphicsObject.DrawLine(pen, startPointOfLine, endPointOfLine);

				// Rounding off the values 
				roundedVal = (float)Math.Round(oldYVal, 2);

				yVal = string.Format("{0}", roundedVal);

				textWidth = graphicsObject.MeasureString(yVal, drawFont);
				int padding = 2;
				// A label is drawn only if its top lies more than 2 pixels below the bottom of the
				// last drawn label, so crowded labels are skipped rather than overlapped.
				if ((oldLabelPos + padding) < (endPointOfLine.Y - textWidth.Height / 2)) {
					// For a label wider than the axis rectangle, the text is cut at a NUL
					// character if one is present, and its width is taken as RectArea width minus
					// 15, which sets where it is drawn.
					if (textWidth.Width > this.RectArea.Width) {
						TextRenderer.MeasureText(yVal, drawFont, new Size(this.RectArea.Width - 2 * this.divisionToLabelGap, Convert.ToInt32(textWidth.Height)),
							TextFormatFlags.ModifyString | TextFormatFlags.EndEllipsis);
						string tempYVal = yVal;
						try {
							if (yVal.Contains("\0")) {
								tempYVal = yVal.Substring(0, yVal.IndexOf('\0'));
							}
						} catch {
							yVal = tempYVal;
						}
						yVal = tempYVal;
						textWidth.Width = this.RectArea.Width - 3 * this.divisionToLabelGap;
					}
					graphicsObject.DrawString(yVal, drawFont, myBrush,
						 startPointOfLine.X - textWidth.Width - this.divisionToLabelGap, endPointOfLine.Y - textWidth.Height / 2);

					oldLabelPos = (int)(endPointOfLine.Y + textWidth.Height / 2);
				}
				// Labels step downward because ticks go from the top, which holds EndValue.
				oldYVal = oldYVal - yIncreasingVal;
			}
			this.DrawAxisLines(graphicsObject);
		}

		private void DrawAxisLines(System.Drawing.Graphics g) {
			float minX = this.LinearGraphObject.CoordinateWithMinimumXValue;
			float maxX = this.LinearGraphObject.CoordinateWithMaximumXValue;
			float minY = this.LinearGraphObject.CoordinateWithMinimumYValue;
			float maxY = this.LinearGraphObject.CoordinateWithMaximumYValue;
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
			// Drawn only when zero lies strictly inside the y range, spanning minX to maxX after
			// conversion to graph points.
			if (minY < 0 && maxY > 0) {
				// drawing x-axis
				PointF pointStart = new PointF(minX, 0);
				PointF pointEnd = new PointF(maxX, 0);
				g.DrawLine(pen, this.LinearGraphObject.ConvertPointsToGraphPoints(pointStart),
					this.LinearGraphObject.ConvertPointsToGraphPoints(pointEnd));
			}
		}
	}
}
