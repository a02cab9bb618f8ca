/*
 * Renders an EmbeddedObject as an SVG image element. The image fills its width-by-height box from
 * the corner point, and its data is embedded as a base64 data URI in an xlink:href attribute.
 * Rotation about RotationCenter is added only when IsRotate is set.
 */
using translator.graphics.shapes;
using System.Xml;
using CDXMLFileSupport.svgrenderer.shapes.converters;

namespace svgrenderer.shapes.converters
{
    public class ImageConverter<T> : IShapeConverter<T> where T : Shape
    {
        private T image;
        private XmlDocument parentDocument;

        public T Shape
        {
            set { image = value; }
        }

        public XmlDocument Document
        {
            set { this.parentDocument = value; }
        }

        public XmlElement Convert()
        {
            // The cast goes through object because T is generic. Any non-EmbeddedObject shape
            // throws InvalidCastException.
            EmbeddedObject embeddedImage = (EmbeddedObject)(object)image;
            XmlElement imageElem = parentDocument.CreateElement("image", parentDocument.NamespaceURI);

            imageElem.SetAttribute("x", SvgFormatting.FormatCoordinate(embeddedImage.CornerPoint.X));
            imageElem.SetAttribute("y", SvgFormatting.FormatCoordinate(embeddedImage.CornerPoint.Y));
            imageElem.SetAttribute("width", embeddedImage.Width.ToString());
            imageElem.SetAttribute("height", embeddedImage.Height.ToString());
            // "none" stretches the image to fill the box exactly, even if that distorts its
            // proportions.
            imageElem.SetAttribute("preserveAspectRatio", "none");
            // The href is created in the XLink namespace so that SVG readers expecting xlink:href
            // find it.
            XmlAttribute xlinkAttribute = parentDocument.CreateAttribute("xlink","href","http://www.w3.org/1999/xlink");
            // No media type follows "data:", so the reader must detect the format from the bytes.
            xlinkAttribute.Value = "data:;base64,"+embeddedImage.ImageBytes;
            imageElem.SetAttributeNode(xlinkAttribute);
            if (embeddedImage.IsRotate) {
                imageElem.SetAttribute("transform", "rotate(" + embeddedImage.RotationAngle.ToString() + " " + SvgFormatting.FormatCoordinate(embeddedImage.RotationCenter.X) + " " + SvgFormatting.FormatCoordinate(embeddedImage.RotationCenter.Y) + ")");
            }
            return imageElem;
        }
    }
}
