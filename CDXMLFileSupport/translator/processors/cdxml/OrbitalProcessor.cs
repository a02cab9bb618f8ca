/*
 * Base processor for CDXML orbitals. Configure reads the bounding box as a major-axis end point
 * plus a center, and stores the axis vector as deltaX and deltaY. BuildLobeSpline turns that
 * vector into a closed teardrop-shaped Bezier outline running from the center to the axis end.
 * Process draws a single lobe coloured according to the orbital type. Subclasses override Process
 * and reuse BuildLobeSpline and the configured fields, which Cleanup clears for the next element.
 */
using System;
using System.Collections.Generic;
using translator.cdxml;
using translator.utils;
using translator.graphics.shapes.builders.configurations;
using translator.graphics.gradients;

namespace translator.processors.cdxml
{
    public class OrbitalProcessor<E> : GraphicProcessor<E>
        where E : translator.Environment
    {
        protected string orbitalType;
        protected string ovalType;
        /// <summary>
        /// The major-axis vector, from the center to the axis end point; its length sets the lobe
        /// length.
        /// </summary>
        protected double deltaX, deltaY;

        protected override string TypeString
        {
            get { return OvalType; }
        }

        protected string OvalType
        {
            // A missing oval type reads as an empty string, so TypeString is never null.
            get { return ovalType ?? ""; } set { ovalType = value; }
        }

        public OrbitalProcessor()
            : base()
        {
        }

        protected override void Configure()
        {
            base.Configure();

            CDXMLEnvironment env = (CDXMLEnvironment)(object)Environment;
            ParsedElement element = Element;

            // The first bounding-box point is taken as the axis end and the second as the center.
            // Without the attribute, both keep whatever values they already held.
            if (element.HasAttribute("BoundingBox"))
            {
                List<Point> points = ParsePoints(element.GetAttribute("BoundingBox"), element);
                majorAxisEnd = points[0];
                center = points[1];
            }

            if (element.HasAttribute("OvalType"))
            {
                ovalType = element.GetAttribute("OvalType");
            }

            if (element.HasAttribute("OrbitalType"))
            {
                orbitalType = element.GetAttribute("OrbitalType");
            }

            // Example: a center of (100, 100) and an axis end of (100, 60) give deltaX 0 and
            // deltaY -40.
            deltaX = majorAxisEnd.X - center.X;
            deltaY = majorAxisEnd.Y - center.Y;

            SetAttributesForDrawingElement();
        }

        protected override void Process()
        {
            ParsedElement element = Element;

            SplineConfiguration spline = BuildLobeSpline(center, deltaX, deltaY, false);

            // "Filled" takes precedence over "Shaded". A null type, or one with neither word,
            // gives an outline with a background fill.
            if (orbitalType != null)
            {
                if (orbitalType.IndexOf("Filled") != -1)
                {
                    spline.IsFill = true;
                    // A filled lobe gets no outline; its fill colour is not set here.
                    spline.StrokeWidth = 0;
                }
                else if (orbitalType.IndexOf("Shaded") != -1)
                {
                    spline.IsShaded = true;
                    spline.ConfigurationGradient = RadialGradient.GetOvalGradient(Element.Id, Color);
                    spline.StrokeWidth = lineWidth;
                }
                else
                {
                    spline.IsFill = true;
                    spline.FillColor = backgroundColor;
                    spline.StrokeWidth = lineWidth;
                }
            }
            else
            {
                spline.IsFill = true;
                spline.FillColor = backgroundColor;
                spline.StrokeWidth = lineWidth;
            }

            spline.Id = element.Id;
            spline.Color = color;
            spline.ZOrder = zOrder;

            ResultingConfiguration = spline;
        }

        /// <summary>
        /// Places twelve points in a frame whose axis is (deltaX, deltaY) and whose perpendicular
        /// is (deltaY, -deltaX). Three points sit across the center, three run up each side at
        /// fractions of the axis, and three cross the tip. The first three are then repeated and
        /// the list is fitted with a closed Bezier spline.
        /// </summary>
        protected SplineConfiguration BuildLobeSpline(Point center, double deltaX, double deltaY, bool dxyOrbital)
        {
            Point p1;
            Point p2;
            Point pNear;
            if (dxyOrbital)
            {
                // For dxy lobes, p1 is a default-constructed Point rather than a perpendicular
                // offset. The sides and the near side point use the 0.35228 and 0.35741 factors.
                p1 = new Point();
                p2 = new Point(deltaY * 0.35228, deltaX * -0.35228);
                pNear = new Point(deltaX * 0.35741, deltaY * 0.35741);
            }
            else
            {
                p1 = new Point(deltaY * 0.15625, deltaX * -0.15625);
                p2 = new Point(deltaY * 0.29124, deltaX * -0.29124);
                pNear = new Point(deltaX * 0.51, deltaY * 0.51);
            }

            // Example: for an axis of (10, 0) in the non-dxy case, the sides are offset 2.9124
            // across the axis. Their points lie 5.1, 6.675 and 8.6 along it, and the tip points
            // are 2.5 either side of the axis end.
            Point p3 = new Point(deltaX * 0.6675, deltaY * 0.6675);
            Point p4 = new Point(deltaX * 0.86, deltaY * 0.86);
            Point p5 = new Point(deltaY / 4, -deltaX / 4);

            Point p7 = new Point(deltaX, deltaY);

            List<Point> lobePoints = new List<Point>();
            lobePoints.Add(center.Subtract(p1));
            lobePoints.Add(center);
            lobePoints.Add(center.Add(p1));

            Point p6 = center.Add(p2);
            lobePoints.Add(p6.Add(pNear));
            lobePoints.Add(p6.Add(p3));
            lobePoints.Add(p6.Add(p4));

            Point p8 = center.Add(p7);
            lobePoints.Add(p8.Add(p5));
            lobePoints.Add(p8);
            lobePoints.Add(p8.Subtract(p5));

            Point p9 = center.Subtract(p2);
            lobePoints.Add(p9.Add(p4));
            lobePoints.Add(p9.Add(p3));
            lobePoints.Add(p9.Add(pNear));

            //Close the spline
            lobePoints.Add(lobePoints[0]);
            // Repeating the first three points ends the point run where it began; IsClosed is then
            // set on the built spline.
            lobePoints.Add(lobePoints[1]);
            lobePoints.Add(lobePoints[2]);

            SplineConfiguration lobeSpline = BuildSplineBeziers(lobePoints);
            lobeSpline.IsClosed = true;

            return lobeSpline;
        }

        /// <summary>
        /// Resets the type strings and axis vector so a reused processor starts the next element
        /// without leftover values.
        /// </summary>
        protected override void Cleanup() 
        {
            ovalType = null;
            orbitalType = null;
            deltaX = 0.0;
            deltaY = 0.0;
            base.Cleanup();
        }
    }
}
