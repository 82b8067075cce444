/*
 * Draws the line y = m·x + c in a rectangle with axes and converts between control pixels and
 * graph coordinates. LinearGraph owns the shared LinearEquation, the two axes and the LinearCurve,
 * and the curve reads the graph's x range and maps every point through ConvertPointsToGraphPoints.
 * Setting LinearGraph.LinearEquationText parses the text into the equation and, unless dragging,
 * fits the y range to the line's values at the x ends. SetGraphRectArea must run before drawing or
 * hit testing, since GraphDrawingArea starts empty and every conversion uses it. The drag helpers
 * turn control points into coordinates rounded to 2 decimals and build a new equation from them.
 */
namespace torneTec.Common.BasicDotNetControls {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;

	/// <summary>
	/// A part of the graph that draws itself and can be hit.
	/// </summary>
	internal interface IGraphItem {
		void Draw(Graphics graphicsObject);
		bool PointLiesOnObject(Point point);
	}

	/// <summary>
	/// The line y = Slope * x + Constant and its text "Y=2X-3".
	/// </summary>
	internal class LinearEquation {
		public float Slope { get; set; }
		public float Constant { get; set; }

		public float ValueAt(float x) {
			return this.Slope * x + this.Constant;
		}

		/// <summary>
		/// Reads "Y = m X + c" (spaces, a missing slope or constant allowed); text that is no
		/// equation gives 0 and 0.
		/// </summary>
		public string LinearEquationText {
			get {
				// The text is built as "Y=mX+c" and then "+-" becomes "-", so slope 2 and constant
				// -3 give "Y=2X+-3" and then "Y=2X-3". Current-culture formatting matches the
				// setter's parsing.
				string text = "Y=" + this.Slope.ToString(CultureInfo.CurrentCulture) + "X+" + this.Constant.ToString(CultureInfo.CurrentCulture);
				return text.Replace("+-", "-");
			}
			set {
				// Both parts are reset first, so any part that fails to parse ends as 0 instead of
				// keeping the previous equation.
				this.Slope = 0f;
				this.Constant = 0f;
				// Null becomes empty, and spaces are removed and letters upper-cased, so "y = 2x -
				// 3" and "Y=2X-3" parse alike.
				string text = (value ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
				if (text.StartsWith("Y=")) {
					text = text.Substring(2);
				}
				// The text is split at the first X. With no X the whole text is the constant and
				// the slope is 0, so "Y=4" gives 0 and 4.
				int x = text.IndexOf('X');
				string slope = x < 0 ? "0" : text.Substring(0, x);
				string constant = x < 0 ? text : text.Substring(x + 1);
				// A bare X means slope 1 and "-X" means -1: "Y=-X+2" gives slope text "-", which
				// becomes -1, and constant text "+2", which becomes 2.
				if (slope == string.Empty || slope == "+") {
					slope = "1";
				} else if (slope == "-") {
					slope = "-1";
				}
				float parsed;
				if (float.TryParse(slope, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed)) {
					this.Slope = parsed;
				}
				// An empty constant, as in "Y=2X", keeps 0. NumberStyles.Float allows a leading
				// sign, so "+2" and "-3" parse.
				if (constant.Length > 0 && float.TryParse(constant, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed)) {
					this.Constant = parsed;
				}
			}
		}
	}

	/// <summary>
	/// The line drawn over the x range of the graph, with its end handles.
	/// </summary>
	internal class LinearCurve : IGraphItem {
		/// <summary>
		/// Each end handle is an 8 px square centred on the line's end pixel, and a click within 4
		/// px of the line counts as a hit.
		/// </summary>
		private const int HandleSize = 8;
		private const float HitDistance = 4f;
		private Color curveColor = Color.Blue;

		public LinearCurve(LinearGraph linearGraph) {
			this.LinearGraphObject = linearGraph;
		}

		public LinearGraph LinearGraphObject { get; private set; }
		public bool Selected { get; set; }
		public bool ShowLabelOnCurvePoints { get; set; }

		public Color CurveColor {
			get { return this.curveColor; }
			// Color.Empty falls back to blue, so the pens and brushes always get a real colour.
			set { this.curveColor = value == Color.Empty ? Color.Blue : value; }
		}

		public PointF FindCurveStartingCoordinateInGraph() {
			float x = this.LinearGraphObject.CoordinateWithMinimumXValue;
			return new PointF(x, this.LinearGraphObject.LinearEquation.ValueAt(x));
		}

