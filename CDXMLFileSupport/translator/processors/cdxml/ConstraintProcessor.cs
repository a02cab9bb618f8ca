/*
 * Turns a constraint element into a shape configuration: an exclusion sphere drawn as three
 * ellipses around one basis point, a dashed segment between two points for a distance, an arc at
 * the middle of three points for an angle, or a closed outline through four points for a dihedral.
 * Configure must run before Process, because it reads the constraint type and limit and resolves
 * each space-separated BasisObject id to a 3D position. An id resolves either from the
 * environment's coordinates or from the center of a geometric plane's bounding box. Process picks
 * a branch by type; the angle branches first call CalcArcFromGeometries or
 * CalcDihedralFromGeometries, which fill the shared center, start, end and basis fields that
 * ComputeArc3D then turns into arc points. Any other type or basis count leaves
 * ResultingConfiguration null.
 */
using System;
using CDXMLFileSupport;
using System.Collections.Generic;
using translator.commands;
using translator.configuration;
using translator.graphics.shapes.builders.configurations;
using translator.processors;
using translator.processors.cdxml;
using translator.utils;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using translator.Environments.AbstractGraphicsEnvironment;
using translator.processors.DrawingElementGreatShapeBuilders;
using System.Drawing.Drawing2D;
using translator.parsers;
using translator.cdxml;
using System.Linq;
using Point = translator.utils.Point;


namespace translator.processors.cdxml 
{
	/// <summary>
	/// Processes constraint elements: exclusion spheres, distances and angles.
	/// </summary>
	
	public class ConstraintProcessor<E> : Properties3DProcessor<E> where E:Environment
	{
        /// <summary>
        /// Divisor in the exclusion sphere radius: ConstraintMax times the environment BondLength
        /// is divided by this value.
        /// </summary>
        private static double ANGSTROMS_PER_FIXED_LEN = 1.52300000D;
        /// <summary>
        /// Ratio applied to the sphere radius to get the short radius of the two flattened ellipses
        /// in the exclusion sphere.
        /// </summary>
        private static double DEFAULT_OVAL_ECCENTRICITY = 0.4D;

		/// <summary>
		/// Center of the exclusion sphere, taken from the first basis position in Process and
		/// cleared in Cleanup.
		/// </summary>
		private Point position;
		/// <summary>
		/// Parsed ConstraintMax; it scales the exclusion sphere radius.
		/// </summary>
		private double constraintMax;
        /// <summary>
        /// Arc center: the vertex for three points, or the midpoint of the middle pair for four;
        /// Process passes it to ComputeArc3D.
        /// </summary>
        private Point center;
        /// <summary>
        /// Arc endpoints, placed at a shared radius from center along each arm by
        /// CalcPropertiesFromGeometries.
        /// </summary>
        private Point start;
        private Point end;
        /// <summary>
        /// Corners of the dihedral outline; for four points they start as the raw positions and are
        /// then moved by CalcPropertiesFromGeometries.
        /// </summary>
        private Point basis0;
        private Point basis1;
        private Point basis2;
        private Point basis3;
        /// <summary>
        /// Intermediate values that ComputeArc3D writes in its rotated frame.
        /// </summary>
        private Point rotatedCenter;
        private Point rotatedStart;
        private double startAngle;

		/// <summary>
		/// Configures and processes I/O data and attributes for this processor.
		/// </summary>
		protected override void Configure()
		{
			base.Configure();

			CDXMLEnvironment e = (CDXMLEnvironment)(object)Environment;
			
			this.type = Element.GetAttribute("ConstraintType");
			// Double.Parse throws if the attribute text is not a number.
			this.constraintMax = Double.Parse(Element.GetAttribute("ConstraintMax"));

            // get the positions of the basis objects
            string basisObjectAttr = Element.GetAttribute("BasisObject").Trim();

            // Split on single spaces; each id is trimmed again before lookup.
            string[] basisItems = basisObjectAttr.Split(' ');

            // Rebuilt on each Configure, in the order the ids appear, because Process reads the
            // positions by index.
            basisElementsPosition = new List<Point>();

            foreach(string element in basisItems)
            {
                
                // A null result means the id has no coordinates, so it is looked up as a geometric
                // plane instead.
                string basisElement = e.GetCoords(element.Trim());
                if (basisElement == null)
                {                   
                    // An id that is neither coordinates nor a plane adds nothing, so later ids
                    // move down one index and the count can fall short of what a type branch
                    // needs.
                    ParsedElement geometricPlaneObject = e.GetGeometricPlaneObject(element.Trim());
                    if (geometricPlaneObject != null)
                    {
                        List<Point> bounds = ParsePoints(geometricPlaneObject.GetAttribute("BoundingBox"), this.Element);
                        Point p1 = bounds[0]; // 0 is (-1, -1) corner, 1 is (+1,+1) corner
                        Point p2 = bounds[1];
                        // This local center is the bounding box midpoint on all three axes;
                        // corners (0,0,0) and (4,2,6) give (2,1,3).
                        Point center = new Point((p2.X - p1.X) / 2 + p1.X, (p2.Y - p1.Y) / 2 + p1.Y, (p2.Z - p1.Z) / 2 + p1.Z);
                        basisElementsPosition.Add(center);
                    }
                }
                else
                {
                    basisElementsPosition.Add(ParseCoords(e.GetCoords(element.Trim()), this.Element));
                }
                
            }
		}

