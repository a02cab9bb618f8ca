/*
 * Converts a CDXML curve element into drawable shape configurations. Configure reads the line and
 * fill types, fade settings and arrowhead kinds. Process then splits the CurvePoints list into
 * cubic Bézier segments, wraps them in one or more spline configurations, adds up to two
 * arrowheads, and puts all of it into a CompositeShapeConfiguration named "Spline". Process relies
 * on fields that Configure sets: color, fade, arrowhead strings and dash length. A double-pen
 * curve is built as a wide stroke in the curve color followed by a narrower stroke in the
 * background color. Cleanup clears the per-element fields and then hands on to the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using translator.cdxml;
using translator.graphics.gradients;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

using Color = translator.graphics.Color;
using Point = translator.utils.Point;
using LineCap = translator.graphics.shapes.builders.configurations.LineCap;
using LineJoin = translator.graphics.shapes.builders.configurations.LineJoin;

namespace translator.processors.cdxml
{
	public class SplineProcessor<E> : DrawingAttributesProcessor<E> where E : Environment
	{
		protected override string TypeString {
			// Joins the raw attribute strings, so a curve with LineType "Bold" and no FillType
			// yields "Bold_".
			get { return lineType + "_" + fillType; }
		}
		
		public override double LineWidth {
			get {
				return this.lineWidth;
			}
			set {
				lineWidth = value;
			}
		}
		
		public override double BoldWidth {
			get {
				return boldWidth;
			}
			set {
				boldWidth = value;
			}
		}
		
		/// <summary>
		/// Holds the FadePercent attribute after integer division by ten.
		/// </summary>
		public int FadePercent
		{
			get {
				return this.fadePercent;
			}
			
			set {
				this.fadePercent = value;
			}
		}
		
		protected int fadePercent;
		
		public double DashLength {
			get {
				return this.dashLength;
			}
			set {
				this.dashLength = value;
			}
		}
		
		protected Color FadedColor {
			get {
				return this.fadedColor;
			}
			set {
				this.fadedColor = value;
			}
		}
		
		protected Color fadedColor;
		
		/// <summary>
		/// Clears the per-element state this class sets in Configure and Process, then lets the
		/// base class clean up its own.
		/// </summary>
		protected override void Cleanup()
		{
			this.fadedColor = null;
			this.fadePercent = 0;
			this.resultPoints = null;
			this.lineType = null;
			this.fillType = null;
			this.dashLength = 0;
			base.Cleanup();
		}
		
		protected override void Configure()
		{
			
			base.Configure();
			// The cast goes through object because C# will not convert a generic type parameter
			// straight to a concrete class; it throws if the environment is some other type.
			CDXMLEnvironment env = (CDXMLEnvironment)(object) this.myEnvironment;
			ParsedElement element = this.Element;
			// A missing LineType or FillType becomes an empty string, so TypeString and the later
			// string checks never meet an absent value.
			if (element.HasAttribute("LineType")) {
				lineType = element.GetAttribute("LineType");
			} else {
				lineType = String.Empty;
			}
			
			if (element.HasAttribute("FillType")) {
				fillType = element.GetAttribute("FillType");
			} else {
				fillType = String.Empty;
			}
			
			SetAttributesForDrawingElement();
	
			if (this.Faded) {
				// FadePercent is divided by ten with integer division, so "500" gives 50 and "45"
				// gives 4.
				fadePercent = (int.Parse(element.GetAttribute("FadePercent")))/10;
				// Fades the element's own color when it has one, otherwise the document foreground
				// color taken from the environment.
				if (this.color != null) {
				fadedColor = Color.FadeRGB(this.color, fadePercent);
				} else {
					fadedColor = Color.FadeRGB(CDXMLProcessor<E>.ConvertColor(env.ForegroundColor), fadePercent);
				}
			}
			
			// A missing arrowhead kind becomes an empty string; GetArrowheadConfiguration treats
			// any value other than HalfRight, including this default, as a left half-head when it
			// takes that path.
			if(element.HasAttribute("ArrowheadHead")) {
				this.arrowheadHead = element.GetAttribute("ArrowheadHead");
			} else {
				this.arrowheadHead = "";
			}
			
			if(element.HasAttribute("ArrowheadTail")) {
				this.arrowheadTail = element.GetAttribute("ArrowheadTail");
			} else {
				this.arrowheadTail = "";
			}
			
			// Dashed strokes in Process use this length, copied from the hash spacing.
			this.dashLength = this.hashSpacing;
		}
		
		private List<Point> resultPoints;
		
		protected string lineType;
		protected string fillType;
		protected string arrowheadHead;
		protected string arrowheadTail;
		protected double dashLength;

	
		/// <summary>
		/// Fraction of the shaft length used for the arrowhead in GetArrowHeadPart; with the 8 ×
		/// width shaft this gives an arrow width of 2.5 × width.
		/// </summary>
		private const double ARROW_HEAD_HALF_WIDTH = 0.3125;
		private const string ARROW_HEAD_FULL = "Full";
		private const string ARROW_HEAD_HALF_RIGHT = "HalfRight";
		private const string ARROW_HEAD_HALF_LEFT = "HalfLeft";
		private const double FILLED_STROKE_WIDTH = 0.5;
		
		/// <summary>
		/// Used as indices into the curve points for the start arrowhead: point 1 is its base and
		/// point 0 its tip.
		/// </summary>
		private const int ARROWHEAD_AT_END = 0;
		private const int ARROWHEAD_AT_BEGIN = 1;
		
		/// <summary>
		/// Does nothing unless the element has CurvePoints; otherwise it builds the segment list,
		/// chooses the double-pen or single-stroke layout, adds any arrowheads and stores the
		/// composite as ResultingConfiguration.
		/// </summary>
		protected override void Process()
		{
			ParsedElement element = this.Element;
			IShapeBuilderConfiguration resultConfiguration = null;
			SplineConfiguration textConfiguration = null;
			SplineConfiguration textConfiguration2 = null;
			
			List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
			
			if(element.HasAttribute("CurvePoints")) {
				this.resultPoints = CDXMLProcessor<E>.ParsePoints(element.GetAttribute("CurvePoints"), element);
				
				// check for bold lines
				double strokeWidth = 0;
				this.penDouble = false;
				
				// Without a LineType the stroke falls back to 0.5; this width is read only by the
				// Filled step of the single-stroke layout.
				if(element.HasAttribute("LineType")) {
					if(Bold) {
						strokeWidth = BoldWidth;
					} else {
						strokeWidth = LineWidth;
					}
				} else {
					strokeWidth = 0.5;
				}
				
				// CurveSpacing switches on the double-pen layout; the value is divided by 100, so
				// 300 gives 3, which is later added to the half-arrowhead offset.
				if(element.HasAttribute("CurveSpacing")) {
					this.curveSpacing = double.Parse(element.GetAttribute("CurveSpacing"))/100;
					this.penDouble = true;
				}
				
				if(element.HasAttribute("Closed")) {
					if(StringUtils.EqualsIgnoreCase(element.GetAttribute("Closed"), "Yes")) {
						this.closed = true;
					} else {
						this.closed = false;
					}
				} else {
					this.closed = false;
				}
				
				// True only when FillType is present and not "Unspecified", so
				// SetAttributesFromCurveType runs when FillType is absent or is "Unspecified".
				bool hasUnspecifiedFillType = element.HasAttribute("FillType") && 
											  (element.HasAttribute("FillType") && !element.GetAttribute("FillType").Equals("Unspecified"));
				
				if(!hasUnspecifiedFillType) {
					SetAttributesFromCurveType();
				}
				
				List<SegmentConfiguration> bezierCurves = new List<SegmentConfiguration>();
				
				// After index 0, points come in groups of three: each step takes points i and i+3
				// as the segment ends and i+1, i+2 between them. With 10 points, i takes 1 and 4,
				// giving segments 1–4 and 4–7, and i = 7 fails 7 < 7.
				for(int i = 1; i < this.resultPoints.Count - 3; i += 3) {
					CubicCurveConfiguration bezierCurve = new CubicCurveConfiguration(this.resultPoints[i]
					                                                            , this.resultPoints[i + 3]
					                                                            , this.resultPoints[i + 1]
					                                                            , this.resultPoints[i + 2]
					                                                            );
					bezierCurves.Add(bezierCurve);
				}
				
				// A closed curve adds a segment from the second-to-last point back to point 1,
				// with the last point and point 0 in between; for 10 points that is 8 to 1 via 9
				// and 0.
				if(this.closed) {
					CubicCurveConfiguration bezierCurve = new CubicCurveConfiguration(this.resultPoints[this.resultPoints.Count - 2]
					                                                            , this.resultPoints[1]
					                                                            , this.resultPoints[this.resultPoints.Count - 1]
					                                                            , this.resultPoints[0]);
					bezierCurves.Add(bezierCurve);
				}
				
				// Both configurations share the same segment list object.
				if(this.penDouble) {
					textConfiguration2 = new SplineConfiguration(bezierCurves);
					textConfiguration = new SplineConfiguration(bezierCurves);
				} else {
					textConfiguration = new SplineConfiguration(bezierCurves);
				}
				
				// Repeats the fade calculation from Configure for elements that have their own
				// color.
				if(this.Faded && this.color != null) {
					this.fadePercent = (int.Parse(element.GetAttribute("FadePercent")))/10;
					this.fadedColor = Color.FadeRGB(this.color, this.fadePercent);
				}
				
				if(this.penDouble) {
										
					// The outer stroke spans the bold width plus one Width on each side, and the
					// inner stroke in the background color is BoldWidth wide, so two lines of
					// Width remain visible; for Width 1 and BoldWidth 4 the outer stroke is 6.
					double width = this.Width * 2 + this.BoldWidth;
					textConfiguration2.StrokeWidth = width;
					textConfiguration2.Color = this.Color;
					
					textConfiguration.StrokeWidth = this.BoldWidth;
					textConfiguration.Color = this.BackgroundColor;
					textConfiguration.LineCap = LineCap.Round;
					
					SplineConfiguration fadedTextConfiguration = null;
					SplineConfiguration filledTextConfiguration = null;
					SplineConfiguration shadedTextConfiguration = null;
					
					// Only one fill layer is made, chosen in the order faded, filled, shaded.
					if(this.Faded) {
						fadedTextConfiguration = new SplineConfiguration(bezierCurves);
						fadedTextConfiguration.IsFill = true;
						fadedTextConfiguration.FillColor = this.FadedColor;
					} else if (this.Filled) {
						filledTextConfiguration = new SplineConfiguration(bezierCurves);
						filledTextConfiguration.IsFill = true;
						filledTextConfiguration.StrokeWidth = FILLED_STROKE_WIDTH;
						filledTextConfiguration.FillColor = this.color;
					} else if (this.Shaded) {
						shadedTextConfiguration = new SplineConfiguration(bezierCurves);
						shadedTextConfiguration.IsShaded = true;
						shadedTextConfiguration.ConfigurationGradient = RadialGradient.GetOvalGradient(this.Element.Id, this.Color);
					}
					
					if(this.closed) {
						textConfiguration2.IsClosed = true;
						textConfiguration2.LineJoin = LineJoin.Bevel;
					}
					
					// The order added is fill layer, then outer stroke, then inner stroke, so the
					// background-colored inner stroke follows the wide one.
					if(fadedTextConfiguration != null) {
						configurations.Add(fadedTextConfiguration);
					} else if (shadedTextConfiguration != null) {
						configurations.Add(shadedTextConfiguration);
					} else if (filledTextConfiguration != null) {
						configurations.Add(filledTextConfiguration);
					}
					configurations.Add(textConfiguration2);
					configurations.Add(textConfiguration);
					
				} else {
					if(this.Dashed) {
						textConfiguration.IsDashed = true;
						textConfiguration.DashLength = this.dashLength;
					}
					
					if(this.Faded) {
						textConfiguration.IsFill = true;
						textConfiguration.FillColor = this.FadedColor;
					}
					
					// Filled sets the stroke width here, but both branches of the Shaded check
					// below set StrokeWidth again, so the final width comes from there.
					if(this.Filled) {
						textConfiguration.StrokeWidth = strokeWidth;
						textConfiguration.IsFill = true;
					}
					
					// Shaded curves get a radial gradient keyed by the element id and a stroke of
					// Width when bold, 0.5 otherwise; every other curve gets the width field.
					if(this.Shaded) {
						if(Bold) {
							textConfiguration.StrokeWidth = Width;
						} else {
							textConfiguration.StrokeWidth = 0.5;
						}
						textConfiguration.IsShaded = true;
						textConfiguration.ConfigurationGradient = RadialGradient.GetOvalGradient(this.Element.Id, this.Color);
					} else {
						textConfiguration.StrokeWidth = this.width;
					}
					
					textConfiguration.Color = this.Color;
					
					if(this.closed) {
						textConfiguration.IsClosed = true;
						textConfiguration.LineJoin = LineJoin.Bevel;
					}
					
					configurations.Add(textConfiguration);
				}
				
				// Process ArrowHead
	
				IShapeBuilderConfiguration[] arrowHeads = this.GetArrowHeads(this.resultPoints, this.penDouble);
				
				// A slot is null when that end has no arrowhead, so only the heads that exist join
				// the composite.
				for(int i = 0; i < arrowHeads.Length; i++) {
					if(arrowHeads[i] != null) {
						configurations.Add(arrowHeads[i]);
					}
				}
				
				
				// The composite takes the element's z-order.
				resultConfiguration = new CompositeShapeConfiguration("Spline", configurations);
				((CompositeShapeConfiguration) resultConfiguration).ZOrder = this.zOrder;
				this.ResultingConfiguration = resultConfiguration;
			}
		}
		
		
		/// <summary>
		/// Builds a closed GDI+ region from the same point layout; the loop needs i &lt; Count − 4,
		/// so with 8 points only segment 1–4 is added. Each later segment starts from the path's
		/// last point so the segments join, and CloseFigure joins the end back to the start.
		/// </summary>
		protected Region ConvertSplineToRegion(List<Point> points) {
			Region region = null;
			GraphicsPath path = new GraphicsPath();
			
			bool startOfBezier = true;
			for (int i = 1; i < points.Count - 4; i+= 3) {
				if(startOfBezier) {
				path.AddBezier(new PointF((float) points[i].X, (float) points[i].Y),
				               new PointF((float) points[i + 1].X, (float) points[i + 1].Y),
				               new PointF((float) points[i + 2].X, (float) points[i + 2].Y),
				               new PointF((float) points[i + 3].X, (float) points[i + 3].Y));
				                 startOfBezier = false;
				                } else {
				                	path.AddBezier(path.GetLastPoint(),
				                	               new PointF((float) points[i + 1].X, (float) points[i + 1].Y),
				                	               new PointF((float) points[i + 2].X, (float) points[i + 2].Y),
				                	               new PointF((float) points[i + 3].X, (float) points[i + 3].Y));
				                }
			}
			
			path.CloseFigure();
			region = new Region(path);
			return region;
		}
		
		/// <summary>
		/// Returns two slots: 0 for the end arrowhead and 1 for the start. A curveStyle entry 3 or
		/// 5 equal to 1 asks for the end head, and 4 or 6 for the start. The end head uses the
		/// second-to-last point as its base and the last point as its tip.
		/// </summary>
		private IShapeBuilderConfiguration[] GetArrowHeads(List<Point> splinePoints, bool penDouble) {
			IShapeBuilderConfiguration[] arrowHeadConfigurations = new IShapeBuilderConfiguration[2];
			Point basePoint = null;
			Point tipPoint = null;
			bool arrowAtEnd = true;
						
			if( (curveStyle.Length > 3 &&  curveStyle[3] == 1) || (curveStyle.Length > 5 && curveStyle[5] == 1)) {
				basePoint = splinePoints[splinePoints.Count - 2];
				tipPoint = splinePoints[splinePoints.Count - 1];
				
				arrowHeadConfigurations[0] = GetArrowHeadPart(tipPoint, basePoint, splinePoints, arrowAtEnd, penDouble);
			}
			
			if( (curveStyle.Length > 4 && curveStyle[4] == 1) || (curveStyle.Length > 6 && curveStyle[6] == 1)) {
				basePoint = splinePoints[ ARROWHEAD_AT_BEGIN ];
				tipPoint = splinePoints[ARROWHEAD_AT_END];
			
				arrowAtEnd = false;
				arrowHeadConfigurations[1] = GetArrowHeadPart(tipPoint, basePoint, splinePoints, arrowAtEnd, penDouble);
			}
					
			return arrowHeadConfigurations;
		}
		
		public IShapeBuilderConfiguration GetArrowHeadPart(Point tipPoint, Point basePoint, List<Point> splinePoints, bool arrowAtEnd, bool penDouble) {
			
			// When the control point sits on the anchor, a distinct point is searched further
			// along the curve (backward from the end, forward from the start). The tip is then set
			// to that point's mirror image through the base: base (10,0) and found point (6,0)
			// give tip (14,0).
			if (tipPoint.Equals(basePoint)) {
				if(arrowAtEnd) {
					tipPoint = splinePoints[splinePoints.Count - 3];
					
					if(tipPoint.Equals(basePoint)) {
						if(splinePoints.Count > 3) {
							tipPoint = splinePoints[splinePoints.Count - 4];
						}
					}
					
					if(tipPoint.Equals(basePoint)) {
						if(splinePoints.Count > 3) {
							tipPoint = splinePoints[splinePoints.Count - 5];
						}
					}
				} else {
					tipPoint = splinePoints[2];
					if(tipPoint.Equals(basePoint)) {
						if(splinePoints.Count > 3) {
							tipPoint = splinePoints[3];
						}
					}
				}
				double xd = basePoint.X - tipPoint.X;
				double yd = basePoint.Y - tipPoint.Y;
				tipPoint = new Point(basePoint.X + xd, basePoint.Y + yd);
			}
			
			double y, x;
			Point pp1, pp2;
			double theta;
			
			double arrowDeltaX;
			
			// The arrow length is 8 × width along the base-to-tip direction. With d = base − pp1,
			// the lines below move both pp1 and pp2 by 0.15625·d, away from pp1, and arrowWidth is
			// 0.3125·|d|, so a width of 1 gives length 8 and arrowWidth 2.5.
			arrowDeltaX = 8 * this.width;
			theta = GeometricOperations.Angle(basePoint, tipPoint);
			
			pp1 = GeometricOperations.Offset(basePoint, theta, arrowDeltaX);
			y = SplineProcessor<E>.ARROW_HEAD_HALF_WIDTH * ( basePoint.Y - pp1.Y );
			x = -SplineProcessor<E>.ARROW_HEAD_HALF_WIDTH * ( basePoint.X - pp1.X );
			
			pp2 = new Point(basePoint.X - (x / 2), basePoint.Y + (y / 2));
			pp1.X = pp1.X - (x / 2);
			pp1.Y = pp1.Y + (y / 2);
			double arrowWidth = GeometricOperations.Distance(y, x);
			
			// The angle passed on runs from the base to the shifted pp2.
			theta = GeometricOperations.Angle(basePoint, pp2);
			return GetArrowheadConfiguration(basePoint, pp1, pp2, theta, arrowWidth, penDouble, arrowAtEnd);
		}

		private IShapeBuilderConfiguration GetArrowheadConfiguration(Point basePoint, Point startPoint, Point endPoint, double arrowAngle, double arrowWidth, bool penDouble, bool arrowAtEnd) {

			ArrowHeadConfiguration arrowHeadConfiguration = null;
			
			bool leftSide = false;
			bool rightSide = false;
			// Half-heads are pushed sideways by half the stroke width. A double pen adds the curve
			// spacing and two line widths to that offset and widens the head by 2 × boldWidth. It
			// also moves the start and end points apart by that amount each and shifts the base by
			// half of it along the arrow angle.
			double deltaOffset = this.width/2;

			if(penDouble) {
				double deltaWidth = this.boldWidth * 2;
				startPoint = GeometricOperations.Offset(startPoint, arrowAngle, - deltaWidth);
				endPoint = GeometricOperations.Offset(endPoint, arrowAngle, + deltaWidth);
				basePoint = GeometricOperations.Offset(basePoint, arrowAngle, deltaWidth/2);
				arrowWidth = arrowWidth + deltaWidth;
				deltaOffset += this.curveSpacing + this.LineWidth * 2;
			}
			
			string arrowHead;
			bool containsArrowHead = false;
			// The half-head shift happens only when the head kind is set and the full-arrow style
			// flag (3 for the end, 4 for the start) is off, so an arrow requested through flag 5
			// or 6 alone takes this path.
			if(arrowAtEnd) {
				arrowHead = this.arrowheadHead;
				containsArrowHead = (curveStyle.Length > 3 &&  curveStyle[3] == 1);
			} else {
				arrowHead = this.arrowheadTail;
				containsArrowHead = (curveStyle.Length > 4 &&  curveStyle[4] == 1);
			}
				// HalfRight shifts by +deltaOffset with rightSide set; any other string flips the
				// sign and sets leftSide. All three points move along the angle plus a quarter
				// turn, so the head slides perpendicular to the curve.
				if(arrowHead != null && !containsArrowHead) {
				if(StringUtils.EqualsIgnoreCase(arrowHead, SplineProcessor<E>.ARROW_HEAD_HALF_RIGHT)) {
					rightSide = true;
				} else {
					leftSide = true;
					deltaOffset *= -1;
				}
					basePoint = GeometricOperations.Offset(basePoint, arrowAngle + (Math.PI/2), deltaOffset);
					startPoint = GeometricOperations.Offset(startPoint, arrowAngle + (Math.PI/2), deltaOffset);
					endPoint = GeometricOperations.Offset(endPoint, arrowAngle + (Math.PI/2), deltaOffset);
			}
			arrowHeadConfiguration = ArrowHeadConfiguration.GetRectArrowheadShape(basePoint, startPoint, endPoint, arrowWidth, arrowAngle, leftSide, rightSide);
						
			arrowHeadConfiguration.Color = this.color;
			arrowHeadConfiguration.IsFill = true;
			return arrowHeadConfiguration;
		}

		/// <summary>
		/// Gives the miter limit for a join of angle theta in radians, scaled by the stroke width:
		/// theta = π/3 gives 1/sin(π/6) = 2, so 2 × width, and the limit grows without bound as
		/// theta nears 0.
		/// </summary>
		protected double GetMiterLimit(double theta) {
			double miterLimit = (1.0 / Math.Sin(theta / 2.0)) * width;
			return miterLimit;
		}
	}
}