		public PointF FindCurveEndingCoordinateInGraph() {
			float x = this.LinearGraphObject.CoordinateWithMaximumXValue;
			return new PointF(x, this.LinearGraphObject.LinearEquation.ValueAt(x));
		}

		public bool IsGraphPointInStartSelectionRectangle(Point point) {
			// The end's coordinate is converted to pixels and tested against its handle square,
			// and the Point is widened to PointF for RectangleF.Contains.
			return HandleAround(this.LinearGraphObject.ConvertPointsToGraphPoints(this.FindCurveStartingCoordinateInGraph())).Contains(point);
		}

		public bool IsGraphPointInEndSelectionRectangle(Point point) {
			return HandleAround(this.LinearGraphObject.ConvertPointsToGraphPoints(this.FindCurveEndingCoordinateInGraph())).Contains(point);
		}

		/// <summary>
		/// True when the point is within 4 px of the drawn line.
		/// </summary>
		public bool PointLiesOnObject(Point point) {
			// Points outside the drawing area never hit, even when they lie close to the line.
			if (!this.LinearGraphObject.PointLiesOnObject(point)) {
				return false;
			}
			PointF a = this.LinearGraphObject.ConvertPointsToGraphPoints(this.FindCurveStartingCoordinateInGraph());
			PointF b = this.LinearGraphObject.ConvertPointsToGraphPoints(this.FindCurveEndingCoordinateInGraph());
			float dx = b.X - a.X, dy = b.Y - a.Y;
			float lengthSquared = dx * dx + dy * dy;
			// t is the point's projection onto segment a→b, clamped to 0..1, and a zero-length
			// segment uses a. For a=(0,100), b=(100,0) and point (52,52): (5200+4800)/20000 = 0.5,
			// so the nearest point is (50,50), the distance is 2.83 and it counts as a hit.
			float t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / lengthSquared));
			float px = a.X + t * dx - point.X, py = a.Y + t * dy - point.Y;
			return Math.Sqrt(px * px + py * py) <= HitDistance;
		}

		public void Draw(Graphics graphicsObject) {
			// The line is drawn first, so the handles and labels paint over it.
			this.DrawLine(graphicsObject, this.LinearGraphObject.LinearEquation, DashStyle.Solid);
			PointF start = this.LinearGraphObject.ConvertPointsToGraphPoints(this.FindCurveStartingCoordinateInGraph());
			PointF end = this.LinearGraphObject.ConvertPointsToGraphPoints(this.FindCurveEndingCoordinateInGraph());
			if (this.Selected) {
				using (Brush brush = new SolidBrush(this.CurveColor)) {
					graphicsObject.FillRectangle(brush, HandleAround(start));
					graphicsObject.FillRectangle(brush, HandleAround(end));
				}
			}
			if (this.ShowLabelOnCurvePoints) {
				using (Font font = new Font("Arial", 7f))
				using (Brush brush = new SolidBrush(this.CurveColor)) {
					// The labels show coordinates, not pixels, placed at the pixel ends.
					graphicsObject.DrawString(this.FindCurveStartingCoordinateInGraph().ToString(), font, brush, start);
					graphicsObject.DrawString(this.FindCurveEndingCoordinateInGraph().ToString(), font, brush, end);
				}
			}
		}

		/// <summary>
		/// Draws the line that a drag would give, dashed.
		/// </summary>
		public void DrawDraggingNewLine(Graphics graphicsObject, LinearEquation linearEquation) {
			if (linearEquation != null) {
				this.DrawLine(graphicsObject, linearEquation, DashStyle.Dash);
			}
		}

		private void DrawLine(Graphics graphicsObject, LinearEquation linearEquation, DashStyle dashStyle) {
			float minX = this.LinearGraphObject.CoordinateWithMinimumXValue;
			float maxX = this.LinearGraphObject.CoordinateWithMaximumXValue;
			// The clip is saved, then set to the drawing area so the parts of the line beyond the
			// y range are cut off, and restored after drawing.
			Region clip = graphicsObject.Clip;
			graphicsObject.SetClip(this.LinearGraphObject.GraphDrawingArea);
			using (Pen pen = new Pen(this.CurveColor, 2f)) {
				pen.DashStyle = dashStyle;
				graphicsObject.DrawLine(pen,
					this.LinearGraphObject.ConvertPointsToGraphPoints(new PointF(minX, linearEquation.ValueAt(minX))),
					this.LinearGraphObject.ConvertPointsToGraphPoints(new PointF(maxX, linearEquation.ValueAt(maxX))));
			}
			graphicsObject.Clip = clip;
		}

