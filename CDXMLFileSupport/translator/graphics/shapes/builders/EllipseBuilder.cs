/*
 * Creates an Ellipse from an EllipseConfiguration, copying its centre, radii, fill, colour,
 * stroke, dash and rotation settings one to one.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	public class EllipseBuilder : ShapeBuilder {

		public EllipseBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			Ellipse ellipse = new();
			// Z-order is read through the base configuration type; both casts refer to the same
			// object.
			ellipse.ZOrder = ((BuilderConfiguration)Configuration).ZOrder;
			EllipseConfiguration configuration = (EllipseConfiguration)Configuration;
			ellipse.Center = configuration.Center;
			ellipse.RadiusX = configuration.RadiusX;
			ellipse.RadiusY = configuration.RadiusY;
			ellipse.IsFill = configuration.IsFill;
			ellipse.Color = configuration.Color;
			// Copied even when null, unlike the curve and segment builders.
			ellipse.StrokeStyle = configuration.StrokeStyle;
			ellipse.StrokeWidth = configuration.StrokeWidth;
			ellipse.IsDashed = configuration.IsDashed;
			ellipse.DashLength = configuration.DashLength;
			// Ellipse.GetBoundingBox rotates the outline by this value, in degrees.
			ellipse.RotationAngle = configuration.RotationAngle;
			return ellipse;
		}
	}
}
