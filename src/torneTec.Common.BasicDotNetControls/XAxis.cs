namespace torneTec.Common.BasicDotNetControls {
	using System;
	using System.Drawing;

	/// <summary>
	/// XAxis class.
	/// </summary>
	internal class XAxis : IGraphItem {
		private float startValue;
		private float endValue;
		private int divisionToLabelGap;
		private LinearGraph linearGraphObject;
		private Color gridColor = Color.LightGreen;
		private Color axisColor = Color.Black;
		private Rectangle rectArea;
		private int numberOfDivisions = 10;
		private bool showGridLines = true;

		/// <summary>
		/// Initializes the XAsix.
		/// </summary>
		public XAxis() {
			this.startValue = 0f;
			this.endValue = 0f;
			this.numberOfDivisions = 10;
			this.divisionToLabelGap = 5;
		}

		/// <summary>
		/// Property to get/set the color of the grid lines of the axis.
		/// </summary>
		public Color GridColor {
			get {
				return this.gridColor;
			}
			set {
				// Color.Empty maps back to the default, so the pens in Draw always get a set
				// colour.
				if (value == Color.Empty) {
					this.gridColor = Color.LightGreen;
				} else {
					this.gridColor = value;
				}
			}
		}

		/// <summary>
		/// Property to get/set the color of the axis.
		/// </summary>
		public Color AxisColor {
			get {
				return this.axisColor;
			}
			set {
				if (value == Color.Empty) {
					this.axisColor = Color.Black;
				} else {
					this.axisColor = value;
				}
			}
		}

		/// <summary>
		/// Property to get/set the data range to be displayed in the axis.
		/// </summary>
		public float StartValue {
			get {
				return this.startValue;
			}
			set {
				this.startValue = value;
			}
		}

		/// <summary>
		/// Property to get/set the data range to be displayed in the axis.
		/// </summary>
		public float EndValue {
			get {
				return this.endValue;
			}
			set {
				this.endValue = value;
			}
		}

		/// <summary>
		/// Property to get/set the number of divisions to be drawn in the axis.
		/// </summary>
		public int NumberOfDivisions {
			get {
				return this.numberOfDivisions;
			}
			set {
				this.numberOfDivisions = value;
			}
		}

		/// <summary>
		/// Property to get/set the variable to Show/Hide the grid lines .
		/// </summary>
		public bool ShowGridLines {
			get {
				return this.showGridLines;
			}
			set {
				this.showGridLines = value;
			}
		}

		/// <summary>
		/// Property to get/set the LinearGraph class instance.
		/// </summary>
		internal LinearGraph LinearGraphObject {
			get {
				return this.linearGraphObject;
			}
			set {
				this.linearGraphObject = value;
			}
		}

		/// <summary>
		/// Draws the XAxis on the selected graphics object.
		/// </summary>
		/// <param name="graphicsObject">Graphics object.</param>
		public virtual void Draw(Graphics graphicsObject) {
			// Number of divisions will be width/Number of divisions
			if (this.RectArea.Width <= 0 || this.RectArea.Height <= 0) {
				return;
			}

			// If Start and End Values are not specified, then taking default values
			if (this.startValue == 0f && this.endValue == 0f) {
				// Both values zero is read as unset and replaced with -5..5. This writes the
				// fields, so StartValue and EndValue report -5 and 5 afterwards.
				this.startValue = -5;
				this.endValue = 5;
			}
			//Defining the initial points for the graph
			Pen pen = new Pen(this.AxisColor);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			Font drawFont = new Font("Arial", 7f);
			Brush myBrush = new SolidBrush(this.AxisColor);

			Pen signPen = new Pen(this.GridColor);
			signPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			int topGap = 3;
			// For example, 270 px with 10 divisions gives 27 px per division, and a -5..5 range
			// gives a label step of 1: -5, -4, ... 5.
			float gap = (float)this.RectArea.Width / (float)this.NumberOfDivisions;
			PointF startPointOfLine = PointF.Empty;
			PointF endPointOfLine = PointF.Empty;
			float oldXVal = this.startValue;
			//Description is (Start to End)/divisions
			float labelVal = Math.Abs(this.startValue - this.endValue) / this.NumberOfDivisions;
			string xVal = string.Empty;
			float roundedVal = 0;
			int oldLabelPos = 0;


			// Draws NumberOfDivisions + 1 ticks with both ends included; grid lines go only at the
			// interior positions.
			for (int i = 0; i < this.NumberOfDivisions + 1; i++) {
				if (this.ShowGridLines && i > 0 && i < this.NumberOfDivisions) {
					// Grid lines start at the drawing area's left edge but are spaced by this axis
					// rectangle's width. Both must share the same horizontal extent for grid lines
					// and ticks to line up.
					startPointOfLine = new PointF(this.LinearGraphObject.GraphDrawingArea.Left + (i * gap),
							 this.LinearGraphObject.GraphDrawingArea.Top + 1);

					endPointOfLine = new PointF(this.LinearGraphObject.GraphDrawingArea.Left + (i * gap),
									this.LinearGraphObject.GraphDrawingArea.Bottom);
					graphicsObject.DrawLine(signPen, startPointOfLine, endPointOfLine);
				}
				startPointOfLine = new PointF(this.RectArea.Left + (i * gap), this.RectArea.Top);
				endPointOfLine = new PointF(this.RectArea.Left + (i * gap), this.RectArea.Top + topGap);

				graphicsObject.DrawLine(pen, startPointOfLine, endPointOfLine);

				// Rounding hides float error that builds up in oldXVal; a sum that should be 0.9
				// can come out as 0.90000004, which is shown as 0.9.
				roundedVal = (float)Math.Round(oldXVal, 2);
				xVal = string.Format("{0}", roundedVal);


				int textWidth = (int)graphicsObject.MeasureString(xVal, drawFont).Width;
				int padding = 1;
				// A label is drawn only if its left edge clears the previous drawn label's right
				// edge by more than 1 px. Skipped labels do not move oldLabelPos, so at narrow
				// widths some labels are dropped.
				if ((oldLabelPos + padding) < (endPointOfLine.X - textWidth / 2)) {
					graphicsObject.DrawString(xVal, drawFont, myBrush,
							  endPointOfLine.X - textWidth / 2, endPointOfLine.Y + this.divisionToLabelGap);

					oldLabelPos = (int)(endPointOfLine.X + (textWidth / 2));

				}
				oldXVal = oldXVal + labelVal;
			}
			this.DrawAxisLines(graphicsObject);
		}

		/// <summary>
		/// Checks if the point lies on the object.
		/// </summary>
		/// <param name="point">point.</param>
		/// <returns>Returns true if the point lies on the object.</returns>
		public virtual bool PointLiesOnObject(Point point) {
			if (this.RectArea.Contains(point)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Property to get/set the rectangle area of the axis.
		/// </summary>
		public Rectangle RectArea {
			get {
				return this.rectArea;
			}
			set {
				this.rectArea = value;
			}
		}

		/// <summary>
		/// Sets the data range of the axis.
		/// </summary>
		/// <param name="startVal">Start value.</param>
		/// <param name="endVal">End value.</param>
		public void SetDataRange(float startVal, float endVal) {
			// Takes the values as given, without the swap and widening that the control applies.
			this.startValue = startVal;
			this.endValue = endVal;
		}

		private void DrawAxisLines(System.Drawing.Graphics g) {
			// This private method is separate from the one in YAxis. The X axis draws the vertical
			// y-axis line at x = 0, but only when 0 lies strictly inside the x range: yes for
			// -5..5, no for 0..10.
			float minX = this.LinearGraphObject.CoordinateWithMinimumXValue;
			float maxX = this.LinearGraphObject.CoordinateWithMaximumXValue;
			float minY = this.LinearGraphObject.CoordinateWithMinimumYValue;
			float maxY = this.LinearGraphObject.CoordinateWithMaximumYValue;
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
			if (minX < 0 && maxX > 0) {
				// drawing y-axis
				PointF pointStart = new PointF(0, minY);
				PointF pointEnd = new PointF(0, maxY);
				g.DrawLine(pen, this.LinearGraphObject.ConvertPointsToGraphPoints(pointStart),
					this.LinearGraphObject.ConvertPointsToGraphPoints(pointEnd));
			}
		}
	}
}
