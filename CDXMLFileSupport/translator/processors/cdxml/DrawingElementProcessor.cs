using System;
using translator.cdxml;
using translator.utils;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Fills in the center and axis ends of ovals, orbitals and rectangles from the bounding box
	/// when the 3D attributes are missing.
	/// </summary>
	public abstract class DrawingElementProcessor<E> : GraphicProcessor<E> where E : Environment
	{
		// the element's bounding box, whose points stand in for the center and axis ends it does not give
		// (an empty box for elements that have none, as constraints)
		protected string SUBSTITUTED_BOUNDING_BOX
		{
			get { return this.Element.HasAttribute("BoundingBox") ? this.Element.GetAttribute("BoundingBox") : "0 0 0 0"; }
		}
		
		protected override void Configure()
		{
			base.Configure();
		}
		
		/// <summary>
		/// Order matters: the center is settled first because the rectangle defaults for both axis
		/// ends read center.
		/// </summary>
		protected override void calculateBasicAttributes()
		{
			ParsedElement element = this.Element;
			if(element.HasAttribute("Center3D")) {
				this.center = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("Center3D"), element);
			} else {
				//If not specified, calculate via points
				CalculateDefaultCenter();
			}
			
			if(element.HasAttribute("MajorAxisEnd3D")) {
				this.majorAxisEnd = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("MajorAxisEnd3D"), element);
			} else {
				//If not specified, calculate via points
				CalculateDefaultMajorAxis();
			}
			
			if(element.HasAttribute("MinorAxisEnd3D")) {
				this.minorAxisEnd = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("MinorAxisEnd3D"), element);
			} else {
				//If not specified, calculate via points
				CalculateDefaultMinorAxis();
			}
		}
		
		/// <summary>
		/// Ovals and orbitals take the second box point as center. Rectangles take the midpoint of
		/// the two box points, so (0, 0) and (10, 4) give (5, 2). Other graphic types leave center
		/// as it was.
		/// </summary>
		private void CalculateDefaultCenter () {
			var substitutedPoints = CDXMLProcessor<E>.ParsePoints(this.SUBSTITUTED_BOUNDING_BOX
			                                                      , this.Element);
			
			if (StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Oval")
				|| StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Orbital")) {
				//Assuming that CDXML object the bound is always set to form a square (not rectangle)
				
				center = substitutedPoints[1];
			} else if (StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Rectangle")) {
				
				var majorAxisLength = (GeometricOperations.Distance(substitutedPoints[1], substitutedPoints[0]));
				var majorAxisAngle = (GeometricOperations.Angle(substitutedPoints[1], substitutedPoints[0]));
				center = GeometricOperations.Offset(substitutedPoints[1], majorAxisAngle, majorAxisLength/2);
			}
		}

		private void CalculateDefaultMajorAxis () {
			var substitutedPoints = CDXMLProcessor<E>.ParsePoints(this.SUBSTITUTED_BOUNDING_BOX
			                                                      , this.Element);
			
			if (StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Oval")
				|| StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Orbital")) {

				// The first box point is the major axis end, so the major radius is the distance
				// between the two box points.
				majorAxisEnd = substitutedPoints[0];
				
			} else if (StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Rectangle")) {
				
				//Calculate orthogonal point at the same heigh as D.
				majorAxisEnd = new Point(substitutedPoints[0].X, center.Y);
			}
		}
		
		/// <summary>
		/// The minor axis end is the vector from the second box point to the first, turned a
		/// quarter turn about the second point, (x, y) to (-y, x). It is scaled by
		/// DEFAULT_OVAL_ECCENTRICITY unless the shape is a circle.
		/// </summary>
		private void CalculateDefaultMinorAxis () {
			var substitutedPoints = CDXMLProcessor<E>.ParsePoints(this.SUBSTITUTED_BOUNDING_BOX
			                                                      , this.Element);
			
			if (StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Oval")
				|| StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Orbital")) {
				
				//Calculate the line between center and the the forth point of bounding box
				var axisLine = new Vector(substitutedPoints[0].Subtract(substitutedPoints[1]));
				// Without OvalType or OrbitalType, or when OvalType contains "Circle", the minor
				// axis keeps the major length.
				var eccentriness = false;
				if(this.Element.HasAttribute("OvalType")) {
					var ovalType = this.Element.GetAttribute("OvalType");
					
					if (!ovalType.Contains("Circle")) {
						eccentriness = true;	
					}
				} else if (this.Element.HasAttribute("OrbitalType")) {
					eccentriness = true;
				}
				
				// For an axis of (10, 0) the scaled axis is (4, 0) and the minor end lies at the
				// second point plus (0, 4).
				if(eccentriness) {
					//Apply eccentricity
					axisLine = axisLine.ScaleTo(axisLine.GetLength() * GraphicProcessor<E>.DEFAULT_OVAL_ECCENTRICITY);
				}
				
				minorAxisEnd = new Point(substitutedPoints[1].X - axisLine.Y, substitutedPoints[1].Y + axisLine.X);
				
			} else if (StringUtils.EqualsIgnoreCase(Element.GetAttribute("GraphicType"), "Rectangle")) {

				// A rectangle's minor end lies straight above or below the center, at the second
				// point's Y.
				minorAxisEnd = new Point(center.X, substitutedPoints[1].Y);
			}
		}
		
	}
}