		/// <summary>
		/// Does the main processing of the data: outputs elements to the target environment
		/// and if a configuration element this processor is associated with is passed,
		/// processes the element.
		/// </summary>
		protected override void Process()
		{

            // Stays null unless one of the branches below builds a shape.
            translator.graphics.shapes.builders.configurations.IShapeBuilderConfiguration result = null;
			CDXMLEnvironment e = (CDXMLEnvironment)(object)Environment;
			if(this.type.Equals("ExclusionSphere"))
			{
                List<IShapeBuilderConfiguration> shapesList = new List<IShapeBuilderConfiguration>();
                position = basisElementsPosition[0];
                // ConstraintMax 3.046 with BondLength 14.4 gives 3.046 × 14.4 / 1.523 = 28.8.
                double oval1Radius = constraintMax * e.BondLength / ANGSTROMS_PER_FIXED_LEN;
                // With an inherited width of 1 this gives oval2Radius 28.3 and oval3Radius 28.8 ×
                // 0.4 − 0.5 = 11.02.
                double oval2Radius = oval1Radius - width / 2;
                double oval3Radius = oval1Radius * DEFAULT_OVAL_ECCENTRICITY - width / 2;

                // One circle of oval2Radius plus two ellipses that swap oval3Radius and
                // oval2Radius between the radius arguments, all centered on position; oval1Radius
                // itself is not drawn.
                EllipseConfiguration ellipse1 = new EllipseConfiguration(position, oval2Radius, oval2Radius, 0);
                EllipseConfiguration ellipse2 = new EllipseConfiguration(position, oval3Radius, oval2Radius, 0);
                EllipseConfiguration ellipse3 = new EllipseConfiguration(position,  oval2Radius, oval3Radius, 0);

                // Add ellipses to an array, pass off to a Composition Shape to be drawn
                shapesList.Add(ellipse1);
                shapesList.Add(ellipse2);
                shapesList.Add(ellipse3);

                CompositeShapeConfiguration csc = new CompositeShapeConfiguration("Constraint", shapesList);
                csc.Color = Color;
                csc.StrokeWidth = LineWidth;
                csc.ZOrder = zOrder;

                result = (IShapeBuilderConfiguration) csc;

			}
			else if(this.type.Equals("Distance"))
			{
                // These locals shadow the basis fields; the dashed segment joins the first two
                // basis positions, so at least two must be present.
                Point basis0 = basisElementsPosition[0];
                Point basis2 = basisElementsPosition[1];

                SegmentConfiguration sc = new SegmentConfiguration(basis0, basis2);
                sc.Color = Color;
                sc.StrokeWidth = LineWidth;
                sc.IsDashed = true;

                // A zero dashLength falls back to the environment HashSpacing.
                if (dashLength != 0)
                {
                    sc.DashLength = dashLength;
                }
                else
                {
                    sc.DashLength = e.HashSpacing;
                }
                
                
                sc.LineCap = translator.graphics.shapes.builders.configurations.LineCap.Round;
                sc.ZOrder = ZOrder;
                result = (IShapeBuilderConfiguration) sc;
			}
			else if (this.type.Equals("Angle"))
			{
                // largerSide is never set to true here, so ComputeArc3D sweeps the angle
                // GetAngle3D returns rather than its complement.
                bool largerSide = false;
                // Three positions give an angle at the middle one and four a dihedral; any other
                // count leaves result null.
                if(basisElementsPosition.Count == 3)
                {

                    CalcArcFromGeometries();
                    
                    List<IShapeBuilderConfiguration> shapesList = new List<IShapeBuilderConfiguration>();

                    List<Point> arcPoints = ComputeArc3D(center, start, end, largerSide);
                    SplineConfiguration sConfig = BuildSplineBeziers(arcPoints);

                    shapesList.Add(sConfig);                    

                    CompositeShapeConfiguration csc = new CompositeShapeConfiguration("Angle", shapesList);
                    csc.Color = Color;
                    csc.StrokeWidth = LineWidth;
                    csc.ZOrder = ZOrder;

                    result = (IShapeBuilderConfiguration)csc;
                }
                else if (basisElementsPosition.Count == 4)
                {
                    CalcDihedralFromGeometries();

                    List<IShapeBuilderConfiguration> shapesList = new List<IShapeBuilderConfiguration>();
                    List<Point> arcPoints = ComputeArc3D(center, start, end, largerSide);

                    // The first and last arc points are replaced by their neighbours, and the
                    // corners are added in threes, giving the path basis3 → arc → basis0 →
                    // lastPoint → center → firstPoint.
                    Point firstPoint = arcPoints[1];
                    Point lastPoint = arcPoints[arcPoints.Count - 2];

                    arcPoints[0] = firstPoint;
                    arcPoints[arcPoints.Count - 1] = lastPoint;
                    arcPoints.Insert(0, basis3);
                    arcPoints.Insert(0, basis3);
                    arcPoints.Insert(0, basis3);
                    arcPoints.Add(basis0);
                    arcPoints.Add(basis0);
                    arcPoints.Add(basis0);
                    arcPoints.Add(lastPoint);
                    arcPoints.Add(lastPoint);
                    arcPoints.Add(lastPoint);
                    arcPoints.Add(center);
                    arcPoints.Add(center);
                    arcPoints.Add(center);
                    arcPoints.Add(firstPoint);
                    arcPoints.Add(firstPoint);
                    arcPoints.Add(firstPoint);


                    SplineConfiguration sConfig = BuildSplineBeziers(arcPoints);

                    shapesList.Add(sConfig);

                    CompositeShapeConfiguration csc = new CompositeShapeConfiguration("Angle", shapesList);
                    csc.Color = Color;
                    csc.StrokeWidth = LineWidth;
                    csc.ZOrder = ZOrder;

                    result = (IShapeBuilderConfiguration)csc;
                }
			}

            // Assigned on every call, so a null result replaces any earlier configuration.
            this.ResultingConfiguration=result;
		}

