using translator.graphics.shapes;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders
{
    /// <summary>
    /// Builds circles according to configurations.
    /// See also: MS Visio's ellipse primitive.
    /// </summary>
    public class CircleBuilder : ShapeBuilder
    {

        public CircleBuilder(IShapeBuilderConfiguration configuration)
            : base(configuration)
        { 
        }

        /// <summary>
        /// Gets a new instance of a Circle with defined configurations.
        /// The configuartions attributes fillColor and fill were derived from MS Visio application.
        /// Because Fill element exists in MS Visio ellipses, but is 0 when ellipse it only has a stroke.
        /// </summary>
        /// <returns>a Circle.</returns>
        public override Shape Build()
        {
            Circle circle = new Circle();
            // Both casts need a CircleConfiguration; anything else throws InvalidCastException
            // before a circle is returned.
            circle.ZOrder = ((BuilderConfiguration)Configuration).ZOrder;
            CircleConfiguration localConfiguration = (CircleConfiguration)Configuration;

            circle.Id = localConfiguration.Id;
            circle.Center = localConfiguration.Center;
            circle.Radius = localConfiguration.Radius;
            circle.IsFill = localConfiguration.IsFill;
            circle.FillColor = localConfiguration.FillColor;
            circle.Color = localConfiguration.Color;
            // Every value is copied as is, nulls included, unlike ArcBuilder, which skips a null
            // StrokeStyle.
            circle.StrokeStyle = localConfiguration.StrokeStyle;
            circle.StrokeWidth = localConfiguration.StrokeWidth;
            circle.IsDashed = localConfiguration.IsDashed;
            circle.ShapeGradient = localConfiguration.ConfigurationGradient;
            circle.DashLength = localConfiguration.DashLength;
            circle.IsShaded = localConfiguration.IsShaded;

            return circle;
        }
    }
}
