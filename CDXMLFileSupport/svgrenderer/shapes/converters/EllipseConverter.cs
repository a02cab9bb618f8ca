/*
 * Renders an Ellipse as an SVG ellipse element with center, two radii, stroke, optional fill and
 * dash, and a rotation about its center. The same colour string serves as both stroke and fill.
 */
using System.Text;
using System.Xml;
using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
    /// <summary>
    /// It's responsable of shapes converting to Svg format
    /// </summary>
    public class EllipseConverter<T> : IShapeConverter<T> where T : Shape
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
            // Any non-Ellipse shape throws InvalidCastException here.
            Ellipse ellipse = (Ellipse)(Shape)shape;

            XmlElement ellipseElem = parentDocument.CreateElement("ellipse", parentDocument.NamespaceURI);
            
            ellipseElem.SetAttribute("cx",SvgFormatting.FormatCoordinate(ellipse.Center.X));
            ellipseElem.SetAttribute("cy",SvgFormatting.FormatCoordinate(ellipse.Center.Y));
            ellipseElem.SetAttribute("rx", SvgFormatting.FormatCoordinate(ellipse.RadiusX));
            ellipseElem.SetAttribute("ry", SvgFormatting.FormatCoordinate(ellipse.RadiusY));

            StringBuilder stringColor = new StringBuilder();
            // For example, a colour of (255, 0, 0) yields "rgb(255, 0, 0)". A null colour yields
            // black, "rgb(0, 0, 0)".
            if (ellipse.Color!=null) {
                stringColor.Append("rgb(");
                stringColor.Append(((Shape) ellipse).Color.Red);
                stringColor.Append(", ");
                stringColor.Append(((Shape) ellipse).Color.Green);
                stringColor.Append(", ");
                stringColor.Append(((Shape) ellipse).Color.Blue);
                stringColor.Append(")");
            } else {
                stringColor.Append("rgb(");
                stringColor.Append(0);
                stringColor.Append(", ");
                stringColor.Append(0);
                stringColor.Append(", ");
                stringColor.Append(0);
                stringColor.Append(")");
            }

            ellipseElem.SetAttribute("stroke", stringColor.ToString());
            // A width of 0 is replaced by DEFAULT_STROKE_WIDTH, currently 0.0.
            if (ellipse.StrokeWidth != 0)
            {
                ellipseElem.SetAttribute("stroke-width", ((Shape)ellipse).StrokeWidth.ToString());
            }
            else
            {
                ellipseElem.SetAttribute("stroke-width", ShapeConverterConstants.DEFAULT_STROKE_WIDTH.ToString());
            }
            // There is no separate fill colour, so a filled ellipse takes its stroke colour.
            if (((Shape)ellipse).IsFill)
            {
                ellipseElem.SetAttribute("fill", stringColor.ToString());
            }
            else
            {
                ellipseElem.SetAttribute("fill", "none");
            }
            // Per SVG, a single dasharray value makes dashes and gaps of equal length.
            if (((Shape)ellipse).IsDashed)
            {
                ellipseElem.SetAttribute("stroke-dasharray", ((Shape)ellipse).DashLength.ToString());
            }
            // The transform is always written, even for angle 0. Per SVG, rotate(a cx cy) turns a
            // degrees about the ellipse's own center, so the shape spins in place.
            ellipseElem.SetAttribute("transform", "rotate(" + ellipse.RotationAngle.ToString()+" "+ SvgFormatting.FormatCoordinate(ellipse.Center.X)+" "+SvgFormatting.FormatCoordinate(ellipse.Center.Y)+")");

            return ellipseElem;
        }
    }
}