		private static RectangleF HandleAround(PointF point) {
			// HandleSize / 2 is integer division giving 4, so the square spans the point ±4 px.
			return new RectangleF(point.X - HandleSize / 2, point.Y - HandleSize / 2, HandleSize, HandleSize);
		}
	}

	/// <summary>
	/// The model of LinearGraphControl: the axes, the line of the equation and the conversion
	/// between control pixels and coordinates. The graph draws in the control's own coordinates,
	/// so only the size of the area it gets counts.
	/// </summary>
	internal class LinearGraph : IGraphItem {
		/// <summary>
		/// The layout reserves 35 px on the left for the y axis and 20 px below for the x axis,
		/// with an 8 px margin at the top and right.
		/// </summary>
		private const int YAxisWidth = 35;
		private const int XAxisHeight = 20;
		private const int Margin = 8;
		private string linearEquationText = string.Empty;

		public LinearGraph() {
			this.GraphBackColor = Color.White;
			this.LinearEquation = new LinearEquation();
			this.XAxisObject = new XAxis();
			this.XAxisObject.LinearGraphObject = this;
			this.YAxisObject = new YAxis();
			this.YAxisObject.LinearGraphObject = this;
			// The y range starts at -5..5 before any equation is set.
			this.YAxisObject.SetDataRange(-5, 5);
			this.CurveObject = new LinearCurve(this);
		}

		public Color GraphBackColor { get; set; }
		public XAxis XAxisObject { get; private set; }
		public YAxis YAxisObject { get; private set; }
		public LinearCurve CurveObject { get; private set; }
		public LinearEquation LinearEquation { get; private set; }
		public Rectangle GraphDrawingArea { get; private set; }

		/// <summary>
		/// While true, a new equation keeps the y range, so that the dragged line moves against
		/// the axes; otherwise the y range follows the line over the x range.
		/// </summary>
		public bool ModificationByDragging { get; set; }

		public float CoordinateWithMinimumXValue {
			// Min and Max make these properties hold whichever way round the axis start and end
			// values are.
			get { return Math.Min(this.XAxisObject.StartValue, this.XAxisObject.EndValue); }
		}

		public float CoordinateWithMaximumXValue {
			get { return Math.Max(this.XAxisObject.StartValue, this.XAxisObject.EndValue); }
		}

		public float CoordinateWithMinimumYValue {
			get { return Math.Min(this.YAxisObject.StartValue, this.YAxisObject.EndValue); }
		}

		public float CoordinateWithMaximumYValue {
			get { return Math.Max(this.YAxisObject.StartValue, this.YAxisObject.EndValue); }
		}

		public string LinearEquationText {
			get { return this.linearEquationText; }
			set {
				this.linearEquationText = value ?? string.Empty;
				this.LinearEquation.LinearEquationText = this.linearEquationText;
				// If both x ends are 0, the x range is set to -5..5 before the y values are
				// computed from it.
				if (this.XAxisObject.StartValue == 0f && this.XAxisObject.EndValue == 0f) {
					this.XAxisObject.SetDataRange(-5, 5);
				}
				if (!this.ModificationByDragging) {
					// A line takes its extremes at the x ends, so these two values bound it:
					// Y=2X-3 over -5..5 gives -13 and 7.
					float y1 = this.LinearEquation.ValueAt(this.CoordinateWithMinimumXValue);
					float y2 = this.LinearEquation.ValueAt(this.CoordinateWithMaximumXValue);
					float low = Math.Min(y1, y2), high = Math.Max(y1, y2);
					// A horizontal line such as Y=4 gives low = high = 4, which is widened to 3..5
					// so the y range never has zero height.
					if (high - low < 1e-6f) {
						low -= 1;
						high += 1;
					}
					this.YAxisObject.SetDataRange(low, high);
				}
			}
		}

		/// <summary>
		/// Lays out the y axis on the left, the x axis below and the drawing area between them.
		/// </summary>
		public void SetGraphRectArea(Rectangle rect) {
			// Only the width and height of rect are used, and negative sizes clamp to 0. For
			// 300×200 the drawing area is (35,8,257,172), the x axis is (35,180,257,20) and the y
			// axis is (0,8,35,172).
			Rectangle drawing = new Rectangle(YAxisWidth, Margin, Math.Max(0, rect.Width - YAxisWidth - Margin),
				Math.Max(0, rect.Height - XAxisHeight - Margin));
			this.GraphDrawingArea = drawing;
			this.XAxisObject.RectArea = new Rectangle(drawing.Left, drawing.Bottom, drawing.Width, XAxisHeight);
			this.YAxisObject.RectArea = new Rectangle(0, drawing.Top, YAxisWidth, drawing.Height);
		}

		public void Draw(Graphics graphicsObject) {
			using (Brush brush = new SolidBrush(this.GraphBackColor)) {
				// The background and border come first and the axes and curve follow, so the curve
				// paints on top.
				graphicsObject.FillRectangle(brush, this.GraphDrawingArea);
			}
			graphicsObject.DrawRectangle(Pens.Gray, this.GraphDrawingArea);
			this.XAxisObject.Draw(graphicsObject);
			this.YAxisObject.Draw(graphicsObject);
			this.CurveObject.Draw(graphicsObject);
		}

		public bool PointLiesOnObject(Point point) {
			return this.GraphDrawingArea.Contains(point);
		}

		public PointF ConvertPointsToGraphPoints(PointF coordinate) {
			Rectangle area = this.GraphDrawingArea;
			float width = this.CoordinateWithMaximumXValue - this.CoordinateWithMinimumXValue;
			float height = this.CoordinateWithMaximumYValue - this.CoordinateWithMinimumYValue;
			// The mapping is linear, and y is flipped because pixel y grows downward, so the
			// minimum y sits at Bottom. A zero span puts every point at Left or Bottom. With x
			// over -5..5, Left 35 and width 257, x=0 maps to 163.5.
			float x = area.Left + (width == 0 ? 0 : (coordinate.X - this.CoordinateWithMinimumXValue) / width * area.Width);
			float y = area.Bottom - (height == 0 ? 0 : (coordinate.Y - this.CoordinateWithMinimumYValue) / height * area.Height);
			return new PointF(x, y);
		}

		/// <summary>
		/// Converts a control point inside the drawing area to coordinates; false outside it.
		/// </summary>
		public bool ConvertGraphPointsToCoordinates(Point point, out PointF coordinate) {
			coordinate = PointF.Empty;
			Rectangle area = this.GraphDrawingArea;
			// Rectangle.Contains excludes the right and bottom edges, and the zero-size check
			// avoids dividing by zero.
			if (!area.Contains(point) || area.Width == 0 || area.Height == 0) {
				return false;
			}
			float x = this.CoordinateWithMinimumXValue + (point.X - area.Left) * (this.CoordinateWithMaximumXValue - this.CoordinateWithMinimumXValue) / area.Width;
			float y = this.CoordinateWithMinimumYValue + (area.Bottom - point.Y) * (this.CoordinateWithMaximumYValue - this.CoordinateWithMinimumYValue) / area.Height;
			// Both values are rounded to 2 decimals, so equations built from dragged points have
			// short numbers.
			coordinate = new PointF((float)Math.Round(x, 2), (float)Math.Round(y, 2));
			return true;
		}

		/// <summary>
		/// The line through two points; null for two points above each other.
		/// </summary>
		public LinearEquation FindLinearEquationFromTwoPoints(PointF first, PointF second) {
			// Equal x values would divide by zero, so null is returned, and DrawDraggingNewLine
			// draws nothing for null.
			if (first.X == second.X) {
				return null;
			}
			LinearEquation equation = new LinearEquation();
			// The slope is rounded first and the constant is derived from the rounded slope: (1,1)
			// and (3,5) give slope 2 and constant -1.
			equation.Slope = (float)Math.Round((second.Y - first.Y) / (second.X - first.X), 2);
			equation.Constant = (float)Math.Round(first.Y - equation.Slope * first.X, 2);
			return equation;
		}

		/// <summary>
		/// The line of the given slope through the point.
		/// </summary>
		public LinearEquation FindLineEquationFromSlopeAndPoint(LinearEquation linearEquation, PointF point) {
			LinearEquation equation = new LinearEquation();
			equation.Slope = linearEquation.Slope;
			// Only the constant is recomputed: slope 2 through (1,4) gives constant 2.
			equation.Constant = (float)Math.Round(point.Y - linearEquation.Slope * point.X, 2);
			return equation;
		}
	}
}
