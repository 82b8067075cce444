/*
 * Hosts an interactive editor for a straight line of the form Y = slope X + constant: two text
 * boxes hold the slope and the constant, and a LinearGraph object drawn above them renders the
 * axes, grid and curve. Text confirmed with Return or the Apply button is built into equation text
 * by GetEquation and pushed into the graph, while the functor properties let a host read or supply
 * the equation, the x range and the division counts. Mouse handlers select the curve on click,
 * preview a new line while dragging and, on release, derive a new equation that is written back to
 * both the graph and the text boxes. The dragging and handle flags are state shared by MouseDown,
 * MouseMove, MouseUp and MouseClick.
 */
namespace torneTec.Common.BasicDotNetControls {

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using torneTec.Common.Foundation;
	using torneTec.Common.Foundation.FundamentalTypes;
	using torneTec.Common.Foundation.BasicDataStructures;
	using torneTec.Common.Foundation.BasicDataStructureInterfaces;
	using torneTec.Common.Foundation.GUIDataStructures;
	using torneTec.Common.Foundation.GUIInterfaces;

	/// <summary>
	/// Graph objects class.
	/// </summary>
	[ToolboxBitmap(typeof(DSResourceFinder), "torneTec.Common.BasicDotNetControls.Resources.LinearFunctionEditor.ico")]
	[Designer(typeof(UserControl))]
	public partial class LinearGraphControl : UserControl {
		/// <summary>
		/// Set in the constructor from the size right after InitializeComponent, including any
		/// scaling it applied, and returned by MinimumControlSize.
		/// </summary>
		private int minControlWidth;
		private int minControlHeight;
		/// <summary>
		/// Holds the last functor given to LinearEquationFunctor; the getter does not return it but
		/// builds a new functor over the text boxes.
		/// </summary>
		private Functor<string> linearEquationFunctor;
		private LinearGraph linearGraphObject; //Main object
		/// <summary>
		/// Set by a left press on a selected curve, either its line or an end handle, and cleared
		/// on every MouseUp; MouseMove draws previews and MouseClick ignores clicks while it is
		/// set.
		/// </summary>
		private bool dragging;
		private int toolTipDelay = DefaultToolTipDelay; // 2 Seconds
		private ToolTip tooltip;
		/// <summary>
		/// Stays empty until the first left-button move of a drag; that move only records the
		/// location, so previews begin with the second move.
		/// </summary>
		private PointF startPoint = PointF.Empty;
		/// <summary>
		/// Lets MouseMove return early when the location is unchanged since the previous event.
		/// </summary>
		private Point lastMousePoint = Point.Empty;
		private const int DefaultToolTipDelay = 2000;

		/// <summary>
		/// Constructor.
		/// </summary>
		public LinearGraphControl() {
			// Created first: the layout of InitializeComponent may scale the control (under Mono it
			// does), and SizeChanged then lays the graph out.
			this.linearGraphObject = new LinearGraph();
			this.InitializeComponent();

			this.minControlHeight = this.Height;
			this.minControlWidth = this.Width;

			// Lays out the equation row and gives the graph its rectangle before the first paint,
			// whether or not SizeChanged has fired.
			this.ResizeControls();
			//To reduce flickering
			this.DoubleBuffered = true;
						
			this.tooltip = new ToolTip();
		}

		/// <summary>
		/// Property to get/set the control background color.
		/// </summary>
		public Color GraphBackColor {
			get {
				return this.linearGraphObject.GraphBackColor;
			}
			set {
				this.linearGraphObject.GraphBackColor = value;
				// Each color setter repaints at once so the change shows without waiting for
				// another event.
				this.Refresh();
			}
		}

