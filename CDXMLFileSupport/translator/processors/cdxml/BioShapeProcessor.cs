/*
 * Turns a ChemDraw BioShape element into a composite of closed cubic splines. Configure reads the
 * element's position, axis ends, fill, line and fade attributes. Process calls the abstract
 * CreateProgram, splits programScript into words, and runs them in ProcessAlgorithm, a postfix
 * stack machine whose path commands build point lists of one start point plus three points per
 * cubic segment. Process then samples those curves to measure their bounds and builds a matrix
 * that fits them to the element's axes. CreateSplines transforms each point list with that matrix
 * into a styled SplineConfiguration, and Cleanup resets the per-element fields to their starting
 * values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.XPath;
using translator.cdxml;
using translator.graphics;
using translator.graphics.gradients;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using Environment = translator.Environment;
using Math = System.Math;


namespace translator.processors.cdxml
{
	/**
	 * Translate BioShape spec from ChemDraw format
	 * to an active object (see Active Object pattern).
	 */
	public abstract class BioShapeProcessor<E> : DrawingAttributesProcessor<E> where E : translator.Environment
	{
		#region Character constants

		/// <summary>
		/// Only space, line feed and carriage return split the program into words in
		/// CreateProgramWords; tabs and other whitespace stay inside a word.
		/// </summary>
		protected const char SPACE_SEPARATOR = ' ';
		protected const char NEW_LINE_SEPARATOR = '\n';
		protected const char CARRIAGE_RETURN_SEPARATOR = '\r';
		#endregion

		#region Command constants

		// Math Commands.
		protected const System.String COMMAND_ADD = "add";
		/// <summary>
		/// Binary math words such as add, sub, mul and div pop two values and push one; with fewer
		/// than two values on the stack the word is skipped and the stack stays as it was.
		/// </summary>
		protected const System.String COMMAND_SUB = "sub";
		protected const System.String COMMAND_MUL = "mul";
		protected const System.String COMMAND_DIV = "div";
		/// <summary>
		/// sin, cos and tan read their argument in degrees, so 30 sin replaces 30 with 0.5.
		/// </summary>
		protected const System.String COMMAND_SIN = "sin";
		protected const System.String COMMAND_COS = "cos";
		protected const System.String COMMAND_TAN = "tan";
		protected const System.String COMMAND_NEG = "neg";
		protected const System.String COMMAND_REG = "reg";
		protected const System.String COMMAND_SQRT = "sqrt";
		/// <summary>
		/// dist pops x and y and pushes sqrt(x*x + y*y); sinxy and cosxy push y or x divided by
		/// that length, so 3 4 sinxy gives 0.8 and 3 4 cosxy gives 0.6.
		/// </summary>
		protected const System.String COMMAND_DIST = "dist";
		protected const System.String COMMAND_SINXY = "sinxy";
		protected const System.String COMMAND_COSXY = "cosxy";
		
		// Path construction commands.
		protected const System.String COMMAND_MOVE = "move";
		/// <summary>
		/// move and moveto behave the same; for the other path words the -to form takes absolute
		/// coordinates, while the plain form adds the current shape's last point.
		/// </summary>
		protected const System.String COMMAND_MOVE_TO = "moveto";
		protected const System.String COMMAND_CURVE = "curve";
		protected const System.String COMMAND_CURVE_TO = "curveto";
		/// <summary>
		/// The gx and gy curve words take only an end point and derive both control points from the
		/// current and end points, bending along x first or along y first.
		/// </summary>
		protected const System.String COMMAND_GX_CURVE = "gxcurve";
		protected const System.String COMMAND_GX_CURVE_TO = "gxcurveto";
		protected const System.String COMMAND_GY_CURVE = "gycurve";
		protected const System.String COMMAND_GY_CURVE_TO = "gycurveto";
		/// <summary>
		/// Line words emit a cubic whose control points sit on its ends, which draws a straight
		/// segment.
		/// </summary>
		protected const System.String COMMAND_LINE = "line";
		protected const System.String COMMAND_LINE_TO = "lineto";
		protected const System.String COMMAND_H_LINE = "hline";
		protected const System.String COMMAND_V_LINE = "vline";
		/// <summary>
		/// cap appends a rounded turn from the shape's last point to a given point, built by
		/// CalcCapCurves.
		/// </summary>
		protected const System.String COMMAND_CAP = "cap";
		protected const System.String COMMAND_CAP_TO = "capto";
		
		// Path modification commands.
		protected const System.String COMMAND_FINISH_X = "finishx";
		protected const System.String COMMAND_FINISH_Y = "finishy";
		/// <summary>
		/// flipx and flipy append a mirrored copy of every shape, while finishx and finishy extend
		/// only the current shape with a mirrored half.
		/// </summary>
		protected const System.String COMMAND_FLIP_X = "flipx";
		protected const System.String COMMAND_FLIP_Y = "flipy";
		
		// Misc commands.
		protected const System.String COMMAND_OFFSET_POINTS = "offsetpoints";
		/// <summary>
		/// curvepoints builds a whole closed shape from every value on the stack and then empties
		/// the stack.
		/// </summary>
		protected const System.String COMMAND_CURVE_POINTS = "curvepoints";
		/// <summary>
		/// control pops a parameter index, a point and a drag angle into a CDPControl.
		/// </summary>
		protected const System.String COMMAND_CONTROL = "control";

		#endregion

		#region Constants

		/// <summary>
		/// Divided by FADE_PERCENT_SCALE_FACTOR this gives 100, the fadePercent at which a None
		/// fill is dropped; the default 300 becomes 30.
		/// </summary>
		protected const int MAXIMUM_FADE_PERCENT = 1000;
		protected const int DEFAULT_FADE_PERCENT = 300;
		protected const int DEFAULT_DASH_LENGTH = 4;
		protected const int FADE_PERCENT_SCALE_FACTOR = 10;
		/// <summary>
		/// The box diagonal is divided by this to get the x scale used when UseMinorAxis returns
		/// false.
		/// </summary>
		protected const int TRANSFORMATION_MATRIX_SCALE_FACTOR = 1000;
		protected const int TRANSFORMATION_MATRIX_DEFAULT_VALUE = 0;
		/// <summary>
		/// Counts reported through CircleIntersectionResult.NumberIntersections.
		/// </summary>
		protected const int NO_INTERSECTION_POINTS = 0;
		protected const int ONE_INTERSECTION_POINT = 1;
		protected const int TWO_INTERSECTION_POINTS = 2;
		/// <summary>
		/// Together these give a sampling value of min(0.125, 20 / length) for each segment in
		/// Process.
		/// </summary>
		protected const double MINIMUM_SPLINE_SEGMENT_DISTANCE = 20F;
		protected const double MINIMUM_SPLINE_PRECISION = 0.125F;

		#endregion

		#region Inner types
		
		// Result of intersecting a circle with a line.
		private class CircleIntersectionResult
		{
			#region Data members
			
			/// <summary>
			/// Holds 0, 1 or 2; IntersectionPoint2 is set only in the two-point case, and
			/// IntersectionPoint1 stays null when there is none.
			/// </summary>
			private int numberIntersections;
			private translator.utils.Point intersectionPoint1; // Closest point
			private translator.utils.Point intersectionPoint2;

			#endregion

			#region Properties span

			public int NumberIntersections
			{
				get { return (numberIntersections); }
				set { numberIntersections = value; }
			}

			public translator.utils.Point IntersectionPoint1
			{
				get { return intersectionPoint1; }
				set { intersectionPoint1 = value; }
			}

			public translator.utils.Point IntersectionPoint2
			{
				get { return intersectionPoint2; }
				set { intersectionPoint2 = value; }	
			}
			#endregion
		}

		// Holds various data about curve rendering.
		protected class CurveParameters
		{
			private int fadePercent;
			private bool dash;
			private bool bold;
			private bool filled;
			private bool faded;
			private bool shaded;
			private translator.graphics.Color color;
		
			public int FadePercent
			{
				get { return fadePercent; }
				set { fadePercent = value; }
			}

			public bool Dash
			{
				get { return dash; }
				set { dash = value; }
			}

			public bool Bold
			{
				get { return bold; }
				set { bold = value; }
			}

			public bool Filled
			{
				get { return filled; }
				set { filled = value; }
			}

			public bool Faded
			{
				get { return faded; }
				set { faded = value; }
			}

			public translator.graphics.Color Color
			{
				get { return color; }
				set { color = value; }
			}

			public bool Shaded
			{
				get { return shaded; }
				set { shaded = value; }
			}
		}

		/** Holds parameters for curve shapes (e.g. a, b, c, and points 1-10). */
		protected class CDPParam
		{
			/// <summary>
			/// The setter keeps the value within [vmin, vmax]; with the default bounds 0 and 1E+100
			/// a value of -3 is stored as 0.
			/// </summary>
			private double cDPParamvalue;
			private double vmin, vmax;

			public double CDPParamValue
			{
				get { return (cDPParamvalue); }
				set
				{
					if (value < vmin)
						cDPParamvalue = vmin;
					else
						cDPParamvalue = value > vmax ? vmax : value;
				}
			}

			/// <summary>
			/// Changing Max or Min later does not re-clamp a value already stored.
			/// </summary>
			public double Max
			{
				get { return vmax; }
				set { vmax = value; }
			}

			public double Min
			{
				get { return vmin; }
				set { vmin = value; }
			}

			public CDPParam()
			{
				this.cDPParamvalue = 0;
				this.vmin = 0;
				this.vmax = 1E+100D;
			}

			/// <summary>
			/// The bounds are set before the value goes through the clamping setter, so the clamp
			/// uses the defaults.
			/// </summary>
			public CDPParam(double cDPParamvalue)
			{
				this.vmin = 0;
				this.vmax = 1E+100D;
				this.CDPParamValue = cDPParamvalue;
			}
		}

		/** Holds a Bio Shape control parameter -- an arrow. */
		protected class CDPControl
		{
			/// <summary>
			/// Filled by the control word from four stack values, the index and drag angle rounded
			/// to integers.
			/// </summary>
			private int ixParam;
			private int dragAngle;
			private translator.utils.Point point;

			#region Properties span

			public int IxParam
			{
				get { return ixParam; }
				set { ixParam = value; }
			}

			public int DragAngle
			{
				get { return dragAngle; }
				set { dragAngle = value; }
			}

			public translator.utils.Point Point
			{
				get { return point; }
				set { 	point = value; }
			}
			#endregion

			#region Constructors
			
			public CDPControl()
			{}

			public CDPControl(translator.utils.Point point)
			{
				this.point = point;
			}

			#endregion
		}
		
		#endregion

		#region Data members

		/// <summary>
		/// The type of Bio shape of the current element
		/// </summary>
		protected string bioShapeType;
		protected string fillType;
		protected string lineType;
		protected translator.utils.Point position; //2D so no Point3D
		/// <summary>
		/// Axis ends are half-extents from position; Process doubles their distances to get the box
		/// the shape is fitted to.
		/// </summary>
		protected translator.utils.Point minorAxis; 
		protected translator.utils.Point majorAxis; 
		/// <summary>
		/// Raw FadePercent attribute divided by 10, so 300 becomes 30; 100 with a None fill means
		/// no fill at all.
		/// </summary>
		protected int fadePercent;
		/// <summary>
		/// Null parts concatenate as empty text, so a missing LineType with fill Solid yields
		/// _Solid.
		/// </summary>
		protected override string TypeString
		{
			get 
			{
				return lineType + "_" + fillType;
			}
		}
		/// <summary>
		/// Values GetParameter returns for the first names the program defines, matched by
		/// position.
		/// </summary>
		protected List<CDPParam> programParameters; //Bio shape specific
		/// <summary>
		/// Stroke width given to every spline; BoldWidth replaces LineWidth when the line type
		/// contains Bold.
		/// </summary>
		protected double bioShapeWidth;
		protected StringBuilder programScript;
		protected List<string> programWords;
		/// <summary>
		/// Running bounds of the sampled curves in Process; the first measured segment overwrites
		/// these starting values, and Cleanup restores them.
		/// </summary>
		protected double xMin = Double.MaxValue;
		protected double yMin = Double.MaxValue;
		protected double xMax = 0;
		protected double yMax = 0;
		protected List<System.String> shapeTypes; // for debugging		
		/// <summary>
		/// Cursor into programWords used by GetNextWord; ProcessAlgorithm sets it to 0 before
		/// reading.
		/// </summary>
		protected int currentWordIndex = 0;
		/// <summary>
		/// Built in Process and read by CreateGenericSplines for every point.
		/// </summary>
		protected Matrix2D transformationMatrix;		
		protected bool flipY = true;
		
		#endregion

		#region Processor pattern methods

		/// <summary>
		/// Constructor for BioShapeProcessor
		/// </summary>
		public BioShapeProcessor() 
		{
		}

		protected override void Configure()
		{
			base.Configure();
			/* get position, bio shape type, end points, fill type, and line type to start a Bio shape */

			position = ParseCoords(Element.GetAttribute("Position"), Element);
			// Position and both axis ends are required here; FillType and LineType below are read
			// only when present and otherwise keep their current value.
			bioShapeType = Element.GetAttribute("BioShapeType");
			minorAxis = ParseCoords(Element.GetAttribute("MinorAxisEnd3D"), Element);
			majorAxis = ParseCoords(Element.GetAttribute("MajorAxisEnd3D"), Element);

			if (Element.HasAttribute("FillType"))
			{
				fillType = Element.GetAttribute("FillType");
			}

			if (Element.HasAttribute("LineType"))
			{
				lineType = Element.GetAttribute("LineType");
			}

			SetAttributesForDrawingElement();

			if (Element.HasAttribute("FadePercent")) 
			{
				// ChemDraw factors in percents by a factor of 10 in the CDXML colortable
				// due to the limited fixed-range of 8-bit colors (0-255)
				fadePercent = Int32.Parse(Element.GetAttribute("FadePercent")) / FADE_PERCENT_SCALE_FACTOR;
			}
			else 
			{
				// Without the attribute the default gives the same 30 that an attribute value of
				// 300 would.
				fadePercent = DEFAULT_FADE_PERCENT / FADE_PERCENT_SCALE_FACTOR;
			}
        
			bioShapeWidth = LineWidth;
        
			// Any LineType containing Bold, including one that also contains Dashed, strokes with
			// BoldWidth.
			if (lineType != null && lineType.IndexOf("Bold") != -1) 
			{
				bioShapeWidth = BoldWidth;
			}

			// Fresh empty lists for this element; Process refills programWords after CreateProgram
			// runs.
			programWords = new List<string>();
			programParameters = new List<CDPParam>();
		}

		protected override void Process()
		{
			// The cast through object lets the generic Environment be read as a CDXMLEnvironment;
			// it throws InvalidCastException for any other environment type.
			CDXMLEnvironment cdxmlEnv = (CDXMLEnvironment)(object)Environment;
			
			// Doubling the half-extents gives the target box: a major axis end 50 units from
			// position gives a width of 100.
			double bioShapeBoundingBoxWidth = GeometricOperations.Distance(position, majorAxis) * 2;
			double bioShapeBoundingBoxHeight = GeometricOperations.Distance(position, minorAxis) * 2;
			
			// CreateProgram runs against a fresh builder, and CreateProgramWords then splits
			// whatever it left there.
			programScript = new StringBuilder();
			CreateProgram();
			programWords = new List<string>();
			CreateProgramWords();
			
			List<CDPControl> programControlParameters = new List<CDPControl>();

			// Process the program onto a set of shapes
			List< List<translator.utils.Point> > shapes = ProcessAlgorithm(programParameters, programControlParameters);

			bool firstShape = true;
			
			// With no shapes the bounds keep the starting values set by the field initializers or
			// Cleanup.
			if (shapes.Count > 0)
			{
                // Calculate the shape extreme coordinate values
                foreach (List<translator.utils.Point> shapePoints in shapes)
                {
                	
                	// Point is a reference type here (its members are assigned through the loop
                	// variable), so this copy holds the same objects and negating Y also changes
                	// the points in shapes that CreateSplines transforms later.
                	List<translator.utils.Point> flippedPoints = new List< translator.utils.Point >(shapePoints);
                	
                	// Flip the y coordinates of the shape points
                	foreach (translator.utils.Point shapePoint in flippedPoints)
                	{
                		shapePoint.Y = -shapePoint.Y;
                	}
                	
                	// Add first points to beginning & last points to end (for bezier curve drawing)
                	flippedPoints.Insert(0, flippedPoints[0]);
                	// Every shape the base ProcessAlgorithm adds holds at least one point, so
                	// index 0 exists before the end points are repeated.
                	flippedPoints.Add(flippedPoints[flippedPoints.Count - 1]);
                	
                	List<SegmentConfiguration> shapeSegments = BuildSegmentBeziers(flippedPoints);
                	
                	foreach (SegmentConfiguration currentSegment in shapeSegments)
                	{
                		CubicCurveConfiguration cubicCurve = (CubicCurveConfiguration) currentSegment;
                		
                		// The control polygon length is at least the curve's length and chooses
                		// the sampling value passed to BezierFunction.
                		double segmentSegmentDistance = GeometricOperations.Distance(cubicCurve.BeginPoint, cubicCurve.ControlPoint) +
                			GeometricOperations.Distance(cubicCurve.ControlPoint, cubicCurve.ControlPoint2) +
                			GeometricOperations.Distance(cubicCurve.ControlPoint2, cubicCurve.EndPoint);
                		
                		double bezierPrecision;

                		// Both branches give min(0.125, 20 / length): a length of 100 gives 0.2,
                		// capped to 0.125, while 400 gives 0.05, so longer segments are sampled
                		// more finely.
                		if (segmentSegmentDistance < MINIMUM_SPLINE_SEGMENT_DISTANCE)
                		{
                			bezierPrecision = MINIMUM_SPLINE_PRECISION;
                		}
                		else
                		{
							bezierPrecision = MINIMUM_SPLINE_SEGMENT_DISTANCE / segmentSegmentDistance;
                			
							if (bezierPrecision > MINIMUM_SPLINE_PRECISION)
                			{
                				bezierPrecision = MINIMUM_SPLINE_PRECISION;
                			}
                		}
                		
                		List<translator.utils.Point> shapeBezier = AlgebraicOperations.BezierFunction(bezierPrecision, cubicCurve);
                		
						// Get extremes from this shape
                		translator.utils.Point firstBezierPoint = shapeBezier[0];
                		
                		// Bounds start from the first sample rather than from the fields, which
                		// hold placeholders until a segment is measured.
                		double xMaxTemp = firstBezierPoint.X;
                		double xMinTemp = firstBezierPoint.X;
                		double yMaxTemp = firstBezierPoint.Y;
                		double yMinTemp = firstBezierPoint.Y;

                		for (int i = 1; i < shapeBezier.Count; i++)
                		{
                			translator.utils.Point bezierPoint = shapeBezier[i];

                			xMaxTemp = Math.Max(xMaxTemp, bezierPoint.X);
                			xMinTemp = Math.Min(xMinTemp, bezierPoint.X);
                			yMaxTemp = Math.Max(yMaxTemp, bezierPoint.Y);
                			yMinTemp = Math.Min(yMinTemp, bezierPoint.Y);
                		}
                		
                		// Get extreme coordinates for all shapes found thus far
                		if (firstShape)
                		{
                			// firstShape is cleared after the first segment, not the first shape,
                			// so only that segment replaces the starting values.
                			xMax = xMaxTemp;
                			xMin = xMinTemp;
                			yMax = yMaxTemp;
                			yMin = yMinTemp;
                			firstShape = false;
                		}
                		else
                		{
                			xMax = Math.Max(xMax, xMaxTemp);
                			xMin = Math.Min(xMin, xMinTemp);
                			yMax = Math.Max(yMax, yMaxTemp);
                			yMin = Math.Min(yMin, yMinTemp);
                		}
                	}
                }
			}
			
			// Adjust for line width 
			xMax -= lineWidth / 2 - cdxmlEnv.LineWidth / 2;
			// Each bound moves inward by half the difference between this element's and the
			// environment's line width; with 2 and 1, xMin rises by 0.5 and xMax falls by 0.5.
			xMin += lineWidth / 2 - cdxmlEnv.LineWidth / 2;
			yMax -= lineWidth / 2 - cdxmlEnv.LineWidth / 2;
			yMin += lineWidth / 2 - cdxmlEnv.LineWidth / 2;

			double xLength = xMax - xMin;
			double yLength = yMax - yMin;
			
			/* calculate unscaled transformation matrix */

			transformationMatrix = new Matrix2D();

			// UseMinorAxis is virtual; the default true fits the measured bounds to the axis box.
			if (UseMinorAxis())
			{
				// Translate
				transformationMatrix.Translate(-xMin - xLength / 2, -yMin - yLength / 2);
			
				// Scale
				if (xLength != 0 && yLength != 0)
				{
					// Example: x bounds from -10 to 30 give xLength 40 and a centering shift of
					// -10; a target width of 100 then gives an x scale of 2.5. A zero length skips
					// scaling so nothing divides by zero.
					transformationMatrix.ScaleXY(bioShapeBoundingBoxWidth / xLength, bioShapeBoundingBoxHeight / yLength);
				}

				// Rotate and translate to final position
				transformationMatrix.Rotate(Math.Atan2((majorAxis.Y - position.Y), (majorAxis.X - position.X)));
				// The rotation above is the Atan2 angle of the major axis end relative to
				// position, in radians; an end directly to the right of position gives 0 and keeps
				// the orientation.
				transformationMatrix.Translate(position);
			}
			else
			{
				// Unity scale as this isn't used in bitmap space
				transformationMatrix.ScaleXY(Math.Sqrt(bioShapeBoundingBoxWidth * bioShapeBoundingBoxWidth + bioShapeBoundingBoxHeight * bioShapeBoundingBoxHeight)/TRANSFORMATION_MATRIX_SCALE_FACTOR, TRANSFORMATION_MATRIX_DEFAULT_VALUE);
				// The preceding scale is the box diagonal over 1000, so a 300 by 400 box gives 500
				// / 1000 = 0.5; this rotation follows the direction from the minor axis end to the
				// major axis end.
				transformationMatrix.Rotate(Math.Atan2((majorAxis.Y - minorAxis.Y), (majorAxis.X - minorAxis.X)));
				// The final shift is position minus the sum of both axis ends, computed with Point
				// arithmetic.
				transformationMatrix.Translate(position.Subtract(majorAxis.Add(minorAxis)));
			}
			
			// Create a spline for each composite
			List<IShapeBuilderConfiguration> interiorSplines = CreateSplines(shapes);

			// Make composite shape builder configuration
			CompositeShapeConfiguration compositeConfiguration = new CompositeShapeConfiguration(
				bioShapeType, (ICollection<IShapeBuilderConfiguration>)interiorSplines);

			// The composite is named by bioShapeType and carries the element's z order.
			compositeConfiguration.ZOrder = zOrder;
			ResultingConfiguration = compositeConfiguration;
		}

		/** Calls any post-processing clean up code needed */
		protected override void Cleanup()
		{
			// Clears per-element state; the bounds go back to the field initializer values, and
			// the word cursor to 0.
			position = null;
			bioShapeType = null;
			programWords = null;
			currentWordIndex = 0;
			fillType = null;
			lineType = null;
			minorAxis = null;
			majorAxis = null;
			fadePercent = 0;
			programParameters = null;
			
			xMin = Double.MaxValue;
			yMin = Double.MaxValue;
			xMax = 0;
			yMax = 0;
			
			transformationMatrix = null;
			base.Cleanup();
		}
		#endregion
		
		#region Commands methods abstract method
		
		protected abstract void CreateProgram();
		
		#endregion
		
		#region Control commands methods

		/// <summary>
		/// Transforms control points
		/// </summary>
		/// <param name="programControlParameters">list of control points from parsing the program</param>
		/// <param name="matrix">transformation matrix containing the transformation from program space to bitmap like space</param>
		protected void TransformControls(List<CDPControl> programControlParameters, Matrix2D matrix)
		{
			// Each control's Point is replaced by the transformed point rather than changed in
			// place.
			if (programControlParameters.Count > 0)
			{
				foreach (CDPControl cp in programControlParameters)
				{
					// Transform point
					Point transformedPoint = matrix.Transform(cp.Point);
					cp.Point = transformedPoint;
				}
			}
		}

		#endregion
		
		#region Shapes creation methods
		
		/// <summary>
		/// Subclasses can override this to style the splines differently, for example by returning
		/// CreateShadedSplines.
		/// </summary>
		protected virtual List<IShapeBuilderConfiguration> CreateSplines(List<List<translator.utils.Point>> shapes)
		{
			return CreateGenericSplines(shapes);
		}
		
		private List<IShapeBuilderConfiguration> CreateGenericSplines(List<List<translator.utils.Point>> shapes)
		{
			List<IShapeBuilderConfiguration> interiorSplines = new List<IShapeBuilderConfiguration>();
			
			for (int j = 0; j < shapes.Count; j++)
			{
				List<translator.utils.Point> shapePoints = shapes[j];
				// Transformed points are new objects in a new list; the shape lists themselves are
				// left as they are.
				List<translator.utils.Point> transformedShapePoints = new List<translator.utils.Point>();
				
				if (shapePoints.Count > 0)
				{
					foreach (translator.utils.Point shapePoint in shapePoints)
					{
						// Transform points to rotated and positioned bitmap space and
						// add it to the shape point collection
						transformedShapePoints.Add(transformationMatrix.Transform(shapePoint));
					}
				}
				
				// Create and configure a spline
				List<SegmentConfiguration> segmentConfigurations = new List<SegmentConfiguration>();
				
				// Each shape is expected to hold 1 + 3n points, the start point plus three per
				// path word. Curves take points k-1 to k+2, so 7 points give curves over points
				// 0-3 and 3-6, each one starting where the previous ended.
				for (int k = 1; k < transformedShapePoints.Count; k += 3)
				{
					// Add a cubic curve
					CubicCurveConfiguration newCubicCurve = new CubicCurveConfiguration(transformedShapePoints[k - 1], transformedShapePoints[k + 2], transformedShapePoints[k], transformedShapePoints[k + 1]);
					segmentConfigurations.Add(newCubicCurve);
				}
				
				SplineConfiguration newSpline = new SplineConfiguration(segmentConfigurations);
				
				// Add properties
				newSpline.StrokeWidth = bioShapeWidth;
				// Fill is on by default and only the fully faded None case turns it off, so a None
				// fill with any other fade still gets a faded fill.
				newSpline.IsFill = true;
				newSpline.LineJoin = LineJoin.Round;
				newSpline.IsClosed = true;
				
				// fadePercent 100 is MAXIMUM_FADE_PERCENT scaled down; with the default 30, every
				// fill type other than Solid gets Color faded by 30.
				if ("Solid".Equals(fillType)) // inherit color
				{
					// create inherited coloring
					newSpline.FillColor = Color;
				}
				else if ("None".Equals(fillType) && fadePercent == MAXIMUM_FADE_PERCENT / FADE_PERCENT_SCALE_FACTOR) // fully transparent
				{
					// fully transparent coloring
					newSpline.IsFill = false;
				}
				else // inherit color, change fade percent
				{
					// create semi-transparent coloring
					newSpline.FillColor = translator.graphics.Color.FadeRGB(Color, fadePercent);
				}
				
				// Any LineType containing Dashed, including a bold one, dashes with HashSpacing as
				// the dash length.
				if (lineType != null && lineType.IndexOf("Dashed") != -1)
				{
					newSpline.IsDashed = true;
					newSpline.DashLength = HashSpacing;
				}

				// Link props to spline renderer.
				newSpline.Color = Color;
				// One spline per shape, in the order the program produced the shapes.
				interiorSplines.Add(newSpline);
			}
			
			return interiorSplines;
		}

		protected List<IShapeBuilderConfiguration> CreateShadedSplines(List<List<translator.utils.Point>> shapes)
		{
			List<IShapeBuilderConfiguration> interiorSplines = CreateGenericSplines(shapes);
			
			// Only when Shaded is set does each spline get the shaded flag, LineWidth as stroke
			// width, which drops any BoldWidth, and an oval radial gradient keyed by the element
			// id in the faded color.
			if (Shaded)
			{
				foreach (IShapeBuilderConfiguration config in interiorSplines)
				{
					((SplineConfiguration) config).IsShaded = Shaded;
					((SplineConfiguration) config).StrokeWidth = LineWidth;
					((SplineConfiguration) config).ConfigurationGradient =
						(Gradient) RadialGradient.GetOvalGradient((Element).Id,
						translator.graphics.Color.FadeRGB(Color, fadePercent));	
				}
			}
			
			return interiorSplines;
		}
		
		#endregion
		
		#region Program execution methods

		/// <summary>
		/// Returning false selects the diagonal-scaled transform in Process instead of fitting the
		/// bounds to the axis box.
		/// </summary>
		protected virtual bool UseMinorAxis()
		{
			return true;
		}
		
		/// <summary>
		/// Returns two points, the minimum corner then the maximum corner; the locals hide the
		/// fields of the same names, which stay untouched. An empty list yields (Double.MaxValue,
		/// Double.MaxValue) and (Double.MinValue, Double.MinValue).
		/// </summary>
		protected List<translator.utils.Point> CalculateExtremeCoordinates(List<translator.utils.Point> points)
		{
			List<translator.utils.Point> extremeCoords = new List<translator.utils.Point>();
			double xMax = Double.MinValue;
			double xMin = Double.MaxValue;
			double yMax = Double.MinValue;
			double yMin = Double.MaxValue;

			if (points.Count > 0)
			{
				foreach (translator.utils.Point p in points)
				{
					xMax = Math.Max(xMax, p.X);
					xMin = Math.Min(xMin, p.X);
					yMax = Math.Max(yMax, p.Y);
					yMin = Math.Min(yMin, p.Y);
				}
			}

			extremeCoords.Add(new translator.utils.Point(xMin, yMin));
			extremeCoords.Add(new translator.utils.Point(xMax, yMax));

			return extremeCoords;
		}

		/// <summary>
		/// Executes the Bio shape program script, which generates a series of quad Bezier curves
		/// (i.e. each curve consists of 3 points - P0, P1 and P2). Also parses control tags within
		/// the program a series of CDPControl structures.
		/// </summary>
		/// <param name="programParameters">program parameters list</param>
		/// <param name="programControlParameters">This function returns this list filled with
		///  controls for the Bio shape</param>
		/// <returns> a list of quad Bezier curves comprising the BioShape.
		/// </returns>
		protected virtual List<List<translator.utils.Point>> ProcessAlgorithm(
			List<CDPParam> programParameters,
			List<CDPControl> programControlParameters)
		{
			// result holds references to the shape lists, so points appended to currentShapePoints
			// after a move still land in the shape already added.
			List<List<translator.utils.Point>> result = new List<List<translator.utils.Point>>();
			// The stack is a List with its top at the end; paramNames and paramValues record names
			// the program defines, in definition order.
			List<double> stack = new List<double>();
			List<System.String> paramNames = new List<System.String>();
			List<double> paramValues = new List<double>();
			List<translator.utils.Point> currentShapePoints = new List<translator.utils.Point>();
			
			// Resetting the cursor makes a second call read the words from the start again.
			currentWordIndex = 0;

			int name;
			/* Process the program words. */
			for (int paramCount = programParameters.Count; true; /* no increment */)
			{
				System.String currentWord = GetNextWord();

				if (currentWord == null)
					break;

				// Words come from CreateProgramWords, so none of them contains a separator.
				char firstChar = currentWord[0];
				// Every branch below indexes from this size taken before the word runs.
				int stackSize = stack.Count; // convenience var do not change this

				if (Char.IsDigit(firstChar) || firstChar == '-' || firstChar == '+') // Assume a number
				{
					// Parse the number
					stack.Add(System.Convert.ToDouble(currentWord));
				}
				else if ((name = FindName(paramNames, currentWord)) >= 0) // get the index of the name for this var
				{
					// Assume it is a parameter name, match time is linear
					// on the number of params. Fast enough.
					stack.Add(name >= paramCount ? paramValues[name] // a new var
						: GetParameter(name)); // else is a predefined var, use subclass behavior
				}
				/* Math commands */
				else if (currentWord.Equals(COMMAND_ADD)) // + in reverse polish notation
				{
					if (stackSize >= 2)
					{
						// 3 4 add leaves 7 in place of both values.
						stack = ProcessCommandRemovingLastElement(stack, stack[stackSize - 2] + stack[stackSize - 1]);
					}
				}
				else if (currentWord.Equals(COMMAND_SUB)) // - in reverse polish notation
				{
					if (stackSize >= 2)
					{
						// The deeper value minus the top, so 3 4 sub yields -1.
						stack = ProcessCommandRemovingLastElement(stack, stack[stackSize - 2] - stack[stackSize - 1]);
					}
				}
				else if (currentWord.Equals(COMMAND_MUL)) // * in reverse polish notation
				{
					if (stackSize >= 2)
					{
						stack = ProcessCommandRemovingLastElement( stack, stack[stackSize - 2] * stack[stackSize - 1]);
					}					
				}
				else if (currentWord.Equals(COMMAND_DIV)) // / in reverse polish notation
				{
					// Division by zero is skipped, leaving both operands on the stack.
					if (stackSize >= 2 && stack[stackSize - 1] != 0)
					{
						stack = ProcessCommandRemovingLastElement( stack, stack[stackSize - 2] / stack[stackSize - 1]);						
					}
				}
				else if (currentWord.Equals(COMMAND_SIN))
				{
					// A zero argument is left as it is, which equals sin 0 anyway; tan below does
					// the same.
					if (stackSize > 0 && stack[stackSize - 1] != 0)
					{
						stack = ProcessCommand(stack, Math.Sin( 0.017453292519943295/*torad*/ * stack[stackSize - 1]));										
					}
				}
				else if (currentWord.Equals(COMMAND_COS))
				{
					if (stackSize > 0)
					{
						stack = ProcessCommand(stack, Math.Cos( 0.017453292519943295/*torad*/ * stack[stackSize - 1]));
					}
				}
				else if (currentWord.Equals(COMMAND_TAN))
				{
					if (stackSize > 0 && stack[stackSize - 1] != 0)
					{
						stack = ProcessCommand(stack, Math.Tan( 0.017453292519943295/*torad*/ * stack[stackSize - 1]));
					}
				}
				else if (currentWord.Equals(COMMAND_NEG)) // - in reverse polish notation
				{
					if (stackSize > 0)
					{
						stack = ProcessCommand(stack, -stack[stackSize - 1]);
					}
				}
				else if (currentWord.Equals(COMMAND_SQRT))
				{
					if (stackSize > 0)
					{
						// Negative values give NaN from Math.Sqrt, which then flows into later
						// results.
						stack = ProcessCommand(stack, Math.Sqrt( stack[stackSize - 1]));
					}
				}
				else if (currentWord.Equals(COMMAND_DIST))
				{
					if (stackSize >= 2)
					{
						double lx = stack[stackSize - 2];
						double ly = stack[stackSize - 1];
						stack = ProcessCommandRemovingLastElement( stack, Math.Sqrt(lx * lx + ly * ly));
					}
				}
				else if (currentWord.Equals(COMMAND_SINXY))
				{
					if (stackSize >= 2)
					{
						double lx = stack[stackSize - 2];
						double ly = stack[stackSize - 1];
						// A zero vector leaves both values on the stack instead of dividing by
						// zero; cosxy below does the same.
						if (Math.Sqrt(lx * lx + ly * ly) != 0)
						{
							stack = ProcessCommandRemovingLastElement( stack, ly / Math.Sqrt(lx * lx + ly * ly));
						}
					}
				}
				else if (currentWord.Equals(COMMAND_COSXY))
				{
					if (stackSize >= 2)
					{
						double lx = stack[stackSize - 2];
						double ly = stack[stackSize - 1];
						if (Math.Sqrt(lx * lx + ly * ly) != 0)
						{
							stack = ProcessCommandRemovingLastElement( stack, lx / Math.Sqrt(lx * lx + ly * ly));
						}
					}
				}
				/* Path construction commands. */
				else if (currentWord.Equals(COMMAND_MOVE) || currentWord.Equals(COMMAND_MOVE_TO))
				{
					int numberToRemove = 0;
					
					// A new list replaces the current shape even when coordinates are missing, but
					// it joins result only with two values present, so later path words then build
					// on a list that result never holds.
					currentShapePoints = new List<translator.utils.Point>();
					
					if (stackSize >= 2)
					{
						currentShapePoints.Add(new translator.utils.Point(stack[stackSize - 2], stack[stackSize - 1]));
						result.Add(currentShapePoints);
						numberToRemove = 2;
						stack.RemoveRange(stackSize - 2, numberToRemove);
					}
				}
				else if (currentWord.Equals(COMMAND_CURVE) || currentWord.Equals(COMMAND_CURVE_TO))
				{
					currentShapePoints = ProcessCommandCurveOrCurveTo(stack, currentShapePoints, currentWord);
				}
				else if (currentWord.Equals(COMMAND_GX_CURVE) || currentWord.Equals(COMMAND_GX_CURVE_TO)  || 
						currentWord.Equals(COMMAND_GY_CURVE) || currentWord.Equals(COMMAND_GY_CURVE_TO))
				{
					currentShapePoints = ProcessCommandGXGYCurveOrCurveTo(stack, currentShapePoints, currentWord);
				}
				else if (currentWord.Equals(COMMAND_LINE) || currentWord.Equals(COMMAND_LINE_TO))
				{
					currentShapePoints = ProcessCommandLineOrLineTo(stack, currentShapePoints, currentWord);
				}
				else if (currentWord.Equals(COMMAND_H_LINE))
				{
					currentShapePoints = ProcessCommandHLineOrVLine(stack, currentShapePoints, currentWord);
				}
				else if (currentWord.Equals(COMMAND_V_LINE))
				{
					currentShapePoints = ProcessCommandHLineOrVLine(stack, currentShapePoints, currentWord);
				}
				else if (currentWord.Equals(COMMAND_CAP) || currentWord.Equals(COMMAND_CAP_TO))
				{
					currentShapePoints = ProcessCommandCapOrCapTo(stack, currentShapePoints, currentWord);
				}
				/* Path modification commands. */
				else if (currentWord.Equals(COMMAND_FINISH_X) || currentWord.Equals(COMMAND_FINISH_Y))
				{
					currentShapePoints = ProcessCommandFinishXOrFinishY(stack, currentShapePoints, currentWord);
				}
				else if (currentWord.Equals(COMMAND_FLIP_X) || currentWord.Equals(COMMAND_FLIP_Y))
				{
					// The same result list comes back with mirrored copies appended.
					result = ProcessCommandFlipXOrFlipY(result, currentWord);
				}
				/* Other commands. */
				else if (currentWord.Equals(COMMAND_OFFSET_POINTS))
				{
					ProcessCommandOffsetPoints(stack, result, programControlParameters);
				}
				else if (currentWord.Equals(COMMAND_CURVE_POINTS))
				{
					// curvepoints reads every value, so the stack is replaced with an empty one
					// afterwards.
					result = ProcessCommandCurvePoints(stack, result);
					
					// Clear the stack
					stack = new List<double>();
				}
				else if (currentWord.Equals(COMMAND_CONTROL))
				{
					programControlParameters = ProcessCommandControl(stack, programControlParameters);
				}
				else
				{
					// Something unknown. Assume it a var and set it to the top of the
					// stack. They need to have a var before they can use it.
					int numberToRemove = 0;
					// Any other word defines a variable holding the popped top value; it needs a
					// value on the stack, as an empty stack makes the index -1 and throws.
					paramNames.Add(currentWord);
					paramValues.Add(stack[stackSize - 1]);
					numberToRemove = 1;
					stack.RemoveRange(stackSize - 1, numberToRemove);
				}
			}

			return result;
		}

		#endregion

		#region Process commands methods

		/// <summary>
		/// Replaces the top entry with the value, since removal and insertion use the same index;
		/// callers check that the stack is not empty first.
		/// </summary>
		private List<double> ProcessCommand(List<double> stack, double valueToSet)
		{
			int stackSize = stack.Count;
			stack.RemoveAt(stackSize - 1);
			stack.Insert(stackSize - 1, valueToSet);
			return stack;
		}

		/// <summary>
		/// For binary words: the value replaces the second entry from the top, then the top is
		/// dropped, so [3, 4] with 7 becomes [7].
		/// </summary>
		private List<double> ProcessCommandRemovingLastElement(List<double> stack, double valueToSet)
		{
			int stackSize = stack.Count;
			stack.RemoveAt(stackSize - 2);
			stack.Insert(stackSize - 2,valueToSet);
			stack.RemoveAt(stackSize - 1);
			return stack;
		}

		/// <summary>
		/// Takes the top six stack values as three points in push order; the plain curve word
		/// offsets them by the shape's last point, curveto does not. With last point (10, 5), 1 2 3
		/// 4 5 6 curve appends (11, 7), (13, 9) and (15, 11).
		/// </summary>
		private List<translator.utils.Point> ProcessCommandCurveOrCurveTo(List<double> stack, List<translator.utils.Point> currentShapePoints, String currentWord)
		{
			int numberPoints = currentShapePoints.Count;
			int stackSize = stack.Count;
			int numberToRemove = 0;
			
			double x = 0;
			double y = 0;
			if (!currentWord.Equals(COMMAND_CURVE_TO))
			{
				if (numberPoints > 0)
				{
					x = currentShapePoints[numberPoints - 1].X;
					y = currentShapePoints[numberPoints - 1].Y;
				}
			}
			
			for (int paramIx = stackSize - 6; paramIx < stackSize; paramIx += 2)
			{
				currentShapePoints.Add(
					new translator.utils.Point(
					stack[paramIx] + x,
					stack[paramIx + 1] + y));
			}
			
			if (stackSize >= 6)
			{
				numberToRemove = 6;
				stack.RemoveRange(stackSize - 6, numberToRemove);
			}
			
			return currentShapePoints;
		}

		private List<translator.utils.Point> ProcessCommandGXGYCurveOrCurveTo(List<double> stack, List<translator.utils.Point> currentShapePoints, String currentWord)
		{
			int numberPoints = currentShapePoints.Count;
			int stackSize = stack.Count;
			int numberToRemove = 0;
			
			double x = 0;
			double y = 0;
			
			// With no current point nothing is added and the stack is left alone.
			if (numberPoints > 0)
			{
				if (!currentWord.Equals(COMMAND_GX_CURVE_TO) && !currentWord.Equals(COMMAND_GY_CURVE_TO))
				{
					x = currentShapePoints[numberPoints - 1].X;
					y = currentShapePoints[numberPoints - 1].Y;
				}
				
				// p1 is a copy of the last point and is not appended; only the two derived control
				// points and p2 are.
				Point p1 = new Point(currentShapePoints[numberPoints - 1]);
				Point p2 = new Point(stack[stackSize - 2] + x, stack[stackSize - 1] + y);
				
				// From (0, 0) to (10, 20), gxcurve adds (5, 0), (10, 10) and (10, 20), while
				// gycurve adds (0, 10), (5, 20) and (10, 20).
				if (currentWord.Equals(COMMAND_GX_CURVE) || currentWord.Equals(COMMAND_GX_CURVE_TO))
				{
					currentShapePoints.Add(new Point((p1.X + p2.X) / 2, p1.Y));
					currentShapePoints.Add(new Point(p2.X, (p1.Y + p2.Y) / 2));
				}
				else
				{
					currentShapePoints.Add(new Point(p1.X, (p1.Y + p2.Y) / 2));
					currentShapePoints.Add(new Point((p1.X + p2.X) / 2, p2.Y));
				}
				
				currentShapePoints.Add(p2);
				if (stackSize >= 2)
				{
					numberToRemove = 2;
					stack.RemoveRange(stackSize - 2, numberToRemove);
				}
			}
			
			return currentShapePoints;
		}

		private List<translator.utils.Point> ProcessCommandLineOrLineTo(List<double> stack, List<translator.utils.Point> currentShapePoints, String currentWord)
		{
			int numberPoints = currentShapePoints.Count;
			int stackSize = stack.Count;
			int numberToRemove = 0;
			
			double x =  0;
			double y = 0;
			
			if (numberPoints > 0)
			{
				if (!currentWord.Equals(COMMAND_LINE_TO))
				{
					x = currentShapePoints[numberPoints - 1].X;
					y = currentShapePoints[numberPoints - 1].Y;
				}
				
				// The copied start point and doubled end point form a straight cubic; from (2, 3),
				// 4 0 line adds (2, 3), (6, 3), (6, 3) and 4 0 lineto adds (2, 3), (4, 0), (4, 0).
				currentShapePoints.Add(new translator.utils.Point(currentShapePoints[numberPoints - 1].X, currentShapePoints[numberPoints - 1].Y));
				
				if (stackSize >= 2)
				{
					currentShapePoints.Add(new translator.utils.Point(stack[stackSize - 2] + x, stack[stackSize - 1] + y));
					currentShapePoints.Add(new translator.utils.Point(stack[stackSize - 2] + x, stack[stackSize - 1] + y));
					numberToRemove = 2;
					stack.RemoveRange(stackSize - 2, numberToRemove);
				}
			}
			
			return currentShapePoints;
		}

		/// <summary>
		/// Always relative and reads one value: from (2, 3), 5 hline adds (2, 3), (7, 3), (7, 3)
		/// and 5 vline adds (2, 3), (2, 8), (2, 8).
		/// </summary>
		private List<translator.utils.Point> ProcessCommandHLineOrVLine(List<double> stack, List<translator.utils.Point> currentShapePoints, String currentWord)
		{
			int numberPoints = currentShapePoints.Count;
			int stackSize = stack.Count;
			
			double curX = 0;
			double curY = 0;
			
			if (numberPoints > 0)
			{
				curX = currentShapePoints[numberPoints - 1].X;
				curY = currentShapePoints[numberPoints - 1].Y;
				
				currentShapePoints.Add(new translator.utils.Point(curX, curY));
				
				if (stackSize > 0)
				{
					if (currentWord.Equals(COMMAND_H_LINE))
					{
						currentShapePoints.Add(new translator.utils.Point(stack[stackSize - 1] + curX, curY));
						currentShapePoints.Add(new translator.utils.Point(stack[stackSize - 1] + curX, curY));
					}
					else if (currentWord.Equals(COMMAND_V_LINE))
					{
						currentShapePoints.Add(new translator.utils.Point(curX, stack[stackSize - 1] + curY));
						currentShapePoints.Add(new translator.utils.Point(curX, stack[stackSize - 1] + curY));
					}
					
					stack.RemoveAt(stackSize - 1);
				}
			}
			
			return currentShapePoints;
		}

		/// <summary>
		/// The target is relative to the last point unless the word is capto; CalcCapCurves returns
		/// the three points of the rounded segment, or none when its circle misses.
		/// </summary>
		private List<translator.utils.Point> ProcessCommandCapOrCapTo(List<double> stack, List<translator.utils.Point> currentShapePoints, String currentWord)
		{
			int numberPoints = currentShapePoints.Count;
			int stackSize = stack.Count;
			int numberToRemove = 0;
			
			double x = 0;
			double y = 0;
			
			if (numberPoints > 0)
			{
				if (!currentWord.Equals(COMMAND_CAP_TO))
				{
					x = currentShapePoints[numberPoints - 1].X;
					y = currentShapePoints[numberPoints - 1].Y;
				}
				
				if (stackSize >= 2)
				{
					currentShapePoints.AddRange(CalcCapCurves(new Point(stack[stackSize - 2] + x, stack[stackSize - 1] + y), currentShapePoints));
					numberToRemove = 2;
					stack.RemoveRange(stackSize - 2, numberToRemove);
				}
			}
			
			return currentShapePoints;
		}

		/// <summary>
		/// Mirrors the path so far back across an axis: finishx negates x and finishy negates y of
		/// each earlier point, walking backwards.
		/// </summary>
		private List<translator.utils.Point> ProcessCommandFinishXOrFinishY(List<double> stack, List<translator.utils.Point> currentShapePoints, String currentWord)
		{
			int numberPoints = currentShapePoints.Count;
			double x = 0;
			double y = 0;
			bool finishX = currentWord.Equals(COMMAND_FINISH_X);
			
			// Starting at Count - 2 skips the last point, which the mirrored half shares, so 1 +
			// 3n points gain 3n. Example with finishx: (0, -5), (4, -5), (4, 5), (0, 5) gains (-4,
			// 5), (-4, -5), (0, -5), closing the outline.
			for (int i = numberPoints - 2; i >= 0; i--)
			{
				x = currentShapePoints[i].X;
				y = currentShapePoints[i].Y;
				
				currentShapePoints.Add(new translator.utils.Point((finishX ? -x : x), (finishX ? y : -y)));
			}
			
			return currentShapePoints;
		}

		/// <summary>
		/// numberShapes is read before the loop, so copies appended during it are not flipped
		/// again; each copy holds new points and the originals stay as they were.
		/// </summary>
		private List<List<translator.utils.Point>> ProcessCommandFlipXOrFlipY(List<List<translator.utils.Point>> result, String currentWord)
		{
			int numberShapes = result.Count;
			bool flipX = currentWord.Equals(COMMAND_FLIP_X);
			
			for (int i = 0; i < numberShapes; i++)
			{
				List<translator.utils.Point> currentPoints = new List<translator.utils.Point>();
				
				foreach (translator.utils.Point currentPoint in result[i])
				{
					if (flipX)
					{
						currentPoints.Add(new translator.utils.Point(-currentPoint.X, currentPoint.Y));
					}
					else
					{
						currentPoints.Add(new translator.utils.Point(currentPoint.X, -currentPoint.Y));
					}
				}
				
				result.Add(currentPoints);
			}
			
			return result;
		}

		/// <summary>
		/// Moves every point of every shape in place by the top two values, then shifts each
		/// control point the same way; with fewer than two values the distances stay 0 and nothing
		/// moves.
		/// </summary>
		private void ProcessCommandOffsetPoints(List<double> stack, List<List<translator.utils.Point>> result, List<CDPControl> programControlParameters)
		{
			int stackSize = stack.Count;
			int numberToRemove = 0;
			double distanceX = 0;
			double distanceY = 0;
			
			if (stackSize >= 2)
			{
				distanceX = stack[stackSize - 2];
				distanceY = stack[stackSize - 1];
				
				// Move the current points
				for (int i = 0; i < result.Count; i++)
				{
					List<translator.utils.Point> points = result[i];
					int count = points.Count;
					
					for (int j = 0; j < count; j++)
					{
						points[j].X = points[j].X + distanceX;
						points[j].Y = points[j].Y + distanceY;
					}
				}

				numberToRemove = 2;
				stack.RemoveRange(stackSize - 2, numberToRemove);
			}

			int n = programControlParameters.Count;
			
			// Move the control points
			for (int i = 0; i < n; i++)
			{
				programControlParameters[i].Point.X = programControlParameters[i].Point.X + distanceX;
				programControlParameters[i].Point.Y = programControlParameters[i].Point.Y + distanceY;
			}
		}
		
		/// <summary>
		/// Reads the stack as x, y pairs starting from the second pair and wrapping around, then
		/// repeats the second pair to close the loop: pairs A, B, C give B, C, A, B, one cubic per
		/// three pairs. The shape is added only with at least two pairs.
		/// </summary>
		private List<List<translator.utils.Point>> ProcessCommandCurvePoints(List<double> stack, List<List<translator.utils.Point>> result)
		{
			int stackSize = stack.Count;
			List<translator.utils.Point> currentShapePts = new List<translator.utils.Point>();
			int i = 0;
			
			while (i < stackSize)
			{
				// (i + 2) % stackSize rotates the pair index by one pair; with an even stack size
				// j is even and j + 1 stays inside the stack.
				int j = (i + 2) % stackSize;
				currentShapePts.Add(new translator.utils.Point(stack[j], stack[j + 1]));
				i += 2;
			}
			
			if (stackSize >= 4)
			{
				currentShapePts.Add(new translator.utils.Point(stack[2], stack[3]));
				result.Add(currentShapePts);
			}
			
			return result;
		}
		
		/// <summary>
		/// Pops index, x, y and drag angle, the index being deepest; fewer than four values leave
		/// the stack and the list unchanged.
		/// </summary>
		private List<CDPControl> ProcessCommandControl(List<double> stack, List<CDPControl> programControlParameters)
		{
			int stackSize = stack.Count;
			int numberToRemove = 0;
			CDPControl c = new CDPControl();
			
			if (stackSize >= 4)
			{
				// Convert.ToInt32 rounds to the nearest integer with halves to even, so 2.5
				// becomes 2.
				c.IxParam = System.Convert.ToInt32(stack[stackSize - 4]);
				translator.utils.Point point = new translator.utils.Point(stack[stackSize - 3], stack[stackSize - 2]);
				c.Point = point;
				c.DragAngle = System.Convert.ToInt32(stack[stackSize - 1]);
				programControlParameters.Add(c);
				numberToRemove = 4;
				stack.RemoveRange(stackSize - 4, numberToRemove);
			}
			
			return programControlParameters;
		}

		/// <summary>
		/// Linear search returning the first matching index, or -1; string.Equals compares
		/// ordinally and case-sensitively.
		/// </summary>
		private int FindName(List<System.String> names, System.String nameToFind)
		{
			int result = -1;
			
			for (int i = 0; i < names.Count; i++)
			{
				if (names[i].Equals(nameToFind))
				{
					result = i;
					return result;
				}
			}
			
			return result;
		}

		#endregion

		
		#region Program preparation methods

	    /// <summary>
	    /// Breaks the program contained in a StringBuilder into a list
	    /// containing program commands, keywords, and values for processing.
	    /// </summary>
	    protected void CreateProgramWords()
		{
			programWords = new List<System.String>();
			// The whole script is trimmed first, so it neither starts nor ends with whitespace.
			System.String program = programScript.ToString().Trim();
			int oldEnd = 0;
			
			for (int end = 0; end < program.Length; end++)
			{
				char separator = program[end];
				
				if (separator == SPACE_SEPARATOR || separator == NEW_LINE_SEPARATOR || separator == CARRIAGE_RETURN_SEPARATOR)
				{
					System.String word = program.Substring(oldEnd, (end) - oldEnd).Trim();
					
					if (word.Length > 0)
					{
						programWords.Add(word);
					}
					
					// Moving end past the separator and letting the loop increment again leaves
					// the next character untested; a separator there stays inside the next word
					// and Trim removes it, so a, two spaces, b, space, c still gives the words a,
					// b and c.
					oldEnd = end = end + 1;
				}
			}
			
			// The text after the last separator becomes the final word as it stands, without Trim
			// or a length check.
			programWords.Add(program.Substring(oldEnd));
		}

		/// <summary>
		/// Helper method that returns the next program word
		/// and updates the nextWord index.
		/// </summary>
		/// <returns>The next program word.</returns>
		private System.String GetNextWord()
		{
			// Returns null once the words run out, which is how ProcessAlgorithm's loop ends.
			System.String nextWord = null;

			if (currentWordIndex < programWords.Count)
			{
				nextWord = programWords[currentWordIndex];
				currentWordIndex++;
			}
			
			return nextWord;
		}
		
		/// <summary>
		/// Provides the trigonometric calculations necessary to create a smooth
		/// rounded cap from the last point of the path to a new point.
		/// </summary>
		/// <param name="nPt">new point being trigonometrically calculated.</param>
		/// <param name="points"> a list of Points</param>
		/// <returns>The Bezier points for the cap corner.</returns>
		private List<translator.utils.Point> CalcCapCurves(translator.utils.Point nPt, List<translator.utils.Point> points)
		{
			List<translator.utils.Point> result = new List<translator.utils.Point>();

			if (points == null)
			{
				return null;
			}
			
			int numberPoints = points.Count;
			// pt is the last point when fewer than four exist, the fourth from last when points
			// n-1 and n-2 and points n-3 and n-4 each compare equal under ==, and otherwise the
			// second from last.
			translator.utils.Point pt = points[(numberPoints < 4) ? numberPoints - 1
				: (points[numberPoints - 1] == points[numberPoints - 2] && points[numberPoints - 3] == points[numberPoints - 4]) ? (numberPoints - 4)
				: (numberPoints - 2)];
			
			translator.utils.Point corner = points[numberPoints - 1];
			/* compute closest point */
			double radius = GeometricOperations.Distance(corner, nPt);
			// The circle is centered on the corner with radius equal to the distance to the new
			// point, and the line runs through the corner and pt, so its intersections lie on that
			// line at that distance either side of the corner.
			CircleIntersectionResult result0 = CircleIntersectsLine2D(corner, radius, corner, pt);
			translator.utils.Point p0 = result0.IntersectionPoint1;
			translator.utils.Point p1 = result0.IntersectionPoint2;
			int nInter = result0.NumberIntersections;

			/* determine the closest point nearer point */
			if (nInter < ONE_INTERSECTION_POINT)
			{
				// No intersection returns an empty list, so the cap adds nothing.
				return result;
			}
			// This keeps the intersection farther from pt, continuing past the corner; with pt (0,
			// 0), corner (10, 0) and new point (10, 6) the intersections are (4, 0) and (16, 0),
			// and (16, 0) is kept.
			if ((nInter == TWO_INTERSECTION_POINTS) && (GeometricOperations.Distance(pt, p1) > GeometricOperations.Distance(pt, p0)))
			{
				p0 = result0.IntersectionPoint2;
			}
			result.Add(p0);
			// The second control is p0 shifted by the corner-to-new-point vector, so corner, p0,
			// that control and the new point form a parallelogram; the example above adds (16, 0),
			// (16, 6), (10, 6).
			result.Add(p0.Add(nPt.Subtract(corner)));
			result.Add(nPt);
			
			return result;
		}

		private CircleIntersectionResult CircleIntersectsLine2D(
			translator.utils.Point circleCenter, double circleRadius,
			translator.utils.Point linePoint1, translator.utils.Point linePoint2)
		{
			CircleIntersectionResult result = new CircleIntersectionResult();
			bool allowBeforePoint1 = true;
			bool allowAfterPoint2 = true;

			// Both extension flags are true, so the nearest point lies on the infinite line rather
			// than only the segment.
			Point nearestPoint = NearestPointOnLine2D(circleCenter, linePoint1, linePoint2, allowBeforePoint1, allowAfterPoint2);
			
			double distance = GeometricOperations.Distance(nearestPoint, circleCenter);

			if (distance > circleRadius)
			{
				result.NumberIntersections = NO_INTERSECTION_POINTS; // points do not intersect
			}
			else if (distance == circleRadius)
			{
				result.IntersectionPoint1 = nearestPoint;
				result.NumberIntersections = ONE_INTERSECTION_POINT; // Tangential to the circle.
			}
			else
			{
				double sinx = 0;
				
				if (circleRadius != 0)
				{
					// sinx holds the angle whose sine is distance over radius; its cosine times
					// the radius is the half chord sqrt(r*r - d*d), so radius 5 and distance 3
					// give 4.
					sinx = Math.Asin(distance / circleRadius);
				}

				translator.utils.Point unitDx = linePoint2.Subtract(linePoint1).ByScalar(1);
				unitDx = unitDx.ScaleTo(Math.Cos(sinx) * circleRadius);

				// The two results lie the half chord either way along the line direction from the
				// nearest point.
				result.IntersectionPoint1 = nearestPoint.Add(unitDx);
				result.IntersectionPoint2 = nearestPoint.Subtract(unitDx);
				result.NumberIntersections = TWO_INTERSECTION_POINTS;
			}
			
			return result;
		}
		
		private translator.utils.Point NearestPointOnLine2D(
			translator.utils.Point point,
			translator.utils.Point point1, translator.utils.Point point2,
			bool allowBeforePoint1, bool allowAfterPoint2)
		{
			// Identical end points give no direction; the query point itself is returned when
			// either extension is allowed, else point1.
			if (point1.Equals(point2))
			{
				if (allowBeforePoint1 || allowAfterPoint2)
				{
					return point;
				}
				else
				{
					return point1;
				}
			}

			translator.utils.Point delta = point2.Subtract(point1);
			
			// Dividing the direction by its squared length turns the dot product below into the
			// position t along the line, 0 at point1 and 1 at point2; for point1 (0, 0), point2
			// (10, 0) and point (3, 4), t is 0.3 and the result is (3, 0).
			delta = delta.ByScalar(1/delta.DotProduct(delta));
			
			translator.utils.Point connectingVector = point.Subtract(point1);
			
			double t = connectingVector.DotProduct(delta);
			translator.utils.Point closestPoint;

			// t is clamped to an end point only when extending past that end is not allowed.
			if (!allowBeforePoint1 && t < 0)
			{
				closestPoint = point1;
			}
			else if (!allowAfterPoint2 && t > 1)
			{
				closestPoint = point2;
			}
			else
			{
				closestPoint = point1.Add(point2.Subtract(point1).ByScalar(t));
			}
			
			return closestPoint;
		}

		/// <summary>
		/// Offset the points in the original list by a given step.
		/// </summary>
		/// <param name="points">Original list.</param>
		/// <param name="xDistance">Distance in the X axis.</param>
		/// <param name="yDistance">Distance in the Y axis.</param>
		/// <returns>The list with the points moved.</returns>
		protected List<translator.utils.Point> Offset(List<translator.utils.Point> points, double xDistance, double yDistance)
		{
			// Builds new points, so the input list and its points are left unchanged, unlike the
			// offsetpoints word, which moves points in place.
			List<translator.utils.Point> offsetedPoints = new List<translator.utils.Point>();
			
			if (points.Count > 0)
			{
				foreach (translator.utils.Point point in points)
				{
					offsetedPoints.Add(new translator.utils.Point(point.X + xDistance, point.Y + yDistance));
				}
			}
			
			return offsetedPoints;
		}
		
		/// <summary>
		/// Changes the orientation of the shape from horizontal and/or vertical.
		/// </summary>
		/// <param name="points">Original list of points.</param>
		/// <param name="horizontal">True to reflect the shape against the X axis.</param>
		/// <param name="vertical">True to reflect the shape agains the Y axis.</param>
		/// <returns>Reflected points with respect to the X and/or Y axes.</returns>
		protected List<translator.utils.Point> Flip(List<translator.utils.Point> points, bool horizontal, bool vertical)
		{
			List<translator.utils.Point> flippedPoints = new List<translator.utils.Point>();
			// Reflects within the points' own bounding box, so the box stays put: with y from 2 to
			// 10, y = 3 maps to 2 + 10 - 3 = 9.
			List<translator.utils.Point> extremePoints = CalculateExtremeCoordinates(points);
			translator.utils.Point upperLeftCorner = extremePoints[0];
			translator.utils.Point lowerRightCorner = extremePoints[1];

			if (points.Count > 0)
			{
				foreach (translator.utils.Point point in points)
				{
					double pointX = point.X;
					double pointY = point.Y;
					
					if (vertical)
					{
						pointY = upperLeftCorner.Y + (lowerRightCorner.Y - pointY);
					}
					
					if (horizontal)
					{
						pointX = upperLeftCorner.X + (lowerRightCorner.X - pointX);
					}
					
					flippedPoints.Add(new translator.utils.Point(pointX, pointY));
				}
			}
			
			return flippedPoints;
		}

		/// <summary>
		/// Transforms a list of Point objects given a points list and a transformation matrix.
		/// </summary>
		/// <param name="points">Original list of Points.</param>
		/// <param name="matrix">Points transformation matrix.</param>
		/// <returns>Transformed points.</returns>
		protected List<translator.utils.Point> TransformPoint(List<translator.utils.Point> points, Matrix2D matrix)
		{
			List<translator.utils.Point> transformedPoints = new List<translator.utils.Point>();
			
			if (points.Count > 0)
			{
				foreach (translator.utils.Point point in points)
				{
					// Y is negated before the matrix is applied, the same flip Process makes
					// before measuring bounds; the input points are not changed.
					transformedPoints.Add(matrix.Transform(new translator.utils.Point(point.X, -point.Y)));
				}
			}
			
			return transformedPoints;
		}
		
		#endregion
		
		#region Program specific methods

		/// <summary>
		/// Reached for the first programParameters.Count names the program defines, by definition
		/// order, and returns the clamped value; an override can supply values from elsewhere.
		/// </summary>
		protected virtual double GetParameter(int index)
		{
			return programParameters[index].CDPParamValue;
		}
		
		#endregion
	}
}
