/*
 * Creates a QuadraticCurve from a QuadraticCurveConfiguration, copying z-order, the two end
 * points, the control point and colour.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Quadratic Curve.
	/// </summary>
	public class QuadraticCurveBuilder : ShapeBuilder {

		public QuadraticCurveBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			QuadraticCurveConfiguration configuration = (QuadraticCurveConfiguration)Configuration;
			QuadraticCurve curve = new();
			curve.ZOrder = configuration.ZOrder;
			curve.BeginPoint = configuration.BeginPoint;
			curve.EndPoint = configuration.EndPoint;
			curve.ControlPoint = configuration.ControlPoint;
			// Only a non-null style replaces the curve's own stroke style.
			if (configuration.StrokeStyle != null) {
				curve.StrokeStyle = configuration.StrokeStyle;
			}
			curve.Color = configuration.Color;
			return curve;
		}
	}
}
