/*
 * Renders a Segment as an SVG line between its begin and end points. It writes the stroke colour
 * (black when none), the raw stroke width, an optional style string, the line cap, the dash
 * pattern and the rendering hint.
 */
using System.Text;
using System.Xml;
using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
    public class SegmentConverter<T> : IShapeConverter<T> where T :Shape
    {
        private T shape;
        private XmlDocument parentDocument;

        T IShapeConverter<T>.Shape
        {
            set { shape = value; }
        }

        XmlDocument IShapeConverter<T>.Document
        {
            set { this.parentDocument = value; }
        }

        XmlElement IShapeConverter<T>.Convert()
        {
            // Any non-Segment shape throws InvalidCastException.
            Segment segment = (Segment)(Shape)shape;

            XmlElement lineElement = parentDocument.CreateElement("line", parentDocument.NamespaceURI);
            // The null namespace URI keeps these plain SVG attributes out of any namespace.
            lineElement.SetAttribute("x1", null, SvgFormatting.FormatCoordinate(segment.BeginPoint.X));
            lineElement.SetAttribute("y1", null, SvgFormatting.FormatCoordinate(segment.BeginPoint.Y));
            lineElement.SetAttribute("x2", null, SvgFormatting.FormatCoordinate(segment.EndPoint.X));
            lineElement.SetAttribute("y2", null, SvgFormatting.FormatCoordinate(segment.EndPoint.Y));

            StringBuilder color = new StringBuilder();
            if (((Shape)segment).Color!=null) {
                color.Append("rgb(");
                color.Append(((Shape)segment).Color.Red);
                color.Append(", ");
                color.Append(((Shape)segment).Color.Green);
                color.Append(", ");
                color.Append(((Shape)segment).Color.Blue);
                color.Append(")");
            } else {
                color.Append("rgb(");
                color.Append(0);
                color.Append(", ");
                color.Append(0);
                color.Append(", ");
                color.Append(0);
                color.Append(")");
            }
            
         
            lineElement.SetAttribute("stroke", color.ToString());
            // Unlike the circle and ellipse converters, this writes the width as is, even when it
            // is 0.
            lineElement.SetAttribute("stroke-width", ((Shape)segment).StrokeWidth.ToString());
            if (((Shape)segment).StrokeStyle!=null)
            {
                // StrokeStyle is copied verbatim. Under CSS rules, properties in a style attribute
                // override the presentation attributes set above.
                lineElement.SetAttribute("style", shape.StrokeStyle);
            }
            // Any other LineCap writes no attribute, which leaves the SVG default butt cap.
            if (((Shape)segment).LineCap == LineCap.Round)
            {
                lineElement.SetAttribute("stroke-linecap", "round");
            }
            else if (((Shape)segment).LineCap == LineCap.Square)
            {
                lineElement.SetAttribute("stroke-linecap", "square");
            }
            if (((Shape)segment).IsDashed)
            {
                // Per SVG, a single dasharray value gives dashes and gaps of equal length.
                lineElement.SetAttribute("stroke-dasharray", shape.DashLength.ToString());
            }
            lineElement.SetAttribute("shape-rendering", shape.ShapeRendering.ToString());

            return lineElement;
        }        
    }
}
