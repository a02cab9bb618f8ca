/*
 * Renders a Rectangle as an SVG path through its four corners, from the begin point back to
 * itself. Fill and stroke depend on whether the shape is filled and whether it has a colour. No
 * stroke width is written.
 */
using System.Text;
using System.Xml;
using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
    public class RectangleConverter<T> : IShapeConverter<T> where T : Shape
    {
        private const string BLANKSPACE = " ";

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
            StringBuilder builder = new StringBuilder();

            // Any non-Rectangle shape throws InvalidCastException.
            Rectangle rectangle= (Rectangle)(Shape)shape;
            // With begin (0,0) and end (10,5), the path visits (0,0), (10,0), (10,5), (0,5), then
            // back to (0,0).
            builder.Append("M");
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.BeginPoint.X));
            builder.Append(BLANKSPACE);
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.BeginPoint.Y));
            builder.Append(BLANKSPACE);
            builder.Append("L");
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.EndPoint.X));
            builder.Append(BLANKSPACE);
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.BeginPoint.Y));
            builder.Append(BLANKSPACE);
            builder.Append("L");
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.EndPoint.X));
            builder.Append(BLANKSPACE);
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.EndPoint.Y));
            builder.Append(BLANKSPACE);
            builder.Append("L");
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.BeginPoint.X));
            builder.Append(BLANKSPACE);
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.EndPoint.Y));
            builder.Append(BLANKSPACE);
            builder.Append("L");
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.BeginPoint.X));
            builder.Append(BLANKSPACE);
            builder.Append(SvgFormatting.FormatCoordinate(rectangle.BeginPoint.Y));

            XmlElement rectangleElement = parentDocument.CreateElement("path", parentDocument.NamespaceURI);
            // The null namespace URI puts "d" in no namespace, as SVG expects for its plain
            // attributes.
            rectangleElement.SetAttribute("d", null, builder.ToString());

            // This stays null when the rectangle has no colour, and the branches below use that to
            // fall back to black.
            StringBuilder strokeColor = null; 
            if (rectangle.Color!=null) {
                strokeColor = new StringBuilder();
                strokeColor.Append("rgb(");
                strokeColor.Append(((Shape) rectangle).Color.Red);
                strokeColor.Append(", ");
                strokeColor.Append(((Shape) rectangle).Color.Green);
                strokeColor.Append(", ");
                strokeColor.Append(((Shape) rectangle).Color.Blue);
                strokeColor.Append(")");
            }
            if (rectangle.IsFill)
            {
                if (strokeColor != null) {
                    // A filled rectangle with a colour gets only a fill attribute, with no stroke
                    // set.
                    rectangleElement.SetAttribute("fill", strokeColor.ToString());
                } else {
                    // A filled rectangle without a colour is painted black in both stroke and fill
                    // through a style attribute.
                    rectangleElement.SetAttribute("style", "stroke:black;fill:black;");
                }
            }
            else
            {
                // An unfilled rectangle is outlined in its colour, or in black when it has none.
                rectangleElement.SetAttribute("fill", "none");
                if (strokeColor != null) {
                    rectangleElement.SetAttribute("stroke", strokeColor.ToString());
                } else {
                    rectangleElement.SetAttribute("stroke", "black");
                }
            }

            rectangleElement.SetAttribute("shape-rendering", shape.ShapeRendering.ToString());

            return rectangleElement;
        }
    }
}
