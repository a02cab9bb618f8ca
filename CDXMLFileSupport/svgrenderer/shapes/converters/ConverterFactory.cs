/*
 * Maps each shape type's full name to one shared converter instance, registered once in the static
 * constructor. GetConverter loads the shape into that instance and returns it. Because the
 * instance is shared, a later lookup of the same type replaces its shape, so each converter should
 * be used before the next lookup of its type.
 */
using System.Collections.Generic;
using translator.graphics.shapes;

namespace svgrenderer.shapes.converters
{
    public sealed class ConverterFactory
    {
        private static ConverterFactory instance;
        private Dictionary<string, IShapeConverter<Shape>> converters = new Dictionary<string, IShapeConverter<Shape>>();

        public static ConverterFactory Instance
        {
            get { return ConverterFactory.instance; }
        }

        private ConverterFactory() { }

        static ConverterFactory() {
            instance = new ConverterFactory();
            instance.AddConverter(typeof (CompositeShape).FullName, new CompositeShapeConverter<Shape>());
            instance.AddConverter(typeof(Segment).FullName, new SegmentConverter<Shape>());
            instance.AddConverter(typeof(Spline).FullName, new SplineConverter<Shape>());
            instance.AddConverter(typeof(CompositeText).FullName, new TextConverter<Shape>());
            instance.AddConverter(typeof(Rectangle).FullName, new RectangleConverter<Shape>());
            instance.AddConverter(typeof(Circle).FullName, new CircleConverter<Shape>());
            instance.AddConverter(typeof(Ellipse).FullName, new EllipseConverter<Shape>());
            instance.AddConverter(typeof(EmbeddedObject).FullName, new ImageConverter<Shape>());

        }

        public IShapeConverter<Shape> GetConverter(Shape shapeToConvert)
        {
            // The lookup uses the exact runtime type name, so subclasses of a registered type are
            // not matched. An unregistered type throws KeyNotFoundException.
            var converter = converters[shapeToConvert.GetType().FullName];
            converter.Shape = shapeToConvert;
            return converter;
        }

        public void AddConverter(string shapeName, IShapeConverter<Shape> converter)
        {
            // Dictionary.Add throws ArgumentException if the name is already registered.
            converters.Add(shapeName, converter);
        }
    }
}
