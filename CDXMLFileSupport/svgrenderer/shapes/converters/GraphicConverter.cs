/*
 * Shared base for converters built on it, such as CircleConverter. It holds the shape and target
 * document, and turns colours into SVG rgb() strings. It also builds radial-gradient definitions
 * named after the shape's gradient. Shape and Document must both be set before Convert or any
 * gradient helper runs.
 */
using translator.graphics;
using translator.graphics.shapes;
using translator.graphics.gradients;
using System.Xml;
using System.Text;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
    public abstract class GraphicConverter<S> : IShapeConverter<S> where S : Shape
    {
        protected XmlDocument parentDocument;
        protected S shape;

        public S Shape
        {
            set { shape = value; }
        }

        public XmlDocument Document
        {
            set { this.parentDocument = value; }
        }

        public abstract XmlElement Convert();

        /// <summary>
        /// Combines the class-wide prefix with the current shape's gradient Id, so it needs
        /// ShapeGradient to be set.
        /// </summary>
        protected string DefaultGradientId
        {
            get { return RadialGradient.theDefaultShadedGradientId + shape.ShapeGradient.Id; }
        }

        /// <summary>
        /// A null colour gives black. For example, (0, 128, 255) gives "rgb(0, 128, 255)".
        /// </summary>
        protected StringBuilder BuildColor(Color color) {
            var result = new StringBuilder();
            if (color != null) {
                result.Append("rgb(");
                result.Append(color.Red);
                result.Append(", ");
                result.Append(color.Green);
                result.Append(", ");
                result.Append(color.Blue);
                result.Append(")");
            } else {
                result.Append("rgb(");
                result.Append(0);
                result.Append(", ");
                result.Append(0);
                result.Append(", ");
                result.Append(0);
                result.Append(")");
            }
            return result;
        }

        protected XmlElement CreateRadialGradientDefinition()
        {
            // The gradient goes inside a defs element, so it is a definition the shape refers to,
            // not something drawn itself.
            XmlElement radialGradient = parentDocument.CreateElement("defs", parentDocument.NamespaceURI);
            // This throws InvalidCastException if the shape's gradient is not a RadialGradient.
            RadialGradient rg = (RadialGradient)shape.ShapeGradient;
            radialGradient.AppendChild(CreateDOMElement(rg, parentDocument));
            return radialGradient;
        }

        /// <summary>
        /// The id comes from the converter's current shape, not from the gradient argument.
        /// Elements are created in the document passed in, which shadows the field.
        /// </summary>
        public XmlElement CreateDOMElement(RadialGradient gradient, XmlDocument parentDocument)
        {
            XmlElement gradientElement = parentDocument.CreateElement("radialGradient", parentDocument.NamespaceURI);
            gradientElement.SetAttribute("id", DefaultGradientId);
            // With objectBoundingBox units, SVG reads cx, cy, r, fx and fy as fractions of the
            // shaded shape's bounding box.
            gradientElement.SetAttribute("gradientUnits", "objectBoundingBox");
            gradientElement.SetAttribute("cx",SvgFormatting.FormatCoordinate(gradient.Center.X));
            gradientElement.SetAttribute("cy",SvgFormatting.FormatCoordinate(gradient.Center.Y));
            gradientElement.SetAttribute("r", gradient.Radius.ToString());
            gradientElement.SetAttribute("fx",SvgFormatting.FormatCoordinate(gradient.Focus.X));
            gradientElement.SetAttribute("fy",SvgFormatting.FormatCoordinate(gradient.Focus.Y));
            foreach (GradientStop stop in gradient.Stops)
            {
                XmlElement stopElement = parentDocument.CreateElement("stop", parentDocument.NamespaceURI);
                // A percent sign is appended, so an Offset of 50 becomes "50%".
                stopElement.SetAttribute("offset", stop.Offset+"%");
                StringBuilder fillColor = new StringBuilder();
                fillColor.Append("rgb(");
                fillColor.Append(stop.Color.Red);
                fillColor.Append(", ");
                fillColor.Append(stop.Color.Green);
                fillColor.Append(", ");
                fillColor.Append(stop.Color.Blue);
                fillColor.Append(")");
                stopElement.SetAttribute("stop-color", fillColor.ToString());
                gradientElement.AppendChild(stopElement);
            }
            return gradientElement;
        }

    }
}
