/*
 * Static factories that describe arrowhead outlines as lists of segment configurations, built from
 * an end point, a start point and a direction angle. Each corner comes from
 * GeometricOperations.Offset on endPoint with the angle plus or minus π/2 and cornerDistance. When
 * right and left are both false, the result is a full head. Otherwise one flag picks a half head:
 * right is checked first in GetArrowHeadShape and GetRectArrowheadShape, and left is checked first
 * in GetFullArrowHeadAngle.
 */
using System;
using System.Collections.Generic;
using translator.utils;

namespace translator.graphics.shapes.builders.configurations
{
    public class ArrowHeadConfiguration : SplineConfiguration
    {

        public ArrowHeadConfiguration(List<SegmentConfiguration> segments)
          : base(segments)
        {

        }

                /// <summary>
                /// The base points are offset from basePoint by factor times cornerDistance, then
                /// offset again along the angle by factor itself. For example, with cornerDistance
                /// 4 and factor 0.5, the corners use distance 4, the base points use 2 and then a
                /// further 0.5 along the angle.
                /// </summary>
                public static ArrowHeadConfiguration GetArrowHeadShape(Point basePoint, Point startPoint,
               Point endPoint, double cornerDistance, double angle, double factor, bool right, bool left)
        {
            Point leftCorner = GeometricOperations.Offset(endPoint, angle - Math.PI / 2, cornerDistance);
            Point rightCorner = GeometricOperations.Offset(endPoint, angle + Math.PI / 2, cornerDistance);

            Point leftBase = GeometricOperations.Offset(basePoint, angle - Math.PI / 2, factor * cornerDistance);
            Point rightBase = GeometricOperations.Offset(basePoint, angle + Math.PI / 2,
                    factor * cornerDistance);

            leftBase = GeometricOperations.Offset(leftBase, angle, factor); 
            rightBase = GeometricOperations.Offset(rightBase, angle, factor); 

            ArrowHeadConfiguration shape = null;

            // Full head: a straight line from startPoint to the left corner, then a cubic curve to
            // the right corner that uses the two base points as control points. The shape is
            // marked closed.
            if (!right && !left)
            {
                SegmentConfiguration st = new SegmentConfiguration(startPoint, leftCorner);
                SegmentConfiguration cu = new CubicCurveConfiguration(leftCorner, rightCorner, leftBase, rightBase);
                List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
                segments.Add( st);
                segments.Add(cu);
                shape = new ArrowHeadConfiguration(segments);
                shape.IsClosed = true;
            }
            else if (right)
            {
                // The right flag is tested before left, so if both are true the right half is
                // built.
                shape = GetLeftOrRightArrowHeadShape(basePoint, startPoint, factor, rightCorner, rightBase);
            }
            else if (left)
            {
                shape = GetLeftOrRightArrowHeadShape(basePoint, startPoint, factor, leftCorner, leftBase);

            }

            return shape;
        }

        /// <summary>
        /// Half head: a straight line from startPoint to the chosen corner, then a cubic curve from
        /// that corner to basePoint, with endBasePoint and basePoint as its control points. The
        /// shape is marked closed.
        /// </summary>
        private static ArrowHeadConfiguration GetLeftOrRightArrowHeadShape(Point basePoint, Point startPoint, double factor, Point cornerPoint, Point endBasePoint)
        {
            ArrowHeadConfiguration shape;
            SegmentConfiguration st = new SegmentConfiguration(startPoint,
                    cornerPoint);
            SegmentConfiguration cu = new CubicCurveConfiguration(cornerPoint, basePoint, endBasePoint, basePoint);
            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            segments.Add(st);
            segments.Add(cu);
            shape = new ArrowHeadConfiguration(segments);
            shape.IsClosed = true;
            return shape;
        }

        /// <summary>
        /// Builds an open angle of straight lines that meet at startPoint. Here leftCorner uses the
        /// angle plus π/2, the opposite sign from the other two factories, and the left flag
        /// selects rightCorner.
        /// </summary>
        public static ArrowHeadConfiguration GetFullArrowHeadAngle(Point startPoint,
              Point endPoint, double cornerDistance, double angle, bool right,
              bool left)
        {
            Point leftCorner = GeometricOperations.Offset(endPoint, angle + Math.PI / 2, cornerDistance);
            Point rightCorner = GeometricOperations.Offset(endPoint, angle - Math.PI / 2, cornerDistance);

            ArrowHeadConfiguration shape = null;

            // Full angle: rightCorner to startPoint, then startPoint to leftCorner. It is left
            // open, so only the two strokes are described.
            if (!right && !left)
            {
                SegmentConfiguration x1 = new SegmentConfiguration(rightCorner, startPoint);
                SegmentConfiguration x2 = new SegmentConfiguration(startPoint, leftCorner);
                List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
                segments.Add(x1);
                segments.Add(x2);
                shape = new ArrowHeadConfiguration(segments);
                shape.IsClosed = false;
            }
            else if (left)
            {
                shape = GetLeftOrRightFullHeadAngle(startPoint, rightCorner);
            }
            else if (right)
            {
                shape = GetLeftOrRightFullHeadAngle(startPoint, leftCorner);
            }
            return shape;
        }

        /// <summary>
        /// A single open line from the given corner to startPoint.
        /// </summary>
        private static ArrowHeadConfiguration GetLeftOrRightFullHeadAngle(Point startPoint, Point cornerPoint)
        {
            ArrowHeadConfiguration shape;
            SegmentConfiguration segment = new SegmentConfiguration(cornerPoint, startPoint);
            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            segments.Add(segment);
            shape = new ArrowHeadConfiguration(segments);
            shape.IsClosed = false;
            return shape;
        }

        /// <summary>
        /// Builds straight-edged heads from startPoint, the two corners and basePoint. All four
        /// edges are created, but the flags decide which edges are added, and every result is
        /// marked closed.
        /// </summary>
        public static ArrowHeadConfiguration GetRectArrowheadShape(Point basePoint, Point startPoint,
               Point endPoint, double cornerDistance, double angle, bool right, bool left)
        {
            ArrowHeadConfiguration shape;

            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            Point leftCorner = GeometricOperations.Offset(endPoint, angle - Math.PI / 2, cornerDistance);
            Point rightCorner = GeometricOperations.Offset(endPoint, angle + Math.PI / 2, cornerDistance);

            SegmentConfiguration s2 = new SegmentConfiguration(startPoint, leftCorner);
            SegmentConfiguration s3 = new SegmentConfiguration(leftCorner, basePoint);
            SegmentConfiguration s4 = new SegmentConfiguration(basePoint, rightCorner);
            SegmentConfiguration s5 = new SegmentConfiguration(rightCorner, startPoint);

            // Full head: start to left corner, left corner to base, base to right corner. The s5
            // edge back to start is left to the closed flag.
            if (!right && !left)
            {
                segments.Add(s2);
                segments.Add(s3);
                segments.Add(s4);
            }
            else if (right)
            {
                segments.Add(s4);
                segments.Add(s5); 
            }
            else if (left)
            {
                segments.Add(s2);
                segments.Add(s3);
            }

            shape = new ArrowHeadConfiguration(segments);
            shape.IsClosed = true;

            return shape;
        }
    }
}