        /// <summary>
        /// Uses all four positions: the start arm points from the second position to the first, and
        /// the end arm from the third to the fourth.
        /// </summary>
        private void CalcDihedralFromGeometries()
        {
            basis0 = basisElementsPosition[0];
            basis1 = basisElementsPosition[1];
            basis2 = basisElementsPosition[2];
            basis3 = basisElementsPosition[3];

            // For example, basis1 (0,0,0) and basis2 (2,0,0) give center (1,0,0).
            center = basisElementsPosition[1].Add(basisElementsPosition[2]).ByScalar(0.5);
            Vector startVec = new Vector(basisElementsPosition[0].Subtract(basisElementsPosition[1]));
            Vector endVec = new Vector(basisElementsPosition[3].Subtract(basisElementsPosition[2]));

            CalcPropertiesFromGeometries(startVec, endVec);
        }

        /// <summary>
        /// Uses only the first three positions; basis0 to basis2 are set to origin points so the
        /// null checks in CalcPropertiesFromGeometries pass, and basis3 is not set here.
        /// </summary>
        private void CalcArcFromGeometries()
        {

            basis0 = new Point(0, 0, 0);
            basis1 = new Point(0, 0, 0);
            basis2 = new Point(0, 0, 0);

            center = basisElementsPosition[1];
            Vector startVec = new Vector(basisElementsPosition[0].Subtract(center));
            Vector endVec = new Vector(basisElementsPosition[2].Subtract(center));

            CalcPropertiesFromGeometries(startVec, endVec);
        }