		/// <summary>
		/// Property to get/set the x axis color.
		/// </summary>
		public Color XAxisColor {
			get {
				return this.linearGraphObject.XAxisObject.AxisColor;
			}
			set {
				this.linearGraphObject.XAxisObject.AxisColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Property to get/set the y axis color.
		/// </summary>
		public Color YAxisColor {
			get {
				return this.linearGraphObject.YAxisObject.AxisColor;
			}
			set {
				this.linearGraphObject.YAxisObject.AxisColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Property to get/set the color of grid lines in the graph.
		/// </summary>
		public Color GridColor {
			get {
				return this.linearGraphObject.XAxisObject.GridColor;
			}
			set {
				this.linearGraphObject.XAxisObject.GridColor = value;
				this.linearGraphObject.YAxisObject.GridColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Property to Show/Hide the grid lines in the graph.
		/// </summary>
		public bool ShowGridLines {
			// The getter reads only the x axis flag, and the setter keeps both axes equal; unlike
			// the color setters it does not repaint, so the change shows at the next paint.
			get {
				return this.linearGraphObject.XAxisObject.ShowGridLines;
			}
			set {
				this.linearGraphObject.XAxisObject.ShowGridLines = value;
				this.linearGraphObject.YAxisObject.ShowGridLines = value;
			}
		}

		/// <summary>
		/// Property to get/set the color of linear curve in the graph.
		/// </summary>
		public Color CurveColor {
			get {
				return this.linearGraphObject.CurveObject.CurveColor;
			}
			set {
				this.linearGraphObject.CurveObject.CurveColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Property to get/set the tooltip delay.
		/// </summary>
		public int ToolTipDelay {
			get {
				return this.toolTipDelay;
			}
			set {
				// Milliseconds passed to ToolTip.Show for the coordinate tooltip; no range check
				// is made.
				this.toolTipDelay = value;
			}
		}

		/// <summary>
		/// Property to get/set the linear equation for the linear graph control.
		/// </summary>
		public Functor<string> LinearEquationFunctor {
			get {
				// Each call builds a fresh functor that reads the text boxes when invoked, so a
				// caller always gets the text currently on screen.
				return new Functor<string>(() => {
					return GetEquation();
				});
			}
			set {
				this.linearEquationFunctor = value;

				string equation = string.Empty;
				// With a null functor the graph's equation is left as it is and SetEquation
				// receives an empty string.
				if (this.linearEquationFunctor != null) {
					// Getting the data from outside
					equation = this.linearEquationFunctor();

					this.linearGraphObject.LinearEquationText = equation;
					// Read back from the graph so the boxes show the equation as the graph parsed
					// it, not the raw text from the functor.
					equation = this.linearGraphObject.LinearEquation.LinearEquationText;
				}
				SetEquation(equation);
			}
		}	

		/// <summary>
		/// Blank boxes are rewritten to "0" in the UI itself before the text is built from the
		/// labels and boxes.
		/// </summary>
		private string GetEquation() {
			if (string.IsNullOrEmpty(this.textBoxSlope.Text.Trim())) {
				this.textBoxSlope.Text = "0";
			}

			if (string.IsNullOrEmpty(this.textBoxConstant.Text.Trim())) {
				this.textBoxConstant.Text = "0";
			}

			string equation = this.firstLabel.Text + this.textBoxSlope.Text + this.secondLabel.Text + this.textBoxConstant.Text;
			equation = equation.Replace(" ", string.Empty);
			// Traced for slope "2" and constant "-3": "Y = 2X + -3" loses its spaces to become
			// "Y=2X+-3", and removing the first "+" leaves "Y=2X-3".
			if (equation.Contains("+-")) {
				equation = equation.Remove(equation.IndexOf("+"), 1);
			}

			return equation;
		}

		private void SetEquation(string equation) {
			// Parses into a separate LinearEquation, so the boxes are filled without changing the
			// graph's own equation.
			LinearEquation linearEquation = new LinearEquation();
			linearEquation.LinearEquationText = equation;

			this.textBoxSlope.Text = linearEquation.Slope.ToString();
			this.textBoxConstant.Text = linearEquation.Constant.ToString();
		}

		/// <summary>
		/// Property to set the X axis data range.
		/// </summary>
		public Functor<Pair<float, float>> XValueRangeFunctor {
			get {
				return new Functor<Pair<float, float>>(() => {
					float startValue = this.linearGraphObject.XAxisObject.StartValue;
					float endValue = this.linearGraphObject.XAxisObject.EndValue;
					return new Pair<float, float>(startValue, endValue);
				});
			}
			set {
				if (value != null) {
					// The functor is invoked three times here, so it must return the same pair on
					// each call.
					if (value.Invoke() != null) {
						// Getting the data from outside
						float lowerXLimit = value.Invoke().First;
    					float higherXLimit = value.Invoke().Second;
						// Equal limits are widened by one and reversed limits are swapped, so the
						// axis gets start below end: (5, 5) becomes (5, 6) and (4, 1) becomes (1,
						// 4).
						if (lowerXLimit == higherXLimit) {
							higherXLimit++;
						}

						if (higherXLimit < lowerXLimit) {
							float temp = lowerXLimit;
							lowerXLimit = higherXLimit;
							higherXLimit = temp;
						}

						this.linearGraphObject.XAxisObject.StartValue = lowerXLimit;
						this.linearGraphObject.XAxisObject.EndValue = higherXLimit;

						// Assigning the equation text to itself makes the graph process it again
						// against the new range; this is skipped while no equation is set.
						if (!string.IsNullOrEmpty(this.linearGraphObject.LinearEquationText)) { 
							this.linearGraphObject.LinearEquationText = this.linearGraphObject.LinearEquationText;
						}						
					}
				}
			}
		}

		/// <summary>
		/// Property to set the number of divisions in the graph X axis.
		/// </summary>
		public Functor<int> XAxisNumberOfDivisionsFunctor {
			get {
				return new Functor<int>(() => {
					return this.linearGraphObject.XAxisObject.NumberOfDivisions;
				});
			}
			set {
				// A null functor changes nothing; counts of zero or below become 1, which keeps
				// the per-division spacing that the axes get by dividing by this count finite.
				int numberOfDivisionsX = 1;
				if (value != null) {
					//Getting the data from outside
					numberOfDivisionsX = value.Invoke();
					if (numberOfDivisionsX <= 0) {
						numberOfDivisionsX = 1;
					}
					this.linearGraphObject.XAxisObject.NumberOfDivisions = numberOfDivisionsX;
					if (!string.IsNullOrEmpty(this.linearGraphObject.LinearEquationText)) {
						this.linearGraphObject.LinearEquationText = this.linearGraphObject.LinearEquationText;
					}
				}
			}
		}

		/// <summary>
		/// Property to set the number of divisions in the graph Y axis.
		/// </summary>
		public Functor<int> YAxisNumberOfDivisionsFunctor {
			get {
				return new Functor<int>(() => {
					return this.linearGraphObject.YAxisObject.NumberOfDivisions;
				});
			}
			set {
				int numberOfDivisionsY = 1;
				if (value != null) {
					//Getting the data from outside
					numberOfDivisionsY = value.Invoke();
					// Same clamping and re-applying of the equation as for the x axis.
					if (numberOfDivisionsY <= 0) {
						numberOfDivisionsY = 1;
					}
					this.linearGraphObject.YAxisObject.NumberOfDivisions = numberOfDivisionsY;
					if (!string.IsNullOrEmpty(this.linearGraphObject.LinearEquationText)) {
						this.linearGraphObject.LinearEquationText = this.linearGraphObject.LinearEquationText;
					}
				}
			}
		}

		/// <summary>
		/// Gets the minimum size of the control.
		/// </summary>
		/// <returns>Size of the control if it is minimised</returns>
		public System.Drawing.Size MinimumControlSize() {
			System.Drawing.Size defaultSize = new System.Drawing.Size(this.minControlWidth, this.minControlHeight);
			return defaultSize;
		}

		private bool ShowLabelOnCurvePoints {
			get {
				return this.linearGraphObject.CurveObject.ShowLabelOnCurvePoints;
			}
			set {
				this.linearGraphObject.CurveObject.ShowLabelOnCurvePoints = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Draws 2-pixel black lines at the left and right edges, then lets the graph draw itself
		/// over them.
		/// </summary>
		private void LinearGraphControl_Paint(object sender, PaintEventArgs e) {
			Pen pen = new Pen(System.Drawing.Color.Black);
			pen.Width = 2f;
			e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, this.Bottom));
			e.Graphics.DrawLine(pen, new Point(Width, 0), new Point(Width, this.Bottom));
			this.linearGraphObject.Draw(e.Graphics);
		}

		/// <summary>
		/// Anchors the equation group at the bottom centre, the label to its left and the Apply
		/// button to its right, and gives the graph all the space above the group. At 271×260 the
		/// 139×33 group goes to top 260-33-1=226 and left 135-69=66, and the graph rectangle is
		/// 270×225.
		/// </summary>
		private void ResizeControls() {
			this.groupBoxEquation.Top = this.Size.Height - this.groupBoxEquation.Height - 1;
			this.groupBoxEquation.Left = (this.Size.Width / 2) - (this.groupBoxEquation.Width / 2);

			this.labelEquation.Top = this.groupBoxEquation.Location.Y + 10;
			this.labelEquation.Left = this.groupBoxEquation.Location.X - this.labelEquation.Width - 2;

			this.buttonDraw.Top = this.groupBoxEquation.Location.Y + 7;
			this.buttonDraw.Left = this.groupBoxEquation.Right + 5;

			Rectangle rect = new Rectangle();
			rect.X = 0;
			rect.Y = 0;
			rect.Width = this.Width - 1;
			rect.Height = this.groupBoxEquation.Top - 1;
			this.linearGraphObject.SetGraphRectArea(rect);

			this.Refresh();
		}

		private void firstTextBox_KeyUp(object sender, KeyEventArgs e) {
			// Return applies the equation as Apply does, but leaves ModificationByDragging
			// unchanged.
			if (e.KeyCode == Keys.Return) {
				linearGraphObject.LinearEquationText = GetEquation();
				this.Refresh();
			}
		}

		private void secondTextBox_KeyUp(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				linearGraphObject.LinearEquationText = GetEquation();
				this.Refresh();
			}
		}

		private void buttonDraw_Click(object sender, EventArgs e) {
			// Reset before applying, as MouseDown also does; MouseUp sets it to true only for an
			// equation produced by a drag.
			this.linearGraphObject.ModificationByDragging = false;
			linearGraphObject.LinearEquationText = GetEquation();
			this.Refresh();
		}

		private void LinearGraphControl_SizeChanged(object sender, EventArgs e) {
			this.ResizeControls();
		}

		private void LinearGraphControl_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Left) {
				return;
			}

			// A drag can begin only on a curve that is already selected, by pressing its line or
			// either end handle; MouseClick does the selecting.
			if (this.linearGraphObject.CurveObject.Selected &&
				(this.linearGraphObject.CurveObject.PointLiesOnObject(e.Location) ||
				this.linearGraphObject.CurveObject.IsGraphPointInStartSelectionRectangle(e.Location) ||
				this.linearGraphObject.CurveObject.IsGraphPointInEndSelectionRectangle(e.Location))) {
				this.dragging = true;
			} else {
				this.dragging = false;
			}

			// The handle flags are set on any press inside a handle rectangle. They are cleared
			// at each press and at the end of a completed drag in MouseUp.
			this.draggingStartSide = false;
			this.draggingEndSide = false;
			if (this.linearGraphObject.CurveObject.IsGraphPointInStartSelectionRectangle(e.Location)) {
				this.draggingStartSide = true;
			}

			// If the point lies in both handle rectangles, both flags are set, and in MouseUp the
			// end-side result, computed second, replaces the start-side one.
			if (this.linearGraphObject.CurveObject.IsGraphPointInEndSelectionRectangle(e.Location)) {
				this.draggingEndSide = true;
			}

			this.linearGraphObject.ModificationByDragging = false;
		}

		private bool draggingStartSide;
		private bool draggingEndSide;

		private void LinearGraphControl_MouseUp(object sender, MouseEventArgs e) {
			if (this.dragging && this.linearGraphObject.CurveObject.Selected) {
				PointF mousePointInCoordinates = PointF.Empty;
				// A release where the conversion fails discards the drag; dragging is still
				// cleared at the end of the method.
				if (this.linearGraphObject.ConvertGraphPointsToCoordinates(e.Location, out mousePointInCoordinates)) {
					this.linearGraphObject.ModificationByDragging = true;

					LinearEquation newLinearEquationFromDragging = null;
					// A start-handle drag keeps the current end point and builds the line through
					// it and the release point, so an end at (5, 5) and a release at (1, 1) give
					// the line through both points; an end-handle drag does the mirror case.
					if (this.draggingStartSide) {
						PointF newStartPointInCoordinates = PointF.Empty;
						if (this.linearGraphObject.ConvertGraphPointsToCoordinates(e.Location, out newStartPointInCoordinates)) {
							PointF endPointCoordinate = this.linearGraphObject.CurveObject.FindCurveEndingCoordinateInGraph();
							newLinearEquationFromDragging = this.linearGraphObject.FindLinearEquationFromTwoPoints(newStartPointInCoordinates, endPointCoordinate);
						}
					}

					if (this.draggingEndSide) {
						PointF newEndPointInCoordinates = PointF.Empty;
						if (this.linearGraphObject.ConvertGraphPointsToCoordinates(e.Location, out newEndPointInCoordinates)) {
							PointF startPointCoordinate = this.linearGraphObject.CurveObject.FindCurveStartingCoordinateInGraph();
							newLinearEquationFromDragging = this.linearGraphObject.FindLinearEquationFromTwoPoints(startPointCoordinate, newEndPointInCoordinates);
						}
					}

					// A drag of the line body passes the current equation and the release point to
					// FindLineEquationFromSlopeAndPoint.
					if (!this.draggingStartSide && !this.draggingEndSide) {
						newLinearEquationFromDragging = this.linearGraphObject.FindLineEquationFromSlopeAndPoint(this.linearGraphObject.LinearEquation, mousePointInCoordinates);
					}

					if (newLinearEquationFromDragging != null) {
						// Both the graph and the text boxes get the new equation, so a later Apply
						// reproduces it.
						this.linearGraphObject.LinearEquationText = newLinearEquationFromDragging.LinearEquationText;
						this.textBoxSlope.Text = newLinearEquationFromDragging.Slope.ToString();
						this.textBoxConstant.Text = newLinearEquationFromDragging.Constant.ToString();						
					}

					if (this.dragging) {
						// After each completed drag the curve is deselected and the handle flags
						// are cleared, so the next drag needs a new click to select the curve.
						this.linearGraphObject.CurveObject.Selected = false;
						this.draggingStartSide = false;
						this.draggingEndSide = false;

						this.Refresh();
					}

					this.Refresh();
				}
			}
			// Cleared on every release, including non-left buttons and failed conversions.
			this.dragging = false;
		}

		private void LinearGraphControl_MouseMove(object sender, MouseEventArgs e) {
			if (this.lastMousePoint == e.Location) {
				return;
			}
			this.lastMousePoint = e.Location;

			if (this.linearGraphObject.CurveObject.PointLiesOnObject(e.Location)) {
				this.Cursor = Cursors.Hand;
			} else {
				this.Cursor = Cursors.Arrow;
			}
			PointF pointInCoordinates = PointF.Empty;
			// True when the screen point converts to graph coordinates; the coordinate tooltip and
			// the drag preview are shown only then.
			bool pointLiesOnObject = this.linearGraphObject.ConvertGraphPointsToCoordinates(e.Location, out pointInCoordinates);
			if (pointLiesOnObject && (this.dragging == false)) {
				this.tooltip.Tag = pointInCoordinates.ToString();
				// Displays the mouse location
				this.tooltip.Show(pointInCoordinates.ToString(), this, new Point(e.X + 20, e.Y + 10), this.toolTipDelay);
			}

			if (this.dragging && this.linearGraphObject.CurveObject.Selected) {
				if (e.Button == MouseButtons.Left) {
					// Refresh erases the previous preview first; the new one is drawn on a
					// Graphics from CreateGraphics outside the paint cycle, so it disappears at
					// the next repaint.
					this.Refresh();
					if (this.startPoint == Point.Empty) {
						this.startPoint = e.Location;
					} else {
						Graphics gObj = this.CreateGraphics();
						LinearEquation newLinearEquationFromDragging = null;
						
						// Unlike in MouseDown, a handle flag is also set when the pointer passes
						// over a handle during the drag, and it stays set until MouseUp completes
						// the drag.
						if (this.linearGraphObject.CurveObject.IsGraphPointInStartSelectionRectangle(e.Location)) {
							this.draggingStartSide = true;
						}
						if (this.draggingStartSide) {
							PointF newStartPointInCoordinates = PointF.Empty;
							if (this.linearGraphObject.ConvertGraphPointsToCoordinates(e.Location, out newStartPointInCoordinates)) {
								PointF endPointCoordinate = this.linearGraphObject.CurveObject.FindCurveEndingCoordinateInGraph();
								newLinearEquationFromDragging = this.linearGraphObject.FindLinearEquationFromTwoPoints(newStartPointInCoordinates, endPointCoordinate);
							}
						}

						if (this.linearGraphObject.CurveObject.IsGraphPointInEndSelectionRectangle(e.Location)) {
							this.draggingEndSide = true;
						}
						if (this.draggingEndSide) {
							PointF newEndPointInCoordinates = PointF.Empty;
							if (this.linearGraphObject.ConvertGraphPointsToCoordinates(e.Location, out newEndPointInCoordinates)) {
								PointF startpointCoordinate = this.linearGraphObject.CurveObject.FindCurveStartingCoordinateInGraph();
								newLinearEquationFromDragging = this.linearGraphObject.FindLinearEquationFromTwoPoints(startpointCoordinate, newEndPointInCoordinates);
							}
						}

						if (!this.draggingStartSide && !this.draggingEndSide) {
							newLinearEquationFromDragging = this.linearGraphObject.FindLineEquationFromSlopeAndPoint(this.linearGraphObject.LinearEquation, pointInCoordinates);
						}

						if (pointLiesOnObject && this.dragging) {
							// While dragging, the tooltip shows the previewed equation text
							// instead of the coordinates.
							this.tooltip.Show(newLinearEquationFromDragging.LinearEquationText, this, new Point(e.X + 20, e.Y + 10));
						}
						if (pointLiesOnObject) {
							this.linearGraphObject.CurveObject.DrawDraggingNewLine(gObj, newLinearEquationFromDragging);
						}
						gObj.Dispose();
					}
				}
			}
		}

		private void LinearGraphControl_MouseClick(object sender, MouseEventArgs e) {
			//Sometimes the parent sends (null/clicked object as null)
			MouseEventArgs mouseClickEvent = e as MouseEventArgs;
			if (mouseClickEvent == null) {
				return;
			}
			// WinForms raises MouseClick before MouseUp, so the release that ends a drag still
			// finds dragging set here and does not change the selection.
			if (this.dragging) {
				return;
			}
			// Clicks outside the graph's area leave the selection alone; inside it, a click on the
			// curve selects it and a click elsewhere deselects it.
			if (this.linearGraphObject.PointLiesOnObject(mouseClickEvent.Location)) {
				if (this.linearGraphObject.CurveObject.PointLiesOnObject(mouseClickEvent.Location)) {
					if (this.linearGraphObject.CurveObject.Selected == false) {
						this.linearGraphObject.CurveObject.Selected = true;
						this.Refresh();
					}
				} else if (this.linearGraphObject.CurveObject.Selected) {
					this.linearGraphObject.CurveObject.Selected = false;
					this.Refresh();
				}
			}
		}
	}
}
