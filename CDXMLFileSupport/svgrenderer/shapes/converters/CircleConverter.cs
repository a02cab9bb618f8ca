/*
 * Renders a Circle as an SVG circle element with center, radius, stroke colour and stroke width. A
 * shaded circle is wrapped in a group whose defs hold a radial gradient that the circle's fill
 * points to. An unshaded circle is filled with its fill colour, or with its stroke colour when no
 * fill colour is set, or gets no fill at all.
 */
using translator.graphics.shapes;
using System.Xml;
using System.Text;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{

    public class CircleConverter<T> : GraphicConverter<T> where T : Shape
    {
        public CircleConverter() { }

        public override XmlElement Convert()
        {
            // The cast goes through Shape because T is generic. Any non-Circle shape throws
            // InvalidCastException.
            Circle circle = (Circle)(Shape)shape;
            XmlElement circleElem = parentDocument.CreateElement("circle", parentDocument.NamespaceURI);

            circleElem.SetAttribute("cx",SvgFormatting.FormatCoordinate(circle.Center.X));
            circleElem.SetAttribute("cy",SvgFormatting.FormatCoordinate(circle.Center.Y));
            circleElem.SetAttribute("r", circle.Radius.ToString());

            StringBuilder strokeColor = BuildColor(circle.Color);
            // Reusing the stroke builder means a circle with a null FillColor is filled in its
            // stroke colour.
            StringBuilder fillColor = (circle.FillColor == null) ? strokeColor : BuildColor(circle.FillColor);
            
            circleElem.SetAttribute("stroke", strokeColor.ToString());
            // A width of 0 is replaced by DEFAULT_STROKE_WIDTH, which is itself 0.0.
            if (circle.StrokeWidth != 0)
            {
                circleElem.SetAttribute("stroke-width", circle.StrokeWidth.ToString());
            }
            else
            {
                circleElem.SetAttribute("stroke-width", ShapeConverterConstants.DEFAULT_STROKE_WIDTH.ToString());
            }
            XmlElement gradientedCircleElem;
            // The defs element is appended before the circle, and the fill names
            // DefaultGradientId, the same id CreateDOMElement gives the gradient. Without that
            // match the url reference would point nowhere.
            if (circle.IsShaded)
            {
                gradientedCircleElem = parentDocument.CreateElement("g", parentDocument.NamespaceURI);
                XmlElement gradientElem = CreateRadialGradientDefinition();
                gradientedCircleElem.AppendChild(gradientElem);
                circleElem.SetAttribute("fill","url(#"+DefaultGradientId+")");
                gradientedCircleElem.AppendChild(circleElem);
            }
            else
            {
                gradientedCircleElem = circleElem;
                if (shape.IsFill)
                {
                    circleElem.SetAttribute("fill", fillColor.ToString());
                }
                else
                {
                    circleElem.SetAttribute("fill", "none");
                }
            }
            // This sets the attribute on the circle itself, even when the returned element is the
            // wrapping group.
            if (shape.IsDashed)
            {
                circleElem.SetAttribute("stroke-dasharray", circle.DashLength.ToString());
            }

            return gradientedCircleElem;
        }
    }
}