        private void CalcPropertiesFromGeometries(Vector startVec, Vector endVec)
        {
            CDXMLEnvironment e = (CDXMLEnvironment)(object)this.Environment;
            // Half the mean arm length, capped at BondLength: arms of 20 and 12 give (20 + 12) / 2
            // / 2 = 8, and a BondLength of 14.4 leaves 8.
            double radius = (GeometricOperations.Distance(startVec) + GeometricOperations.Distance(endVec)) / 2 / 2;
            radius = Math.Min(radius, e.BondLength);

            startVec = startVec.Normalize();
            endVec = endVec.Normalize();
            start = center.Add(startVec.ByScalar(radius));
            end = center.Add(endVec.ByScalar(radius));

            // basis0 and basis3 become points one radius along each arm from basis1 and basis2; in
            // the three-point case these start from the origin.
            if (basis1 != null)
            {
                basis0 = basis1.Add(startVec.ByScalar(radius));
            }
            if (basis2 != null)
            {
                basis3 = basis2.Add(endVec.ByScalar(radius));
            }
            // This block runs only for four positions.
            if (basisElementsPosition.Count != 3)
            {
                //Plane 3D
                Vector normal = new Vector(basis1.Subtract(basis2));
                normal = normal.Normalize();
                Point temp = PointToPlane(start, center, normal);
                start = start.Subtract(temp);
                temp = PointToPlane(end, center, normal);
                end = end.Subtract(temp);

                // Projection can shorten the two arms by different amounts, so both are rescaled
                // to the shorter one.
                radius = Math.Min(GeometricOperations.Distance(start, center), GeometricOperations.Distance(end, center));

                startVec = new Vector(start.Subtract(center));
                startVec = startVec.Normalize();
                start = center.Add(startVec.ByScalar(radius));
                endVec = new Vector(end.Subtract(center));
                endVec = endVec.Normalize();
                end = center.Add(endVec.ByScalar(radius));

                // The second line passes through start in the direction basis1 − center; its
                // meeting point with the basis0–basis1 line becomes the new basis0, and a NaN X or
                // Y keeps the previous basis0.
                Point temp2 = GeometricOperations.Intersection(basis0, basis1, start, start.Add(basis1).Subtract(center));
                if (!Double.IsNaN(temp2.X) && !Double.IsNaN(temp2.Y))
                {
                    basis0 = temp2;
                }
                // Same step for basis3, against the basis3–basis2 line, through end and also along
                // basis1 − center.
                Point temp3 = GeometricOperations.Intersection(basis3, basis2, end, end.Add(basis1).Subtract(center));
                if (!Double.IsNaN(temp3.X) && !Double.IsNaN(temp3.Y))
                {
                    basis3 = temp3;
                }

            }
        }

        /// <summary>
        /// Sweeps from startPoint about center by the angle between the two arms: it moves the
        /// points into a frame built from the arms' cross product, builds the arc there with
        /// CalculateTransformedArcPoints, and maps the points back.
        /// </summary>
        private List<Point> ComputeArc3D(Point center, Point startPoint, Point endPoint, Boolean largerSide)
        {
            Vector startVec = new Vector(startPoint.Subtract(center));
            Vector endVec = new Vector(endPoint.Subtract(center));

            Vector normal = new Vector(GeometricOperations.CrossProduct(startVec, endVec));
            double angleInRadian = GeometricOperations.GetAngle3D(startVec, endVec);

            // For example, an angle of π/3 would become 5π/3.
            if (largerSide)
                angleInRadian = 2 * Math.PI - angleInRadian;

		    Matrix3D matrix = new Matrix3D();
      
            matrix.Translate(-center.X, -center.Y, -center.Z);
            
            // The normal is zero when the arms are parallel or opposite, or when one has zero
            // length; then only a Z rotation taken from startVec is applied.
            if (GeometricOperations.Distance(normal) == 0)
            {
                matrix.RotateZ(-Math.Atan2(startVec.Z, startVec.X));
            }
            else
            {
                // The X rotation comes from the normal's Y and Z; the Y rotation is measured from
                // the normal's tip after transforming it by the matrix built so far.
                matrix.RotateX(Math.Atan2(normal.Y, normal.Z));
                Point tempTransform = matrix.Transform(center.Add(normal));
                matrix.RotateY(-Math.Atan2(tempTransform.X, tempTransform.Z));

            }
                        

            rotatedCenter = matrix.Transform(center);
            rotatedStart = matrix.Transform(startPoint);

            // Angle of the start point around the center in the rotated frame; it is converted to
            // degrees and shifted by 90 to give startDegree.
            startAngle = Math.Atan2(rotatedStart.Y - rotatedCenter.Y, rotatedStart.X - rotatedCenter.X);

            double startDegree = (startAngle * 180 / Math.PI) + 90;
            // Made non-negative just below; π/3 gives 60.
            double deltaDegreeClock = -angleInRadian * 180 / Math.PI;

            if (deltaDegreeClock < 0)
                deltaDegreeClock = -deltaDegreeClock;

            // The start point is replaced by a point on +X, at rotatedStart's distance from the
            // origin.
            rotatedStart = rotatedCenter.Add(new Point(GeometricOperations.Distance(rotatedStart), 0));

            List<Point> arcPoints = CalculateTransformedArcPoints(rotatedCenter, rotatedStart, startDegree, deltaDegreeClock);

            // Points are changed in place; only X and Y are copied back, so Z stays as
            // CalculateTransformedArcPoints produced it.
            foreach(Point pt in arcPoints)
            {
                Point temp = matrix.InverseMatrix.Transform(pt);
                pt.X = temp.X;
                pt.Y = temp.Y;
            }
            return arcPoints;
        }

        /// <summary>
        /// Resets only position, type and constraintMax before base cleanup; the arc and basis
        /// fields keep their values.
        /// </summary>
        protected override void Cleanup()
        {
            this.position = null;
            this.type = null;
            this.constraintMax = 0;

            base.Cleanup();
        }
    }
}
