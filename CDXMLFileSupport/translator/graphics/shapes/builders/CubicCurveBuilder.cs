/*
 * Creates a CubicCurve from a CubicCurveConfiguration, copying its z-order, end points, both
 * control points and colour.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Cubic Curve.
	/// </summary>
	public class CubicCurveBuilder : ShapeBuilder {

		public CubicCurveBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			// Throws InvalidCastException if the factory handed this builder another configuration
			// type.
			CubicCurveConfiguration configuration = (CubicCurveConfiguration)Configuration;
			CubicCurve curve = new();
			curve.ZOrder = configuration.ZOrder;
			curve.BeginPoint = configuration.BeginPoint;
			curve.EndPoint = configuration.EndPoint;
			curve.ControlPoint = configuration.ControlPoint;
			curve.ControlPoint2 = configuration.ControlPoint2;
			// A null style in the configuration leaves the curve's own stroke style in place
			// rather than overwriting it.
			if (configuration.StrokeStyle != null) {
				curve.StrokeStyle = configuration.StrokeStyle;
			}
			curve.Color = configuration.Color;
			return curve;
		}
	}
}
