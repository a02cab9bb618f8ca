/*
 * Creates a Segment from a SegmentConfiguration, copying end points, stroke width and style,
 * colour, dashing, line cap, the move-to flag and the rendering hint. SplineBuilder calls this
 * once per segment of a spline.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Segment.
	/// </summary>
	public class SegmentBuilder : ShapeBuilder {

		public SegmentBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			SegmentConfiguration configuration = (SegmentConfiguration)Configuration;
			Segment segment = new();
			segment.ZOrder = ((BuilderConfiguration)Configuration).ZOrder;
			segment.BeginPoint = configuration.BeginPoint;
			segment.EndPoint = configuration.EndPoint;
			segment.StrokeWidth = configuration.StrokeWidth;
			// A null style leaves the segment's own stroke style in place.
			if (configuration.StrokeStyle != null) {
				segment.StrokeStyle = configuration.StrokeStyle;
			}
			segment.Color = configuration.Color;
			segment.IsDashed = configuration.IsDashed;
			segment.DashLength = configuration.DashLength;
			segment.LineCap = configuration.LineCap;
			// The configuration's IsMoveTo becomes the segment's MoveTo.
			segment.MoveTo = configuration.IsMoveTo;
			segment.ShapeRendering = configuration.ShapeRendering;
			return segment;
		}
	}
}
