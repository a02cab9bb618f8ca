using System;
using System.Collections.Generic;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.utils;


namespace translator.processors.cdxml
{
	/// <summary>
	/// Base for shapes described by a center and two axis ends, with a transform that maps these 3D
	/// points to a flat ellipse.
	/// </summary>
	public abstract class GraphicProcessor<E> : SplineProcessor<E> where E : Environment
	{
		/// <summary>
		/// Ratio of minor to major axis used for ovals that are not circles.
		/// </summary>
		public const double DEFAULT_OVAL_ECCENTRICITY = 0.4;
		public const double DEFAULT_SHADOW_SIZE = 4;
				
		public Point Center
		{
			set {
				this.center = value;
			}
			
			get {
				return this.center;
			}
		}
		
		public Point MajorAxisEnd
		{
			set {
				this.majorAxisEnd = value;
			}
			
			get {
				return this.majorAxisEnd;
			}
		}
		
		public Point MinorAxisEnd
		{
			set {
				this.minorAxisEnd = value;
			}
			
			get {
				return this.minorAxisEnd;
			}
		}
		public double ShadowSize {
			set
			{
				this.shadowSize = value;
			}
			
			get
			{
				return this.shadowSize;
			}
		}

		protected Point center;
		protected Point majorAxisEnd;
		protected Point minorAxisEnd;
		
		protected double shadowSize;
		
		protected Matrix3D matrix;  // used to convert 3D coordinates to local 2D coordinates
		protected Matrix3D inverseMatrix;  // used to convert 2D coordinates to 3D coordinates
		
		protected override void Configure()
		{
			base.Configure();
			// Runs after base.Configure and before the shadow is set.
			this.calculateBasicAttributes();
						
			if(this.Element.HasAttribute("ShadowSize"))
			{
				// The attribute is given in hundredths, so 400 becomes 4, the same as the default.
				this.shadowSize = Double.Parse(this.Element.GetAttribute("ShadowSize")) / 100;
			} else if(this.shadowed) {
				this.shadowSize = GraphicProcessor<E>.DEFAULT_SHADOW_SIZE;
			}
		}
		
		protected override void Cleanup()
		{
			this.center = null;
			this.majorAxisEnd = null;
			this.minorAxisEnd = null;
			this.shadowSize = 0;
			base.Cleanup();
		}
		
		// This method is only useful for calculating the Basic Values for the Graphic Level or Above
		protected virtual void calculateBasicAttributes()
		{
			ParsedElement element = this.Element;
			if(element.HasAttribute("Center3D"))
			{
				this.center = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("Center3D"), element);
			}
			
			if(element.HasAttribute("MajorAxisEnd3D"))
			{
				this.majorAxisEnd = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("MajorAxisEnd3D"), element);
			}
			
