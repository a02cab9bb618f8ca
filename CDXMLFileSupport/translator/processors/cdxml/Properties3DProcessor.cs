using System;
using CDXMLFileSupport;
using System.Collections.Generic;
using translator.cdxml;
using translator.processors;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.parsers;
using translator.graphics.shapes.builders;

namespace translator.processors.cdxml 
{
	/// <summary>
	/// Base processor for elements that carry 3D position attributes.
	/// </summary>
	
	public class Properties3DProcessor<E> : ArcProcessor<E> where E : Environment
	{
		protected List<Point> basisElementsPosition;
		
		protected String type;

		/// <summary>
		/// Computes the component of the offset of the point pt from a 3D plane,
		/// given by a normal vector and a point lying on the plane, along the
		/// plane's normal.
		/// </summary>
		/// <param name="pt"> the point edited</param>
		/// <param name="planeOrigin">a point lying on the plane</param>
		/// <param name="planeNormal">the normal vector on the plane</param>
		/// <returns>the offset of pt from the plane along the normal</returns>
		protected Point PointToPlane(Point pt, Point planeOrigin, Point planeNormal)
		{
			// Taking dist as the normal's length, dividing by it twice gives the projection of v1
			// onto the normal. The first division gives the signed distance; the second scales the
			// raw normal to that length. A zero-length normal makes dist 0 and yields non-finite
			// components.
			Point v1 = pt.Subtract(planeOrigin);
			double dist = GeometricOperations.Distance(planeNormal);
			//normal is not a unit vector so normalization is required
			double distance = v1.DotProduct(planeNormal.ByScalar(1 / dist));
			Point result = planeNormal.ByScalar(distance / dist);
			return result;
		}

        /// <summary>
        /// Only the 3D variants are read here. When one is absent, the matching field keeps
        /// whatever value it already held.
        /// </summary>
        protected override void calculateBasicAttributes()
        {
            // we need the attributes of the element 			
            ParsedElement element = Element;
            // parse the attributes of the element	
        

            if (element.HasAttribute("Center3D"))
                center = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("Center3D"), element);

            if (element.HasAttribute("MajorAxisEnd3D"))
                majorAxisEnd = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("MajorAxisEnd3D"), element);

            if (element.HasAttribute("MinorAxisEnd3D"))
                minorAxisEnd = CDXMLProcessor<E>.ParseCoords(element.GetAttribute("MinorAxisEnd3D"), element);
        
        }
	}
}
