/*
 * Builds membrane-style shapes (line, arc, micelle and ellipse) decorated with evenly spaced
 * ornaments, and turns them into a composite shape configuration. Configure reads the element size
 * and the angles from the CDXML element and fills programParameters. ProcessAlgorithm reads those
 * parameters back by index to build a cubic Bezier path in a local frame. That path is mapped into
 * drawing space with a matrix built from position, majorAxis and minorAxis. Process then walks the
 * transformed path, places ornament pairs every elementSize units and gathers circles, segments or
 * wavy tails. Process depends on Configure having filled programParameters and elementSize first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.utils;
using translator.graphics;

namespace translator.processors.cdxml
{
	/// <summary>
	/// The environment is cast to CDXMLEnvironment through object, so using this processor with any
	/// other environment type throws InvalidCastException in Configure and DrawOrnament.
	/// </summary>
	public class OrnamentedShapeProcessor<E> : BioShapeProcessor<E> where E : translator.Environment
	{
		#region Constants
		/// <summary>
		/// Smallest arc sweep in radians; a shorter sweep is widened by this amount so the arc
		/// never collapses to a point.
		/// </summary>
		private const double K_MEMBRANE_ARC_MIN_ANGLE = 0.02;
		/// <summary>
		/// Length of the short perpendicular helper lines that DrawOrnament intersects with the
		/// line through the two ornament centers.
		/// </summary>
		private const double DEFAULT_INTERSECTION_LINE_LENGTH = 1;
		/// <summary>
		/// Lower bound given to the element-size parameter, which is always the first entry of
		/// programParameters.
		/// </summary>
		private const double FIRST_PARAMETER_MIN_VALUE = 20;
		/// <summary>
		/// Local-frame length of the membrane line; dividing a real distance by it gives the matrix
		/// scale.
		/// </summary>
		private const double SCALE_FACTOR = 1000;
		#endregion

		#region Constants CDPBioShapes
		/// <summary>
		/// Local-frame geometry of the membrane line: it runs along y = 0 from x = 0 to x = 1000,
		/// with its control point at the midpoint.
		/// </summary>
		private const int BIO_SHAPE_MEMBRANE_LINE_CONTROL_POINT_X_VALUE = 500;
		private const int BIO_SHAPE_MEMBRANE_LINE_POINT_X_FIRST_VALUE = 0;
		private const int BIO_SHAPE_MEMBRANE_LINE_POINT_X_SECOND_VALUE = 1000;
		private const int BIO_SHAPE_MEMBRANE_LINE_POINT_Y_DEFAULT_VALUE = 0;
		/// <summary>
		/// Semi-axes in local units; ProcessAlgorithm divides the real axis distances by these to
		/// get the x and y scale factors.
		/// </summary>
		private const int BIO_SHAPE_MEMBRANE_ARC_SEMI_MAJOR_AXIS = 1200;
		private const int BIO_SHAPE_MEMBRANE_ARC_SEMI_MINOR_AXIS = 900;
		private const int BIO_SHAPE_MEMBRANE_MICELLE_SEMI_MAJOR_AXIS = 1200;
		private const int BIO_SHAPE_MEMBRANE_MICELLE_SEMI_MINOR_AXIS = 1200;
		private const int BIO_SHAPE_MEMBRANE_ELLIPSE_SEMI_MAJOR_AXIS = 1200;
		private const int BIO_SHAPE_MEMBRANE_ELLIPSE_SEMI_MINOR_AXIS = 900;
		#endregion

        #region Constants ConvertedShapeBorders
        /// <summary>
        /// Slope magnitude below which CalcOrnamentCenters treats a path segment as horizontal and
        /// offsets the centers straight up and down.
        /// </summary>
        private const double ORNAMENT_CENTER_DIRECTION_FACTOR = 0.001;
        /// <summary>
        /// Per-axis tolerance for deciding that the first and last path points coincide, which
        /// means the path is closed.
        /// </summary>
        private const double CLOSED_DISTANCE = 0.05;
        /// <summary>
        /// Smallest inner radius DrawOval accepts before it thins the border to make room.
        /// </summary>
        private const double MIN_INTERNAL_RADIUS = 0.1;
        /// <summary>
        /// Number of decimals the oval stroke width is rounded to.
        /// </summary>
        private const int BORDER_WIDTH_DECIMAL_PRECISION = 10;       
        #endregion

       	#region Constants BaseShape
		/// <summary>
		/// Floor for elementSize, used when the attribute is missing, unparsable or below one.
		/// </summary>
		private const double DEFAULT_MIN_VALUE_ELEMENT_SIZE = 1D;
		#endregion

		#region Class properties
		/// <summary>
		/// Spacing between ornaments in drawing units; it is meaningful only after Configure has
		/// run.
		/// </summary>
		public double ElementSize
		{
			get
			{
				return this.elementSize;
			}
		}
		#endregion

		#region Class attributes
		private double elementSize;
		/// <summary>
		/// Start and end angles in degrees, read from the element; they stay 0 when the attributes
		/// are absent.
		/// </summary>
		private double startAngle = 0.0;
		private double endAngle = 0.0;
		#endregion

		public OrnamentedShapeProcessor() : base()
		{
		}

		protected override void CreateProgram()
		{
			//Nothing to do
		}

		/// <summary>
		/// Builds programParameters in the index order that ProcessAlgorithm reads: element size,
		/// then the two semi-axes, then two angles.
		/// </summary>
		protected override void Configure()
		{
			base.Configure();
			CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;
			// TryParse leaves 0 on failure, which the clamp below then raises to 1.
			double.TryParse(this.Element.GetAttribute("MembraneElementSize"), out this.elementSize);
            if (this.elementSize < OrnamentedShapeProcessor<E>.DEFAULT_MIN_VALUE_ELEMENT_SIZE)
            {
                this.elementSize = OrnamentedShapeProcessor<E>.DEFAULT_MIN_VALUE_ELEMENT_SIZE;
            }
            if (this.Element.HasAttribute("MembraneStartAngle"))
            {
                // double.Parse throws on a non-numeric attribute, unlike the TryParse used for the
                // element size.
                this.startAngle = double.Parse(this.Element.GetAttribute("MembraneStartAngle"));
            }
            if (this.Element.HasAttribute("MembraneEndAngle"))
            {
                this.endAngle = double.Parse(this.Element.GetAttribute("MembraneEndAngle"));
            }
			CDPParam p = new CDPParam();
			p.Min = OrnamentedShapeProcessor<E>.FIRST_PARAMETER_MIN_VALUE;
			p.CDPParamValue = this.elementSize;
			this.programParameters.Add(p);
			// A membrane line needs only the element size. ProcessAlgorithm's count check then
			// leaves its axes and angles at 0.
			if (this.bioShapeType.Equals("MembraneLine"))
			{
				return;
			}
			if (this.bioShapeType.Equals("MembraneArc"))
			{
				this.programParameters = ConfigureMembraneArc(this.programParameters, BIO_SHAPE_MEMBRANE_ARC_SEMI_MAJOR_AXIS, BIO_SHAPE_MEMBRANE_ARC_SEMI_MINOR_AXIS);
			}
			else if (this.bioShapeType.Equals("MembraneMicelle"))
			{
				this.programParameters = ConfigureMembraneMicelleAndEllipse(this.programParameters, BIO_SHAPE_MEMBRANE_MICELLE_SEMI_MAJOR_AXIS, BIO_SHAPE_MEMBRANE_MICELLE_SEMI_MINOR_AXIS);
			}
			else if (this.bioShapeType.Equals("MembraneEllipse"))
			{
				this.programParameters = ConfigureMembraneMicelleAndEllipse(this.programParameters, BIO_SHAPE_MEMBRANE_ELLIPSE_SEMI_MAJOR_AXIS, BIO_SHAPE_MEMBRANE_ELLIPSE_SEMI_MINOR_AXIS);
			}
		}

		/// <summary>
		/// Adds the end angle before the start angle, both negated and converted to radians, so
		/// ProcessAlgorithm reads -end as its start and -start as its end. For example, start 30
		/// and end 90 become a sweep from -π/2 to -π/6.
		/// </summary>
		protected List<BioShapeProcessor<E>.CDPParam> ConfigureMembraneArc(List<BioShapeProcessor<E>.CDPParam> programParameters, int semiMajorAxis, int semiMinorAxis)
		{
			programParameters.Add(new CDPParam(semiMajorAxis));
			programParameters.Add(new CDPParam(semiMinorAxis));
			programParameters = CalculateMembraneArcAngleParam(programParameters, -GeometricOperations.DegreesToRadians(this.endAngle));
			programParameters = CalculateMembraneArcAngleParam(programParameters, -GeometricOperations.DegreesToRadians(this.startAngle));
			return programParameters;
		}

		/// <summary>
		/// Wraps an angle in a parameter bounded to ±2π, enough for one full turn either way.
		/// </summary>
		protected List<BioShapeProcessor<E>.CDPParam> CalculateMembraneArcAngleParam(List<BioShapeProcessor<E>.CDPParam> programParameters, double paramValue)
		{
			CDPParam arcAngle = new CDPParam();
			arcAngle.Min = -2 * Math.PI;
			arcAngle.Max = 2 * Math.PI;
			arcAngle.CDPParamValue = paramValue;
			programParameters.Add(arcAngle);
			return programParameters;
		}

		/// <summary>
		/// Micelles and ellipses always sweep the full turn, from 0 to 2π.
		/// </summary>
		protected List<BioShapeProcessor<E>.CDPParam> ConfigureMembraneMicelleAndEllipse(List<BioShapeProcessor<E>.CDPParam> programParameters, int semiMajorAxis, int semiMinorAxis)
		{
			programParameters.Add(new CDPParam(semiMajorAxis));
			programParameters.Add(new CDPParam(semiMinorAxis));
			programParameters.Add(new CDPParam(0));
			programParameters.Add(new CDPParam(2 * Math.PI));
			return programParameters;
		}
      
		/// <summary>
		/// Produces the final configuration: the base path from ProcessAlgorithm, the ornaments
		/// along it, then z-order and fill copied from the base processor's state.
		/// </summary>
		protected override void Process()
		{
			List<CDPControl> programControlParameters = new List<CDPControl>();	        
            List<List<Point>> shapeContext = ProcessAlgorithm(programParameters, programControlParameters);
            List<IShapeBuilderConfiguration> bordersConfiguration = DrawOrnaments(shapeContext[0], this.elementSize);
            CompositeShapeConfiguration resultingConfiguration = new CompositeShapeConfiguration(this.bioShapeType, bordersConfiguration);            
            resultingConfiguration.ZOrder = this.zOrder;
            // Fill is copied only for unfaded shapes; faded ones keep the configuration's default.
            if (!this.faded)
            {
                resultingConfiguration.IsFill = this.filled;
            }            
            this.ResultingConfiguration = resultingConfiguration;					
		}

		/// <summary>
		/// Reads the five parameters by position and builds one transformed path, returned as the
		/// single entry of the list.
		/// </summary>
		protected override List<List<Point>> ProcessAlgorithm(List<BioShapeProcessor<E>.CDPParam> programParameters, List<BioShapeProcessor<E>.CDPControl> programControlParameters)
		{
			List<List<Point>> shapeContext = new List<List<Point>>();
			Matrix2D transformationMatrix = new Matrix2D();
			List<Point> shape = new List<Point>();
			double distance = 0;
			double semiMajorAxis = 0;
			double semiMinorAxis = 0;
			double startAngle = 0;
			double endAngle = 0;
			// With fewer than five parameters, as for the membrane line, every value stays 0.
			if (programParameters.Count >= 5)
			{
				distance = programParameters[0].CDPParamValue;
				semiMajorAxis = programParameters[1].CDPParamValue;
				semiMinorAxis = programParameters[2].CDPParamValue;
				startAngle = programParameters[3].CDPParamValue;
				endAngle = programParameters[4].CDPParamValue;
			}
			if (this.bioShapeType.Equals("MembraneLine"))
			{
				shape = ProcessBioShapeMembraneLineAlgorithm(programControlParameters, transformationMatrix, shape);
			}
			else if (this.bioShapeType.Equals("MembraneArc"))
			{
				// A zero semi-axis would make the scale divide by zero, so the shape is left
				// empty; an empty path later yields no ornaments.
				if (semiMajorAxis != 0 && semiMinorAxis != 0)
				{
					shape = ProcessBioShapeMembraneArcAlgorithm(programControlParameters, transformationMatrix, shape, GeometricOperations.Distance(this.position, this.majorAxis) / semiMajorAxis, GeometricOperations.Distance(this.position, this.minorAxis) / semiMinorAxis, semiMajorAxis, semiMinorAxis, startAngle, endAngle, distance);
				}
			}
			else if (this.bioShapeType.Equals("MembraneMicelle"))
			{
				// Both axes use the position–majorAxis distance over 1000, so x and y are scaled
				// by the same factor and minorAxis plays no part.
				shape = ProcessBioShapeMembraneMicelleOrEllipseAlgorithm(programControlParameters, transformationMatrix, shape, GeometricOperations.Distance(this.position, this.majorAxis) / SCALE_FACTOR, GeometricOperations.Distance(this.position, this.majorAxis) / SCALE_FACTOR, semiMajorAxis, semiMinorAxis, startAngle, endAngle);
			}
			else if (this.bioShapeType.Equals("MembraneEllipse"))
			{
				if (semiMajorAxis != 0 && semiMinorAxis != 0)
				{
					shape = ProcessBioShapeMembraneMicelleOrEllipseAlgorithm(programControlParameters, transformationMatrix, shape, GeometricOperations.Distance(this.position, this.majorAxis) / semiMajorAxis, GeometricOperations.Distance(this.position, this.minorAxis) / semiMinorAxis, semiMajorAxis, semiMinorAxis, startAngle, endAngle);
				}
			}
			// Applies the accumulated matrix to every path point, so the ornament spacing below is
			// measured in drawing units.
			shapeContext.Add(TransformPoint(shape, transformationMatrix));
			return shapeContext;
		}

        private List<Point> ProcessBioShapeMembraneLineAlgorithm(List<CDPControl> programControlParameters, Matrix2D transformationMatrix, List<Point> shape)
		{
			transformationMatrix.Rotate(Math.Atan2(this.majorAxis.Y - this.position.Y, this.majorAxis.X - this.position.X));
			transformationMatrix.Scale(GeometricOperations.Distance(this.position, this.majorAxis) * 2 / SCALE_FACTOR);
			transformationMatrix.Translate(this.position.Subtract(this.majorAxis).Add(this.minorAxis));
			programControlParameters.Add(new CDPControl(new Point(BIO_SHAPE_MEMBRANE_LINE_CONTROL_POINT_X_VALUE, BIO_SHAPE_MEMBRANE_LINE_POINT_Y_DEFAULT_VALUE)));
			shape.Add(new Point(BIO_SHAPE_MEMBRANE_LINE_POINT_X_FIRST_VALUE, BIO_SHAPE_MEMBRANE_LINE_POINT_Y_DEFAULT_VALUE));
			shape.Add(new Point(BIO_SHAPE_MEMBRANE_LINE_POINT_X_FIRST_VALUE, BIO_SHAPE_MEMBRANE_LINE_POINT_Y_DEFAULT_VALUE));
			shape.Add(new Point(BIO_SHAPE_MEMBRANE_LINE_POINT_X_SECOND_VALUE, BIO_SHAPE_MEMBRANE_LINE_POINT_Y_DEFAULT_VALUE));
			shape.Add(new Point(BIO_SHAPE_MEMBRANE_LINE_POINT_X_SECOND_VALUE, BIO_SHAPE_MEMBRANE_LINE_POINT_Y_DEFAULT_VALUE));
			return shape;
		}

		/// <summary>
		/// Builds the arc path and records three control handles taken on ellipses shrunk or grown
		/// by the element size around the start and end angles.
		/// </summary>
		private List<Point> ProcessBioShapeMembraneArcAlgorithm(List<CDPControl> programControlParameters, Matrix2D transformationMatrix, List<Point> shape, double xScale, double yScale, double semiMajorAxis, double semiMinorAxis, double startAngle, double endAngle, double distance)
		{			
			shape=CalculateBioShapeMembraneTransformationMatrix(transformationMatrix, shape, xScale, yScale, semiMajorAxis, semiMinorAxis, startAngle, endAngle);
			double centerX = 0;
			double centerY = 0;
			double teta = 0;
			programControlParameters.Add(new CDPControl(EllipsePoint(centerX, centerY, semiMajorAxis - distance * 0.95, semiMinorAxis - distance * 0.95, teta, startAngle)));
			programControlParameters.Add(new CDPControl(EllipsePoint(centerX, centerY, semiMajorAxis, semiMinorAxis, teta, startAngle)));
			programControlParameters.Add(new CDPControl(EllipsePoint(centerX, centerY, semiMajorAxis + distance / 2, semiMinorAxis + distance / 2, teta, endAngle)));
			return shape;
		}

		/// <summary>
		/// Builds the closed path and records one control handle at half the end angle, which is π
		/// for the full turn.
		/// </summary>
		private List<Point> ProcessBioShapeMembraneMicelleOrEllipseAlgorithm(List<CDPControl> programControlParameters, Matrix2D transformationMatrix, List<Point> shape, double xScale, double yScale, double semiMajorAxis, double semiMinorAxis, double startAngle, double endAngle)
		{
			shape=CalculateBioShapeMembraneTransformationMatrix(transformationMatrix, shape, xScale, yScale, semiMajorAxis, semiMinorAxis, startAngle, endAngle);
			programControlParameters.Add(new CDPControl(EllipsePoint(0, 0, semiMajorAxis, semiMinorAxis, 0, endAngle / 2)));
			return shape;
		}

        /// <summary>
        /// Queues scale, rotation toward majorAxis and translation to position on the matrix, and
        /// builds the arc unrotated at the origin so that the matrix alone places it.
        /// </summary>
        private List<Point> CalculateBioShapeMembraneTransformationMatrix(Matrix2D transformationMatrix, List<Point> shape, double xScale, double yScale, double semiMajorAxis, double semiMinorAxis, double startAngle, double endAngle)
        {
            transformationMatrix.ScaleXY(xScale, yScale);
            transformationMatrix.Rotate(Math.Atan2(this.majorAxis.Y - this.position.Y, this.majorAxis.X - this.position.X));
            transformationMatrix.Translate(this.position);
            shape = CalcRotatedEllipticalArc(0, 0, semiMajorAxis, semiMinorAxis, 0, startAngle, endAngle);
            return shape;
        }
        
		/// <summary>
		/// Normalizes the angles so that end ≥ start, then splits sweeps of π/4 or more into 5 ×
		/// floor(4·sweep/π) pieces. A full turn gives 40 pieces of 0.157 rad and 4 + 39 × 3 = 121
		/// points, laid out as a chained cubic Bezier.
		/// </summary>
		private List<Point> CalcRotatedEllipticalArc(double centerX, double centerY, double semiMajorAxis, double semiMinorAxis, double teta, double startAngle, double endAngle)
		{
			List<Point> shape = new List<Point>();
			if (startAngle < 0)
			{
				startAngle = startAngle + 2 * Math.PI;
			}
			// Adding whole turns keeps the sweep positive; start -π/6 and end -π/2 would otherwise
			// run backwards.
			while (endAngle < startAngle)
			{
				endAngle = endAngle + 2 * Math.PI;
			}
			if (Math.Abs(endAngle - startAngle) < OrnamentedShapeProcessor<E>.K_MEMBRANE_ARC_MIN_ANGLE)
			{
				endAngle = endAngle + OrnamentedShapeProcessor<E>.K_MEMBRANE_ARC_MIN_ANGLE;
			}
			if (Math.Abs(endAngle - startAngle) < Math.PI / 4)
			{
				shape = CalcSmallRotatedEllipticalArc(centerX, centerY, semiMajorAxis, semiMinorAxis, teta, startAngle, endAngle, shape);
			}
			else
			{
				int num = (int)(4 * Math.Abs(endAngle - startAngle) / Math.PI) * 5;
				double deltaAngle = 0;
				if (num != 0)
				{
					deltaAngle = (endAngle - startAngle) / num;
				}
				for (int i = 0; i < num; i++)
				{
					List<Point> aux = new List<Point>();
					aux = CalcSmallRotatedEllipticalArc(centerX, centerY, semiMajorAxis, semiMinorAxis, teta, startAngle + i * deltaAngle, startAngle + (i + 1) * deltaAngle, aux);
					if (i == 0)
					{
						shape = aux;
					}
					else
					{
						// Index 0 of each piece equals the last point of the previous piece, so
						// only its three remaining points are appended.
						for (int j = 1; j < 4; j++)
						{
							shape.Add(aux[j]);
						}
					}
				}
			}
			return shape;
		}

		/// <summary>
		/// Approximates one short elliptical arc by a cubic Bezier: the two end points, plus
		/// handles pushed along the tangent by d. For a sweep of π/2, k = 1 and d = (√7 − 1)/3 ≈
		/// 0.549. The four null slots after the copied items are filled by index; callers pass an
		/// empty list, so exactly four points come back.
		/// </summary>
		private List<Point> CalcSmallRotatedEllipticalArc(double centerX, double centerY, double semiMajorAxis, double semiMinoraxis, double teta, double startAngle, double endAngle, List<Point> shape)
		{
			List<Point> points = new List<Point>();
			points.AddRange(shape);
			points.Add(null);
			points.Add(null);
			points.Add(null);
			points.Add(null);
			double k = Math.Tan((endAngle - startAngle) / 2);
			double d = Math.Sin(endAngle - startAngle) * (Math.Sqrt(4 + 3 * k * k) - 1) / 3;
			points[0] = EllipsePoint(centerX, centerY, semiMajorAxis, semiMinoraxis, teta, startAngle);
			points[3] = EllipsePoint(centerX, centerY, semiMajorAxis, semiMinoraxis, teta, endAngle);
			points[1] = points[0].Add(EllipseDerivative(centerX, centerY, semiMajorAxis, semiMinoraxis, teta, startAngle).ByScalar(d));
			points[2] = points[3].Subtract(EllipseDerivative(centerX, centerY, semiMajorAxis, semiMinoraxis, teta, endAngle).ByScalar(d));
			return points;
		}

		/// <summary>
		/// Point at parameter angle on an ellipse rotated by teta about (centerX, centerY).
		/// </summary>
		private Point EllipsePoint(double centerX, double centerY, double semiMajorAxis, double semiMinorAxis, double teta, double angle)
		{
			Point point = new Point(centerX + semiMajorAxis * Math.Cos(teta) * Math.Cos(angle) - semiMinorAxis * Math.Sin(teta) * Math.Sin(angle), centerY + semiMajorAxis * Math.Sin(teta) * Math.Cos(angle) + semiMinorAxis * Math.Cos(teta) * Math.Sin(angle));
			return point;
		}

		/// <summary>
		/// Derivative of EllipsePoint with respect to angle, which gives the tangent used for the
		/// Bezier handles; the center drops out of the derivative, so it is not used.
		/// </summary>
		public Point EllipseDerivative(double centerX, double centerY, double semiMajorAxis, double semiMinorAxis, double teta, double angle)
		{
			Point point = new Point(-semiMajorAxis * Math.Cos(teta) * Math.Sin(angle) - semiMinorAxis * Math.Sin(teta) * Math.Cos(angle), -semiMajorAxis * Math.Sin(teta) * Math.Sin(angle) + semiMinorAxis * Math.Cos(teta) * Math.Cos(angle));
			return point;
		}

		/// <summary>
		/// Places an ornament at each evenly spaced point on the path, with its two circle centers
		/// distance away on either side of the path.
		/// </summary>
		private List<IShapeBuilderConfiguration> DrawOrnaments(List<Point> points, double distance)
		{
			List<IShapeBuilderConfiguration> shapeOrnament = new List<IShapeBuilderConfiguration>();
			List<EquiDistancePoint> equiDistancePoints = EquiDistancePoints(points, distance);
			if (equiDistancePoints.Count > 0)
			{
				foreach (EquiDistancePoint equiDistancePoint in equiDistancePoints)
				{
					List<Point> centers = CalcOrnamentCenters(equiDistancePoint, distance);
					Point point = centers[0];
					Point point2 = centers[1];
					shapeOrnament.AddRange(this.DrawOrnament(point, point2));
				}
			}
			return shapeOrnament;
		}

		/// <summary>
		/// Draws one ornament between two centers 2 × elementSize apart. With elementSize 20, the
		/// distance is 40, the radius 10 and lineWidth 2.5.
		/// </summary>
		private List<IShapeBuilderConfiguration> DrawOrnament(Point point1, Point point2)
		{
			var ornamentConfiguration = new List<IShapeBuilderConfiguration>();
			CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)this.Environment;
			double distance = GeometricOperations.Distance(point1, point2);
			double radius = distance / 4;
			double lineWidth = radius / 4;
			bool firstDraw = true;
			bool secondDraw = true;
			// A micelle draws only the center farther from position; its inner side gets a wavy
			// tail instead of a second circle.
			if (this.bioShapeType.Equals("MembraneMicelle"))
			{
				if (GeometricOperations.Distance(point1, this.position) < GeometricOperations.Distance(point2, this.position))
				{
					firstDraw = false;
				}
				else
				{
					secondDraw = false;
				}
			}
			double separationAngle = GeometricOperations.Angle(point1, point2);
			double perpendicularAngleOfSeparation = separationAngle + Math.PI / 2;
			//build two segments perpendicular to the line segment point1-point2
			Line arc1 = new Line(new Point(GeometricOperations.Offset(point1, separationAngle, radius)), perpendicularAngleOfSeparation, OrnamentedShapeProcessor<E>.DEFAULT_INTERSECTION_LINE_LENGTH);
			// The helper lines are built at one radius from each center along the separation
			// direction, so their intersections with the center line give the start points of the
			// tails.
			Line arc2 = new Line(new Point(GeometricOperations.Offset(point2, separationAngle, -radius)), perpendicularAngleOfSeparation, OrnamentedShapeProcessor<E>.DEFAULT_INTERSECTION_LINE_LENGTH);
			//calculate intersection point between these 2 segments and segment point1-point2
			Point intersectionPoint1 = GeometricOperations.Intersection(arc1.Begin, arc1.End, point1, point2);
			Point intersectionPoint2 = GeometricOperations.Intersection(arc2.Begin, arc2.End, point1, point2);
			SplineConfiguration wavySegment = null;
			if (this.bioShapeType.Equals("MembraneMicelle"))
			{
				// The wavy tail runs from the intersection point near the drawn circle to the
				// other, undrawn center.
				wavySegment = new SplineConfiguration(
					cdxmlEnvironment.GetWavySegments(firstDraw ? intersectionPoint1 : intersectionPoint2, 
					                                 firstDraw ? point2 : point1, 
					                                 this.BoldWidth));
				//if we are using a dashed line type, we need to increment the offset by half the line width to
				//allow the curvatures to be completely drawn on the outer border. Lines are draw from the
				//center.
				if (dashed)
				{
					// The wavy segment is already built, so this larger radius affects only the
					// ovals drawn below.
					radius += this.bioShapeWidth / 2;
				}
				wavySegment.StrokeWidth = this.bioShapeWidth;
				wavySegment.IsDashed = this.dashed;
				wavySegment.DashLength = this.hashSpacing;
				wavySegment.Color = this.color;
			}
			else
			{
				// Each leg ends half a line width before the midpoint. With distance 40 and
				// lineWidth 2.5, the legs run from 10 to 18.75 units from their own center,
				// leaving a 2.5-unit gap between the two halves.
				Point point1Segment = GeometricOperations.Offset(point1, separationAngle, distance / 2 - lineWidth / 2);
				Point point2Segment = GeometricOperations.Offset(point2, separationAngle + Math.PI, distance / 2 - lineWidth / 2);
				// Each half gets two parallel strokes, at +lineWidth and -lineWidth across the
				// center line.
				ornamentConfiguration = CreateSegment(ornamentConfiguration, perpendicularAngleOfSeparation, lineWidth, intersectionPoint1, point1Segment);
				ornamentConfiguration = CreateSegment(ornamentConfiguration, perpendicularAngleOfSeparation, lineWidth, point2Segment, intersectionPoint2);
				ornamentConfiguration = CreateSegment(ornamentConfiguration, perpendicularAngleOfSeparation, -lineWidth, intersectionPoint1, point1Segment);
				ornamentConfiguration = CreateSegment(ornamentConfiguration, perpendicularAngleOfSeparation, -lineWidth, point2Segment, intersectionPoint2);
			}
			// Both flags stay true for every shape except the micelle.
			if (firstDraw)
			{
			ornamentConfiguration.Add(DrawOval(point1, radius));
			}
			if (secondDraw)
			{
			ornamentConfiguration.Add(DrawOval(point2, radius));
			}
			if (wavySegment != null)
				ornamentConfiguration.Add(wavySegment);
			return ornamentConfiguration;
		}

		/// <summary>
		/// Shifts both end points by offset along the given angle, so a negative offset draws the
		/// mirror stroke on the other side; the list is returned to allow chaining.
		/// </summary>
		private List<IShapeBuilderConfiguration> CreateSegment(List<IShapeBuilderConfiguration> ornamentConfiguration, double separationAngle, double offset, Point beginPoint1, Point beginPoint2)
		{
			var segmentConfiguration = new SegmentConfiguration(GeometricOperations.Offset(beginPoint1, separationAngle, offset), GeometricOperations.Offset(beginPoint2, separationAngle, offset));
			segmentConfiguration.StrokeWidth = LineWidth;
			segmentConfiguration.Color = Color;
			ornamentConfiguration.Add(segmentConfiguration);
			return ornamentConfiguration;
		}

        /// <summary>
        /// Draws a filled circle whose stroke is centered at radius − Width/2, so the outer edge of
        /// the border lands on radius.
        /// </summary>
        private CircleConfiguration DrawOval(Point point, double radius)
        {
            double lineWidthOvalBorder = Width;
            double diameterBorder = radius - lineWidthOvalBorder / 2;
            // When the border would swallow the circle, it is thinned instead. For example, radius
            // 1 and Width 3 give -0.5, then a border of 0.5 and an inner radius of 0.75.
            if (diameterBorder < OrnamentedShapeProcessor<E>.MIN_INTERNAL_RADIUS)
            {
                lineWidthOvalBorder = Math.Abs(radius - lineWidthOvalBorder / 2);
                diameterBorder = radius - lineWidthOvalBorder / 2;
            }
            CircleConfiguration shape = new CircleConfiguration(point, diameterBorder);
            shape.IsFill = true;
            lineWidthOvalBorder = Math.Round(lineWidthOvalBorder, OrnamentedShapeProcessor<E>.BORDER_WIDTH_DECIMAL_PRECISION);
            shape.StrokeWidth = lineWidthOvalBorder;
            // The fill style decides the fill; "Shaded" also replaces the computed stroke width
            // with LineWidth.
            if ("Solid".Equals(this.fillType))
            {
                shape.FillColor = Color;
            }
            else if ("Shaded".Equals(this.fillType))
            {
                shape.IsFill = false;
                shape.IsShaded = this.Shaded; 
                shape.StrokeWidth = LineWidth;
                shape.ConfigurationGradient = translator.graphics.gradients.RadialGradient.GetOvalGradient(Element.Id, translator.graphics.Color.FadeRGB(Color, fadePercent));
            }
            else if ("None".Equals(this.fillType) && fadePercent == 1000)
            {
                shape.IsFill = false;
            }
            else
            {
                shape.FillColor = translator.graphics.Color.FadeRGB(Color, fadePercent); 
            }
            // The line type is applied after the fill, so "Bold" and "Dashed Bold" override any
            // stroke width set above.
            if (this.lineType != null)
            {
                if (lineType.Equals("Bold"))
                {
                    shape.StrokeWidth = this.BoldWidth;
                }
                else if (this.lineType.Equals("Dashed"))
                {
                    shape.IsDashed = true;
                    shape.DashLength = this.hashSpacing;
                }
                else if (this.lineType.Equals("Dashed Bold"))
                {
                    shape.StrokeWidth = this.BoldWidth;
                    shape.IsDashed = true;
                    shape.DashLength = this.hashSpacing;
                }
            }            
            shape.Color = color;
            return shape;
        }

		/// <summary>
		/// Returns the bounding box of every ornament circle, as a Line from its minimum corner to
		/// its maximum corner, or null when there are no ornaments.
		/// </summary>
		private Line FrameOrnaments(List<Point> points, double distance)
		{
			Line boundingBoxOrnament = null;
			List<EquiDistancePoint> equiDistancePoints = EquiDistancePoints(points, distance);
			if (equiDistancePoints.Count > 0)
			{
				foreach (EquiDistancePoint equiDistancePoint in equiDistancePoints)
				{
					List<Point> centers = CalcOrnamentCenters(equiDistancePoint, distance);
					Point point = centers[0];
					Point point2 = centers[1];
					// The box restarts at the first ornament's frame and then grows by union with
					// each later frame.
					if (equiDistancePoint.Point.Equals(equiDistancePoints[0].Point))
					{
						boundingBoxOrnament = FrameOrnamentCircle(point, point2);
					}
					else
					{
						boundingBoxOrnament = MaxLine(boundingBoxOrnament, FrameOrnamentCircle(point, point2));
					}
				}
			}
			return boundingBoxOrnament;
		}

		/// <summary>
		/// Axis-aligned square box around both ornament circles, using the same distance/4 radius
		/// as DrawOrnament.
		/// </summary>
		private Line FrameOrnamentCircle(Point point1, Point point2)
		{
			double distance = GeometricOperations.Distance(point1, point2);
			double radius = distance / 4;
			Line r1 = new Line(new Point(point1.X - radius, point1.Y - radius), new Point(point1.X + radius, point1.Y + radius));
			Line r2 = new Line(new Point(point2.X - radius, point2.Y - radius), new Point(point2.X + radius, point2.Y + radius));
			return MaxLine(r1, r2);
		}

		/// <summary>
		/// Union of two boxes stored as Begin = minimum and End = maximum; a null side returns the
		/// other unchanged.
		/// </summary>
		private Line MaxLine(Line radius1, Line radius2)
		{
			if (radius1 == null)
			{
				return radius2;
			}
			if (radius2 == null)
			{
				return radius1;
			}
			return new Line(new Point(Math.Min(radius1.Begin.X, radius2.Begin.X), Math.Min(radius1.Begin.Y, radius2.Begin.Y)), new Point(Math.Max(radius1.End.X, radius2.End.X), Math.Max(radius1.End.Y, radius2.End.Y)));
		}

		/// <summary>
		/// Perpendicular offset vector of length offset, to the left of point1→point2. For example,
		/// (0,0)→(3,4) with offset 5 gives (-4, 3); coincident points give (0,0).
		/// </summary>
		private Point OffsetPoints(Point point1, Point point2, double offset)
		{
			double length = GeometricOperations.Distance(point1, point2);
			double sin = 0;
			double cos = 0;
			if (length != 0)
			{
				sin = (point2.Y - point1.Y) / length;
				cos = (point2.X - point1.X) / length;
			}
			Point point = new Point(-offset * sin, offset * cos);
			return point;
		}

		/// <summary>
		/// An ornament anchor: a point on the path plus the slope of the segment it lies on, which
		/// is infinite for a vertical segment.
		/// </summary>
		private class EquiDistancePoint
		{
			private Point point;
			private double direction;

			public Point Point
			{
				get
				{
					return point;
				}
				set
				{
					point = value;
				}
			}

			public double Direction
			{
				get
				{
					return direction;
				}
				set
				{
					direction = value;
				}
			}

			public EquiDistancePoint(Point point, double direction)
			{
				this.point = point;
				this.direction = direction;
			}
		}

		/// <summary>
		/// Walks the polyline (control points included) and returns anchors spaced evenly along its
		/// length. The spacing is rounded so that a whole number of ornaments fits.
		/// </summary>
		private List<EquiDistancePoint> EquiDistancePoints(List<Point> pointsVector, double wholeDistance)
		{
            List<EquiDistancePoint> equiDistancePoints = new List<EquiDistancePoint>();
			if (pointsVector.Count != 0)
			{
				int pointsNumber = pointsVector.Count;
				double length = 0;
				for (int i = 1; i < pointsNumber; i++)
				{
					length += GeometricOperations.Distance(pointsVector[i - 1], pointsVector[i]);
				}
				int ornamentNumber = 0;
				if (wholeDistance != 0)
				{
					ornamentNumber = (int)(length / wholeDistance);
				}
				if (ornamentNumber != 0)
				{
					// The spacing is stretched so that it divides the length exactly; length 105
					// with elementSize 20 gives 5 ornaments 21 apart.
					wholeDistance = length / ornamentNumber;
				}
				bool ornament = Math.Abs(pointsVector[0].X - pointsVector[pointsNumber - 1].X) < OrnamentedShapeProcessor<E>.CLOSED_DISTANCE && Math.Abs(pointsVector[0].Y - pointsVector[pointsNumber - 1].Y) < OrnamentedShapeProcessor<E>.CLOSED_DISTANCE;
				Point prevPoint = pointsVector[0];
				// On a closed path the first anchor goes one spacing in, so it does not duplicate
				// the coinciding start and end points; on an open path it sits on the first point.
				double distanceToNextOrnament = ornament ? wholeDistance : 0;
				for (int i = 1; i < pointsNumber; )
				{
					Point a = new Point(prevPoint);
					Point b = new Point(pointsVector[i]);
					double current = GeometricOperations.Distance(a, b);
					// If the remaining part of the segment is long enough, an anchor is
					// interpolated and the same segment is tried again from that anchor. On the
					// last segment, more than half the spacing is enough to place a final anchor.
					if (current > distanceToNextOrnament || (current > distanceToNextOrnament / 2 && i == pointsNumber - 1))
					{
						Point equiDistance = new Point();
						equiDistance.X = a.X + distanceToNextOrnament / current * (b.X - a.X);
						equiDistance.Y = a.Y + distanceToNextOrnament / current * (b.Y - a.Y);
						EquiDistancePoint auxPoint = new EquiDistancePoint(equiDistance, (b.Y - a.Y) / (b.X - a.X));
						equiDistancePoints.Add(auxPoint);
						prevPoint = equiDistance;
						distanceToNextOrnament = wholeDistance;
					}
					else
					{
						// Otherwise the segment is consumed: its length is taken off the distance
						// still owed and the walk moves to the next vertex.
						distanceToNextOrnament -= current;
						prevPoint = pointsVector[i];
						i++;
					}
				}
			}
			return equiDistancePoints;
		}

		/// <summary>
		/// Returns two points, each distance from the anchor along the path normal, on opposite
		/// sides. For slope 1 and distance 20, the normal slope is -1, x moves by √200 ≈ 14.14, and
		/// the centers are (±14.14, ∓14.14) around the anchor.
		/// </summary>
		private List<Point> CalcOrnamentCenters(EquiDistancePoint equiDistancePoint, double distance)
		{
			List<Point> centers = new List<Point>();
			Point point = equiDistancePoint.Point;
			double direction = equiDistancePoint.Direction;
			Point center1 = new Point();
			Point center2 = new Point();
			double tangentSquared = 0;
			// Near-horizontal slopes skip this block and fall back to a vertical offset. A
			// vertical segment's infinite slope becomes a normal slope of 0, which gives a
			// horizontal offset.
			if (Math.Abs(direction) > ORNAMENT_CENTER_DIRECTION_FACTOR)
			{
				if (direction != 0)
				{
					direction = -1 / direction;
				}
				if (direction * direction + 1 != 0)
				{
					tangentSquared = distance * distance / (direction * direction + 1);
				}
			}
			double x;
			double y = 0;
			if (tangentSquared == 0)
			{
				x = point.X;
				y = point.Y + distance;
			}
			else
			{
				x = point.X + Math.Sqrt(tangentSquared);
				y = point.Y + direction * (x - point.X);
			}
			center1.X = x;
			center1.Y = y;
			center2.X = point.X - (x - point.X);
			center2.Y = point.Y - (y - point.Y);
			centers.Add(center1);
			centers.Add(center2);
			return centers;
		}
	}
}
