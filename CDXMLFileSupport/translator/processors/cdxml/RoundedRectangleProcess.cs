/*
 * Turns a rectangle element's four corners into a closed outline with rounded corners and wraps
 * it, plus optional shadow, faded and shaded layers, into one composite shape configuration.
 * Configure must set the corner radius before Process runs, because Process uses it to build the
 * outline. CalculateRoundedPoints produces a 16-point list: each corner gets two curve endpoints
 * and two Bézier control points. CalculateRoundedSplines joins that list into alternating straight
 * edges and corner curves. ConvertRoundedRectangleToRegion builds the same outline as a GDI+
 * region for the shadow. Cleanup resets the radius and drops the point list.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using translator.utils;
using translator.cdxml;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;

using Point = translator.utils.Point;

namespace translator.processors.cdxml
{
	public class RoundedRectangleProcess<E> : CommonRectangleProcessor<E>
		where E : translator.Environment
	{
		/// <summary>
		/// Radius in drawing units set by Configure; CalculateRoundedPoints may shrink it per edge
		/// for short sides.
		/// </summary>
		private double cornerRadius;
		/// <summary>
		/// The 16 outline points from the last Process call, laid out as the *_POINT_* index
		/// constants describe; null after Cleanup until Process reassigns it.
		/// </summary>
		private List<Point> roundedRectanglePoints = new List<Point>();

		/// <summary>
		/// Usual factor for approximating a quarter circle with a cubic Bézier: each control point
		/// sits this fraction of the radius away from its curve endpoint, toward the corner.
		/// </summary>
		private const double CONTROL_POINTS_SCALE = .55197;
		private const double DEFAULT_CORNER_RADIUS = 6;
		/// <summary>
		/// The CornerRadius attribute is read as hundredths of the line width, e.g. "300" with
		/// LineWidth 2 gives 300 / 100 * 2 = 6.
		/// </summary>
		private const double CORNER_RADIUS_SCALE_FACTOR = 100.0;
		
		/// <summary>
		/// Indices into the base rectangle's corner list, which must hold at least four points in
		/// this order.
		/// </summary>
		private const int TOP_LEFT = 0;
		private const int TOP_RIGHT = 1;
		private const int BOTTOM_RIGHT = 2;
		private const int BOTTOM_LEFT = 3;

		/// <summary>
		/// Layout of the 16 rounded points: per corner, first endpoint, its control point, the
		/// second control point, then second endpoint.
		/// </summary>
		private const int TOP_LEFT_POINT_1 = 0;
		private const int TOP_LEFT_CONTROL_POINT_1 = 1;
		private const int TOP_LEFT_CONTROL_POINT_2 = 2;
		private const int TOP_LEFT_POINT_2 = 3;
		
		private const int TOP_RIGHT_POINT_1 = 4;
		private const int TOP_RIGHT_CONTROL_POINT_1 = 5;
		private const int TOP_RIGHT_CONTROL_POINT_2 = 6;
		private const int TOP_RIGHT_POINT_2 = 7;

		private const int BOTTOM_RIGHT_POINT_1 = 8;
		private const int BOTTOM_RIGHT_CONTROL_POINT_1 = 9;
		private const int BOTTOM_RIGHT_CONTROL_POINT_2 = 10;
		private const int BOTTOM_RIGHT_POINT_2 = 11;

		private const int BOTTOM_LEFT_POINT_1 = 12;
		private const int BOTTOM_LEFT_CONTROL_POINT_1 = 13;
		private const int BOTTOM_LEFT_CONTROL_POINT_2 = 14;
		private const int BOTTOM_LEFT_POINT_2 = 15;

		public RoundedRectangleProcess() : base() { }
		
		protected override void Configure()
		{
			base.Configure();
			if (Element.HasAttribute("CornerRadius"))
			{
				// double.Parse throws on a value that is not a number; e.g. "300" with LineWidth
				// 1.5 gives 4.5.
				cornerRadius = double.Parse(Element.GetAttribute("CornerRadius")) / CORNER_RADIUS_SCALE_FACTOR * LineWidth;
			}
			else
			{
				// The default is used directly and is not scaled by LineWidth.
				cornerRadius = DEFAULT_CORNER_RADIUS;
			}
		}

		protected override void Cleanup()
		{
			cornerRadius = 0;
			roundedRectanglePoints = null;
			base.Cleanup();
		}

		protected override void Process()
		{
			IShapeBuilderConfiguration resultingPathConfiguration = null;
			SplineConfiguration mainConfiguration = null;
			List<IShapeBuilderConfiguration> configurations = new List<IShapeBuilderConfiguration>();
			List<SegmentConfiguration> roundedSplines;

			ParsedElement element = Element;
			// The cast goes through object because E is only known to be an Environment; a
			// non-CDXML environment throws InvalidCastException here.
			CDXMLEnvironment cdxmlEnvironment = (CDXMLEnvironment)(object)Environment;

			// Must run before the shadow step, which reads roundedRectanglePoints.
			roundedRectanglePoints = CalculateRoundedPoints(RectanglePoints);
			roundedSplines = CalculateRoundedSplines(roundedRectanglePoints);

			mainConfiguration = new SplineConfiguration(roundedSplines);

			// The shadow is the part of a second rounded outline from GetShadowRectangle that lies
			// outside the shape itself, filled with a faded colour.
			if(Shadowed)
			{
				List<Point> shadowRectangleRoundedPoints = GetShadowRectangle(roundedRectanglePoints, center, majorAxisEnd, minorAxisEnd);
				Region shadowRegion = ConvertRoundedRectangleToRegion(roundedRectanglePoints);
				Region shadowRectangleRegion = ConvertRoundedRectangleToRegion(shadowRectangleRoundedPoints);
				// Removing the shape's own area keeps the shadow fill from covering the rectangle.
				shadowRectangleRegion.Exclude(shadowRegion);
				SplineConfiguration shadowRectangleConfiguration = new SplineConfiguration(cdxmlEnvironment.CreateConfigurationFromRegion(shadowRectangleRegion));
				shadowRectangleConfiguration.Color = translator.graphics.Color.FadeRGB(Color, 25);
				shadowRectangleConfiguration.IsFill = true;
				configurations.Add(shadowRectangleConfiguration);
			}

			// Layers are added in the order shadow, faded, shaded, then the main outline last; the
			// extra layers reuse the same spline list as the main outline.
			if (Faded)
			{
				SplineConfiguration fadedConfiguration = new SplineConfiguration(roundedSplines);
				fadedConfiguration.Color = FadedColor;
				fadedConfiguration.IsFill = true;
				configurations.Add(fadedConfiguration);
			}

			if (Shaded)
			{
				SplineConfiguration shadedConfiguration = new SplineConfiguration(roundedSplines);
				shadedConfiguration.Color = Color;
				shadedConfiguration.IsShaded = true;
				shadedConfiguration.ConfigurationGradient = translator.graphics.gradients.RadialGradient.GetOvalGradient(element.Id, Color);
				shadedConfiguration.Id = "RoundedRectangle";
				configurations.Add(shadedConfiguration);
			}

			// The main outline always gets stroke, dash and fill settings, whatever optional
			// layers were added.
			mainConfiguration.StrokeWidth = Width;
			mainConfiguration.Color = Color;
			mainConfiguration.IsDashed = Dashed;
			mainConfiguration.DashLength = HashSpacing;
			mainConfiguration.IsFill = Filled;
			configurations.Add(mainConfiguration);

			resultingPathConfiguration = new CompositeShapeConfiguration("Rectangle", configurations);
			((CompositeShapeConfiguration)resultingPathConfiguration).ZOrder = ZOrder;

			ResultingConfiguration = resultingPathConfiguration;
		}

		private List<Point> CalculateRoundedPoints(List<Point> rectanglePoint)
		{
			List<Point> roundedPoints = new List<Point>();

			Point tempTopLeftPoint1,
				tempTopLeftControlPoint1,
				tempTopLeftControlPoint2,
				tempTopLeftPoint2,
				tempTopRightPoint1,
				tempTopRightControlPoint1,
				tempTopRightControlPoint2,
				tempTopRightPoint2,
				tempBottomRightPoint1,
				tempBottomRightControlPoint1,
				tempBottomRightControlPoint2,
				tempBottomRightPoint2,
				tempBottomLeftPoint1,
				tempBottomLeftControlPoint1,
				tempBottomLeftControlPoint2,
				tempBottomLeftPoint2;

			// Angles and lengths are taken along the top edge (major) and left edge (minor), so
			// offsets follow the rectangle's own edges and a rotated rectangle rounds correctly.
			double majorAngle = GeometricOperations.Angle(rectanglePoint[TOP_LEFT], rectanglePoint[TOP_RIGHT]);
			double minorAngle = GeometricOperations.Angle(rectanglePoint[TOP_LEFT], rectanglePoint[BOTTOM_LEFT]);
			double majorStep = cornerRadius;
			double minorStep = cornerRadius;
			double majorDistance = GeometricOperations.Distance(rectanglePoint[TOP_LEFT], rectanglePoint[TOP_RIGHT]);
			double minorDistance = GeometricOperations.Distance(rectanglePoint[TOP_LEFT], rectanglePoint[BOTTOM_LEFT]);
			double controlPointMinorOffset;
			double controlPointMajorOffset;

			// Each step is capped at half its edge so the two corners on one edge never overlap.
			// E.g. radius 6 on an 8-long top edge gives majorStep 4, and the top straight segment
			// shrinks to zero length. The caps are separate, so a short side yields elliptical
			// corners.
			if (majorDistance / 2 < cornerRadius)
			{
				majorStep = majorDistance / 2;
			}

			if (minorDistance / 2 < cornerRadius)
			{
				minorStep = minorDistance / 2;
			}

			// E.g. step 6 gives an offset of about 3.31.
			controlPointMajorOffset = CONTROL_POINTS_SCALE * majorStep;
			controlPointMinorOffset = CONTROL_POINTS_SCALE * minorStep;

			// With step 6, Point1 lies 6 down the left edge and its control point 2.69 down.
			// Control2 and Point2 lie 2.69 and 6 along the top edge.
			tempTopLeftPoint1 = GeometricOperations.Offset(rectanglePoint[TOP_LEFT], minorAngle, minorStep);
			tempTopLeftControlPoint1 = GeometricOperations.Offset(rectanglePoint[TOP_LEFT], minorAngle, minorStep - controlPointMinorOffset);
			tempTopLeftControlPoint2 = GeometricOperations.Offset(rectanglePoint[TOP_LEFT], majorAngle, majorStep - controlPointMajorOffset);
			tempTopLeftPoint2 = GeometricOperations.Offset(rectanglePoint[TOP_LEFT], majorAngle, majorStep);

			// Negative distances walk backwards along an edge direction, here from the top-right
			// corner back toward the top-left.
			tempTopRightPoint1 = GeometricOperations.Offset(rectanglePoint[TOP_RIGHT], majorAngle, -majorStep);
			tempTopRightControlPoint1 = GeometricOperations.Offset(rectanglePoint[TOP_RIGHT], majorAngle, -majorStep + controlPointMajorOffset);
			tempTopRightControlPoint2 = GeometricOperations.Offset(rectanglePoint[TOP_RIGHT], minorAngle, minorStep - controlPointMinorOffset);
			tempTopRightPoint2 = GeometricOperations.Offset(rectanglePoint[TOP_RIGHT], minorAngle, minorStep);

			// Bottom-right steps back up the right edge, then back along the bottom edge toward
			// bottom-left.
			tempBottomRightPoint1 = GeometricOperations.Offset(rectanglePoint[BOTTOM_RIGHT], minorAngle, -minorStep);
			tempBottomRightControlPoint1 = GeometricOperations.Offset(rectanglePoint[BOTTOM_RIGHT], minorAngle, -minorStep + controlPointMinorOffset);
			tempBottomRightControlPoint2 = GeometricOperations.Offset(rectanglePoint[BOTTOM_RIGHT], majorAngle, -majorStep + controlPointMajorOffset);
			tempBottomRightPoint2 = GeometricOperations.Offset(rectanglePoint[BOTTOM_RIGHT], majorAngle, -majorStep);

			// Bottom-left steps forward along the bottom edge, then back up the left edge.
			tempBottomLeftPoint1 = GeometricOperations.Offset(rectanglePoint[BOTTOM_LEFT], majorAngle, majorStep);
			tempBottomLeftControlPoint1 = GeometricOperations.Offset(rectanglePoint[BOTTOM_LEFT], majorAngle, majorStep - controlPointMajorOffset);
			tempBottomLeftControlPoint2 = GeometricOperations.Offset(rectanglePoint[BOTTOM_LEFT], minorAngle, -minorStep + controlPointMinorOffset);
			tempBottomLeftPoint2 = GeometricOperations.Offset(rectanglePoint[BOTTOM_LEFT], minorAngle, -minorStep);

			// Insertion order must match the *_POINT_* constants, since both
			// CalculateRoundedSplines and ConvertRoundedRectangleToRegion look points up by those
			// indices.
			roundedPoints.Add(tempTopLeftPoint1);
			roundedPoints.Add(tempTopLeftControlPoint1);			
			roundedPoints.Add(tempTopLeftControlPoint2);
			roundedPoints.Add(tempTopLeftPoint2);
			roundedPoints.Add(tempTopRightPoint1);
			roundedPoints.Add(tempTopRightControlPoint1);
			roundedPoints.Add(tempTopRightControlPoint2);
			roundedPoints.Add(tempTopRightPoint2);
			roundedPoints.Add(tempBottomRightPoint1);
			roundedPoints.Add(tempBottomRightControlPoint1);
			roundedPoints.Add(tempBottomRightControlPoint2);
			roundedPoints.Add(tempBottomRightPoint2);
			roundedPoints.Add(tempBottomLeftPoint1);
			roundedPoints.Add(tempBottomLeftControlPoint1);
			roundedPoints.Add(tempBottomLeftControlPoint2);
			roundedPoints.Add(tempBottomLeftPoint2);

			return roundedPoints;
		}

		private List<SegmentConfiguration> CalculateRoundedSplines(List<Point> roundedPoints)
		{
			List<SegmentConfiguration> roundedSplines = new List<SegmentConfiguration>();

			// The outline runs top-left, top-right, bottom-right, bottom-left, each straight edge
			// ending where the next corner curve starts. CubicCurveConfiguration takes start, end,
			// then the two control points.
			roundedSplines.Add(new SegmentConfiguration(roundedPoints[TOP_LEFT_POINT_2],  roundedPoints[TOP_RIGHT_POINT_1]));
			roundedSplines.Add(new CubicCurveConfiguration(roundedPoints[TOP_RIGHT_POINT_1], roundedPoints[TOP_RIGHT_POINT_2], roundedPoints[TOP_RIGHT_CONTROL_POINT_1], roundedPoints[TOP_RIGHT_CONTROL_POINT_2]));
			
			roundedSplines.Add(new SegmentConfiguration(roundedPoints[TOP_RIGHT_POINT_2], roundedPoints[BOTTOM_RIGHT_POINT_1]));
			roundedSplines.Add(new CubicCurveConfiguration(roundedPoints[BOTTOM_RIGHT_POINT_1], roundedPoints[BOTTOM_RIGHT_POINT_2], roundedPoints[BOTTOM_RIGHT_CONTROL_POINT_1], roundedPoints[BOTTOM_RIGHT_CONTROL_POINT_2]));

			roundedSplines.Add(new SegmentConfiguration(roundedPoints[BOTTOM_RIGHT_POINT_2], roundedPoints[BOTTOM_LEFT_POINT_1]));
			roundedSplines.Add(new CubicCurveConfiguration(roundedPoints[BOTTOM_LEFT_POINT_1], roundedPoints[BOTTOM_LEFT_POINT_2], roundedPoints[BOTTOM_LEFT_CONTROL_POINT_1], roundedPoints[BOTTOM_LEFT_CONTROL_POINT_2]));

			// The final curve ends at TOP_LEFT_POINT_2, the start of the first segment, so the
			// outline closes.
			roundedSplines.Add(new SegmentConfiguration(roundedPoints[BOTTOM_LEFT_POINT_2], roundedPoints[TOP_LEFT_POINT_1]));
			roundedSplines.Add(new CubicCurveConfiguration(roundedPoints[TOP_LEFT_POINT_1], roundedPoints[TOP_LEFT_POINT_2], roundedPoints[TOP_LEFT_CONTROL_POINT_1], roundedPoints[TOP_LEFT_CONTROL_POINT_2]));

			return roundedSplines;
		}

		/// <summary>
		/// Rebuilds the outline of CalculateRoundedSplines as a GDI+ path in float precision so
		/// regions can be combined for the shadow.
		/// </summary>
		private Region ConvertRoundedRectangleToRegion(List<Point> roundedPoints)
		{
			Region resultingRegion = null;
			GraphicsPath roundedRectanglePath = new GraphicsPath();

			roundedRectanglePath.AddLine(new PointF((float)roundedPoints[TOP_LEFT_POINT_2].X,
													(float)roundedPoints[TOP_LEFT_POINT_2].Y),
										 new PointF((float)roundedPoints[TOP_RIGHT_POINT_1].X,
													(float)roundedPoints[TOP_RIGHT_POINT_1].Y));

			// GetLastPoint continues from where the previous piece ended so the path stays one
			// connected figure. AddBezier takes start, both control points, then end.
			roundedRectanglePath.AddBezier(roundedRectanglePath.GetLastPoint(),
										   new PointF((float)roundedPoints[TOP_RIGHT_CONTROL_POINT_1].X,
													  (float)roundedPoints[TOP_RIGHT_CONTROL_POINT_1].Y),
										   new PointF((float)roundedPoints[TOP_RIGHT_CONTROL_POINT_2].X,
													  (float)roundedPoints[TOP_RIGHT_CONTROL_POINT_2].Y),
										   new PointF((float)roundedPoints[TOP_RIGHT_POINT_2].X,
													  (float)roundedPoints[TOP_RIGHT_POINT_2].Y));

			roundedRectanglePath.AddLine(roundedRectanglePath.GetLastPoint(),
										 new PointF((float)roundedPoints[BOTTOM_RIGHT_POINT_1].X,
													(float)roundedPoints[BOTTOM_RIGHT_POINT_1].Y));

			roundedRectanglePath.AddBezier(roundedRectanglePath.GetLastPoint(),
										   new PointF((float)roundedPoints[BOTTOM_RIGHT_CONTROL_POINT_1].X,
													  (float)roundedPoints[BOTTOM_RIGHT_CONTROL_POINT_1].Y),
										   new PointF((float)roundedPoints[BOTTOM_RIGHT_CONTROL_POINT_2].X,
													  (float)roundedPoints[BOTTOM_RIGHT_CONTROL_POINT_2].Y),
										   new PointF((float)roundedPoints[BOTTOM_RIGHT_POINT_2].X,
													  (float)roundedPoints[BOTTOM_RIGHT_POINT_2].Y));

			roundedRectanglePath.AddLine(roundedRectanglePath.GetLastPoint(),
										 new PointF((float)roundedPoints[BOTTOM_LEFT_POINT_1].X,
													(float)roundedPoints[BOTTOM_LEFT_POINT_1].Y));

			roundedRectanglePath.AddBezier(roundedRectanglePath.GetLastPoint(),
										   new PointF((float)roundedPoints[BOTTOM_LEFT_CONTROL_POINT_1].X,
													  (float)roundedPoints[BOTTOM_LEFT_CONTROL_POINT_1].Y),
										   new PointF((float)roundedPoints[BOTTOM_LEFT_CONTROL_POINT_2].X,
													  (float)roundedPoints[BOTTOM_LEFT_CONTROL_POINT_2].Y),
										   new PointF((float)roundedPoints[BOTTOM_LEFT_POINT_2].X,
													  (float)roundedPoints[BOTTOM_LEFT_POINT_2].Y));

			roundedRectanglePath.AddLine(roundedRectanglePath.GetLastPoint(),
										 new PointF((float)roundedPoints[TOP_LEFT_POINT_1].X,
													(float)roundedPoints[TOP_LEFT_POINT_1].Y));

			roundedRectanglePath.AddBezier(roundedRectanglePath.GetLastPoint(),
										   new PointF((float)roundedPoints[TOP_LEFT_CONTROL_POINT_1].X,
													  (float)roundedPoints[TOP_LEFT_CONTROL_POINT_1].Y),
										   new PointF((float)roundedPoints[TOP_LEFT_CONTROL_POINT_2].X,
													  (float)roundedPoints[TOP_LEFT_CONTROL_POINT_2].Y),
										   new PointF((float)roundedPoints[TOP_LEFT_POINT_2].X,
													  (float)roundedPoints[TOP_LEFT_POINT_2].Y));

			// The path already ends at its start point, so closing adds no visible segment; the
			// region covers the area inside the closed figure.
			roundedRectanglePath.CloseFigure();
			resultingRegion = new Region(roundedRectanglePath);

			return resultingRegion;
		}
	}
}