			if(element.HasAttribute("MinorAxisEnd3D"))
			{
				this.minorAxisEnd = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("MinorAxisEnd3D"), element);
			}
		}
		
		protected Matrix3D GetMatrix()
		{
			// Built once from the axis ends at first use; they must be set by then.
			if(this.matrix == null)
			{
				this.matrix = GetMatrix(this.minorAxisEnd, this.majorAxisEnd, this.center);
			}
			
			return this.matrix;
		}
		
		/// <summary>
		/// Maps the ellipse given by the center and axis ends onto a circle of the major radius,
		/// lying in the Z = 0 plane around the original center X and Y.
		/// </summary>
		protected Matrix3D GetMatrix(Point minorAxisEnd, Point majorAxisEnd, Point center)
		{
			Matrix3D matrix = new Matrix3D();
			
			// first move the center of the ellipse back to the origin
			matrix.Translate(-center.X, -center.Y, -center.Z);
			
			// now, rotate so that the major axis is in the Y-Z plane
			double majorAxisX = majorAxisEnd.X - center.X;
			double majorAxisY = majorAxisEnd.Y - center.Y;
			double majorAxisZ = majorAxisEnd.Z - center.Z;
			// A major axis already along X needs no rotation.
			if(majorAxisY != 0 || majorAxisZ != 0)
			{
				double angleX;
				if(majorAxisZ != 0)
				{
					// Turning about X clears the major axis's Z; turning about Z then clears its
					// Y, leaving it on the X axis.
					angleX = -Math.Atan2(majorAxisZ, majorAxisY);
					matrix.RotateX(angleX);
				}
				
				Point intermediateMajorAxisEnd = (Point)matrix.Transform(majorAxisEnd);
				if(intermediateMajorAxisEnd.Y != 0)
				{
					double angleZ = -Math.Atan2(intermediateMajorAxisEnd.Y, intermediateMajorAxisEnd.X);
					matrix.RotateZ(angleZ);
				}
			}
			
			// now rotate the minor axis end in the Y-Z plane so it is at the top of the ellipse
			Point intermediateMinorAxisEnd = (Point)matrix.Transform(minorAxisEnd);
			// Turning about X leaves the major axis in place while it brings the minor axis end
			// into the Z = 0 plane.
			if(intermediateMinorAxisEnd.Z != 0)
			{
				double angleZ = -Math.Atan2(intermediateMinorAxisEnd.Z, intermediateMinorAxisEnd.Y);
				matrix.RotateX(angleZ);
				
				intermediateMinorAxisEnd = (Point)matrix.Transform(minorAxisEnd);
			}
			
			if(intermediateMinorAxisEnd.X != 0)
			{
				double angleY = -Math.Atan2(intermediateMinorAxisEnd.X, intermediateMinorAxisEnd.Y);
				// The skew moves the minor axis end onto the Y axis, at a right angle to the major
				// axis.
				matrix.SkewY(angleY, 0.0f);
				
				intermediateMinorAxisEnd = (Point)matrix.Transform(minorAxisEnd);
			}
			
			// finally, adjust the scale in the Y direction so the minor axis end is at the correct distance from the origin (just like the major axis end)
			double intermediateMinorAxisLength = GeometricOperations.Distance(intermediateMinorAxisEnd);
			// A zero-length minor axis is left unscaled. A major end 10 from the center with a
			// minor end at 4 gives a Y scale of 2.5.
			if(intermediateMinorAxisLength != 0)
			{
				double desiredMinorAxisLength = GeometricOperations.Distance(majorAxisX, majorAxisY, majorAxisZ);
				matrix.ScaleXYZ(1, desiredMinorAxisLength / intermediateMinorAxisLength, 1);
			}
			
			// now move the center of the resulting ellipse back to its original position
			matrix.Translate(center.X, center.Y, 0.0f);
			
			return matrix;
		}

		protected Matrix3D GetInverseMatrix()
		{
			if(this.inverseMatrix == null)
			{
				this.inverseMatrix = this.GetMatrix().InverseMatrix;
			}
			
			return this.inverseMatrix;
		}

		/// <summary>
		/// Returns 12 points for four cubic Bézier arcs: each semi-axis end in turn with a handle
		/// before and after it, the handles 0.55197 of the semi-axis long.
		/// </summary>
		protected List<Point> CalculateTransformedOvalPoints(Point center, Point edge, double eccentricity) 
		{
			List<Point> points = new List<Point>(12);
			Point e1 = new Point();
			Point e2 = new Point();
			Point a = new Point();
			Point b = new Point();
			
			e1.X = edge.X - center.X;
			e1.Y = edge.Y - center.Y;
			// The second semi-axis is the first turned a quarter turn and scaled by the
			// eccentricity; an edge at (3, 4) from the center with 0.4 gives e1 (3, 4) and e2
			// (1.6, -1.2).
			if(eccentricity != 1.0) {
				e2.X = e1.Y * eccentricity;
				e2.Y = -e1.X * eccentricity;
			} else {
				// An eccentricity of exactly 1 gives an axis-aligned circle instead: an edge at
				// (3, 4) gives e1 (0, 5) and e2 (5, 0).
				e1.Y = (GeometricOperations.Distance(e1, new Point(0, 0))) * (e1.Y < 0 ? -1 : 1);
				e1.X = 0;
				e2.X = e1.Y;
				e2.Y = 0;
			}
			a.X = 0.55197 * e1.X;
			a.Y = 0.55197 * e1.Y;
			
			b.X = 0.55197 * e2.X;
			b.Y = 0.55197 * e2.Y;
			
			
			
			Point startMiddle = center.Subtract(e2);
			
			points.Add(startMiddle.Subtract(a));
			points.Add(startMiddle);
			points.Add(startMiddle.Add(a));
			
			Point topMiddle = center.Add(e1);
			points.Add(topMiddle.Subtract(b));
			points.Add(topMiddle);
			points.Add(topMiddle.Add(b));
			
			Point endMiddle = center.Add(e2);
			points.Add(endMiddle.Add(a));
			points.Add(endMiddle);
			points.Add(endMiddle.Subtract(a));
			
			Point bottomMiddle = center.Subtract(e1);
			points.Add(bottomMiddle.Add(b));
			points.Add(bottomMiddle);
			points.Add(bottomMiddle.Subtract(b));
			
			return points;
		}
		
	}
}
