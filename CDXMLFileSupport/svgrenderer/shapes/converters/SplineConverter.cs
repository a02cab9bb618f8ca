/*
 * Converts a Spline shape into one SVG path element, or into a group holding a radial gradient and
 * that path when the shape is shaded. Convert builds the path data from the segments, asking
 * GetAction for each segment's command, then maps the shape's stroke, fill, cap, join, dash and
 * translation settings onto SVG presentation attributes.
 */
using System;
using System.Text;
using System.Xml;
using translator.graphics;
using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
	public class SplineConverter<T> : GraphicConverter<T> where T:Shape
	{

        public SplineConverter()
        {
        }

		public override XmlElement Convert()
		{
			// The cast goes through object because T is only constrained to Shape; a shape that is
			// not a Spline throws InvalidCastException.
			Spline spline = (Spline) (object) shape;
			XmlElement pathSVG = parentDocument.CreateElement("path", parentDocument.NamespaceURI);
			StringBuilder path = new StringBuilder();
			bool firstRec = true;
			// Only the first segment's begin point is written, as the initial M; every later
			// segment contributes just its end point, so each segment is taken to start where the
			// previous one ended. An empty spline leaves d empty, or just Z if it is closed.
			foreach (Segment segment in spline.Shapes)
			{
				if (firstRec)
				{
					path.Append("M");
					path.Append(SvgFormatting.FormatCoordinate(segment.BeginPoint.X));
					path.Append(" ");
					path.Append(SvgFormatting.FormatCoordinate(segment.BeginPoint.Y));
					path.Append(" ");
					firstRec = false;
				}
				path.Append(GetAction(segment));
			}
			if (spline.IsClosed)
			{
				path.Append("Z");
			}
			pathSVG.SetAttribute("d", path.ToString());
			StringBuilder sw = BuildColor(shape.Color);
			StringBuilder fill = null;
			// Fill color is optional; when it is absent, a filled shape falls back to the stroke
			// color below.
			if (shape.FillColor != null)
			{
				fill = BuildColor(shape.FillColor);
			}
			pathSVG.SetAttribute("stroke", sw.ToString());

			//
			// If stroke width is zero, then we use the default width.
			//
			if (shape.StrokeWidth != 0)
			{
				pathSVG.SetAttribute("stroke-width", shape.StrokeWidth.ToString());
			}
            else
			{
				pathSVG.SetAttribute("stroke-width", ShapeConverterConstants.DEFAULT_STROKE_WIDTH.ToString());
			}
			// Only even-odd is written; otherwise SVG's default nonzero rule applies.
			if (spline.FillRule == FillRule.EvenOdd)
			{
				pathSVG.SetAttribute("fill-rule", "evenodd");
			}

			/* Set line cap */
			if (shape.LineCap == LineCap.Round)
			{
				pathSVG.SetAttribute("stroke-linecap", "round");
			}
            else
            {
                if (shape.LineCap == LineCap.Square)
				{
					pathSVG.SetAttribute("stroke-linecap", "square");
				}
			}
			if (shape.IsDashed)
			{
				// A single dasharray value makes dashes and gaps the same length.
				pathSVG.SetAttribute("stroke-dasharray", shape.DashLength.ToString());
			}
			if (spline.IsTranslate)
			{
				pathSVG.SetAttribute("transform", "translate(" + SvgFormatting.FormatCoordinate(spline.MoveX) + "," + SvgFormatting.FormatCoordinate(spline.MoveY) + ")");
			}

			/* Set line join */
			if (spline.LineJoin == LineJoin.Round)
			{
				pathSVG.SetAttribute("stroke-linejoin", "round");
			}
            else
            {
                if (spline.LineJoin == LineJoin.Miter)
				{
					pathSVG.SetAttribute("stroke-linejoin", "miter");
					// SVG requires stroke-miterlimit to be at least 1, so smaller values are left
					// out and the renderer default applies.
					if (shape.MiterLimit >= 1)
						pathSVG.SetAttribute("stroke-miterlimit", shape.MiterLimit.ToString());
				}
                else
                {
                    pathSVG.SetAttribute("stroke-linejoin", "bevel");
                }
            }
			if (shape.IsShaded)
			{
				// Shaded shapes return here, before the IsFill logic, so the gradient fill wins
				// over any fill color; the gradient definition sits in the same group ahead of the
				// path that refers to it by DefaultGradientId.
				XmlElement group = parentDocument.CreateElement("g", parentDocument.NamespaceURI);
				XmlElement element = CreateRadialGradientDefinition();
				group.AppendChild(element);
				pathSVG.SetAttribute("fill", "url(#" + DefaultGradientId + ")");
				group.AppendChild(pathSVG);
				pathSVG.SetAttribute("shape-rendering", "geometricPrecision");
				return group;
			}
			if (shape.IsFill)
			{
				if (fill != null)
				{
					pathSVG.SetAttribute("fill", fill.ToString());
				}
                else
				{
					pathSVG.SetAttribute("fill", sw.ToString());
				}
			}
            else
                pathSVG.SetAttribute("fill", "none");

            pathSVG.SetAttribute("shape-rendering", "geometricPrecision");
            return pathSVG;
		}

		//
		// Returns the path command for the given segment
		//
		private string GetAction(Segment segment)
		{
            // Picks the path command from the segment's runtime type and appends that type's
            // parameters, then every branch shares the end point written below. Example: a plain
            // segment ending at (10.456, 3) with MoveTo false yields "L10.46 3 ".
            StringBuilder action = new StringBuilder();
            if (segment is Arc)
			{
				Arc arc = (Arc) segment;
				action.Append("A");
				// Arc radii and rotation angle use default number formatting rather than
				// FormatCoordinate, while the end point is rounded like every other coordinate.
				action.Append(arc.XRadius);
				action.Append(',');
				action.Append(arc.YRadius);
				action.Append(" ");
				action.Append(arc.Angle);
				action.Append(" ");
				action.Append(arc.IsLargeArc ? "1" : "0");
				action.Append(',');
				action.Append(arc.IsSweepPositive ? "1" : "0");
				action.Append(" ");
			}
            else
            {
                if (segment is CubicCurve)
				{
					CubicCurve cubic = (CubicCurve) segment;
					action.Append("C");
					action.Append(SvgFormatting.FormatCoordinate(cubic.ControlPoint.X));
					action.Append(" ");
					action.Append(SvgFormatting.FormatCoordinate(cubic.ControlPoint.Y));
					action.Append(" ");
					action.Append(SvgFormatting.FormatCoordinate(cubic.ControlPoint2.X));
					action.Append(" ");
					action.Append(SvgFormatting.FormatCoordinate(cubic.ControlPoint2.Y));
					action.Append(" ");
				}
                else
                {
                    if (segment is QuadraticCurve)
					{
						QuadraticCurve quadratic = (QuadraticCurve) segment;
						action.Append("Q");
						action.Append(SvgFormatting.FormatCoordinate(quadratic.ControlPoint.X));
						action.Append(" ");
						action.Append(SvgFormatting.FormatCoordinate(quadratic.ControlPoint.Y));
						action.Append(" ");
					}
                    else
                    {
                        // A segment of none of the curve types becomes M when MoveTo is set,
                        // starting a new subpath, and L otherwise.
                        if (segment.MoveTo)
						{
							action.Append("M");
						}
                        else
                        {
                            action.Append("L");
                        }
                    }
                }
            }
			action.Append(SvgFormatting.FormatCoordinate(segment.EndPoint.X));
			action.Append(" ");
			action.Append(SvgFormatting.FormatCoordinate(segment.EndPoint.Y));
			action.Append(" ");
			return action.ToString();
		}
	}
}
