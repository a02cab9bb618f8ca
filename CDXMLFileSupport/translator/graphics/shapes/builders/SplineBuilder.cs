/*
 * Creates a Spline by building each segment configuration through ShapeBuilderFactory and adding
 * the results in order, then copying the spline-wide fill, stroke, gradient, translation, scale
 * and join settings.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Builds Spline.
	/// </summary>
	public class SplineBuilder : ShapeBuilder {

		public SplineBuilder(IShapeBuilderConfiguration configuration)
			: base(configuration) {
		}

		public override Shape Build() {
			SplineConfiguration configuration = (SplineConfiguration)Configuration;
			Spline spline = new();
			spline.ZOrder = ((BuilderConfiguration)Configuration).ZOrder;
			foreach (SegmentConfiguration segmentConfiguration in configuration.Segments) {
				// The builder class comes from each entry's BuilderId; if creation fails
				// GetBuilder returns null and the Build call below throws NullReferenceException.
				ShapeBuilder segmentBuilder = ShapeBuilderFactory.Instance.GetBuilder(segmentConfiguration);
				// Overwrites the segment configuration's width before Build, which copies it onto
				// the segment, so every segment takes the spline's stroke width.
				segmentConfiguration.StrokeWidth = configuration.StrokeWidth;
				spline.AddShape(segmentBuilder.Build());
			}

			spline.Id = configuration.Id;
			spline.IsFill = configuration.IsFill;
			spline.IsClosed = configuration.IsClosed;
			spline.Color = configuration.Color;
			spline.FillColor = configuration.FillColor;
			spline.StrokeStyle = configuration.StrokeStyle;
			// Set on the spline as well as on each segment above.
			spline.StrokeWidth = configuration.StrokeWidth;
			spline.FillRule = configuration.FillRule;
			spline.LineCap = configuration.LineCap;
			spline.IsDashed = configuration.IsDashed;
			spline.DashLength = configuration.DashLength;
			spline.IsShaded = configuration.IsShaded;
			spline.ShapeGradient = configuration.ConfigurationGradient;
			spline.MoveX = configuration.MoveX;
			spline.MoveY = configuration.MoveY;
			spline.LineJoin = configuration.LineJoin;
			spline.Scale = configuration.Scale;
			spline.IsTranslate = configuration.IsTranslate;
			spline.MiterLimit = configuration.MiterLimit;
			return spline;
		}
	}
}
