/*
 * Creates a Rectangle from a RectangleConfiguration, copying its corners, fill flag and colour.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Rectangle.
	/// </summary>
	public class RectangleBuilder : ShapeBuilder {

		public RectangleBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			translator.graphics.shapes.Rectangle rectangle = new();
			// Read through the base type before the specific cast; both refer to the same
			// configuration object.
			rectangle.ZOrder = ((BuilderConfiguration)Configuration).ZOrder;
			RectangleConfiguration configuration = (RectangleConfiguration)Configuration;
			rectangle.BeginPoint = configuration.BeginPoint;
			rectangle.EndPoint = configuration.EndPoint;
			rectangle.IsFill = configuration.IsFill;
			rectangle.Color = configuration.Color;
			// Always crispEdges, whatever the configuration holds.
			rectangle.ShapeRendering = ShapeRendering.crispEdges;
			return rectangle;
		}
	}
}
