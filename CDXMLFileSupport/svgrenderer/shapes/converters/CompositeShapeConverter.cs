/*
 * Renders a CompositeShape as an SVG group carrying the shape's Id. Each child is converted in
 * turn by the converter that ConverterFactory returns for it, so nested composites recurse through
 * this same method.
 */
using System.Xml;
using System.Text;
using translator.graphics.shapes;

namespace svgrenderer.shapes.converters
{
    public class CompositeShapeConverter<T> : IShapeConverter<T> where T : Shape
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
            // Keep this local copy. The factory hands out one shared converter per type, so a
            // nested composite overwrites this instance's shape field during the loop.
            CompositeShape compositeShape = (CompositeShape)(Shape)shape;
            XmlElement compositeElement = parentDocument.CreateElement("g", parentDocument.NamespaceURI);
            compositeElement.SetAttribute("id", ((Shape)compositeShape).Id);
            foreach (Shape s in compositeShape.Shapes) {
                IShapeConverter<Shape> converter = ConverterFactory.Instance.GetConverter(s);
                // The factory only sets Shape, so the document must be set here before calling
                // Convert.
                converter.Document = parentDocument;
                XmlElement newElement = converter.Convert();
                compositeElement.AppendChild(newElement);
            }
            return compositeElement;
        }
    }
}
