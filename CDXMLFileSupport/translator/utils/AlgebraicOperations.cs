/*
 * Curve maths for Bezier paths. BezierFunction samples a Bezier curve of any degree from its
 * control points, using Bernstein weights built with Factorial. BezierApproximation fits a chain
 * of cubic segments to a point list. CreateBezierSegment places each segment's control points
 * along tangents from CalculateSlopeAtPoint, and BezierSegmentError measures, through
 * IntersectBezierAndLine, how far the interior points lie from the segment. A segment keeps
 * growing until that error reaches the requested precision. PointAtIndex reflects points past
 * either end of the list, so tangents and errors can also be taken at the ends.
 */
using System;
using System.Collections.Generic;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.utils
{
    public class AlgebraicOperations
    {
        public AlgebraicOperations()
        {
        }

        /// <summary>
        /// Samples the curve at b = 0, precision, 2·precision and so on while b stays at most 1.
        /// With precision 0.25 that gives five points, at b = 0, 0.25, 0.5, 0.75 and 1, and the
        /// first and last equal the first and last control points.
        /// </summary>
        public static List<Point> BezierFunction(double precision, List<Point> controlPoints)
        {
            List<Point> tabulatedPoints = new List<Point>();
            // The degree is one less than the number of control points. An empty list gives n =
            // -1, so the inner loop never runs and every sample is (0,0).
            int n = controlPoints.Count - 1;
            // Tabulates points for each b (between 0 and 1) which represent the percentage
            // "progress" through the Bezier Curve
            for (double b = 0; b <= 1; b += precision)
            {
                double newX = 0;
                double newY = 0;
                // Compute the summations for the two functions (in the X and Y directions)
                for (int i = 0; i <= n; i++)
                {
                    Point controlPoint = controlPoints[i];
                    double x = controlPoint.X;
                    double y = controlPoint.Y;
                    // Each control point is weighted by the Bernstein term C(n,i)·b^i·(1-b)^(n-i).
                    // The binomial uses integer division, which is exact because n! is divisible
                    // by i!(n-i)!. For a cubic at b = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
                    newX += x * (Factorial(n) / (Factorial(i) * Factorial(n - i))) * Math.Pow(b, i) * Math.Pow((1 - b), (n - i));
                    newY += y * (Factorial(n) / (Factorial(i) * Factorial(n - i))) * Math.Pow(b, i) * Math.Pow((1 - b), (n - i));
                }
                tabulatedPoints.Add(new Point(newX, newY));
            }
            return tabulatedPoints;
        }

        /// <summary>
        /// Feeds the four points in curve order (start, first control, second control, end), so the
        /// general form above evaluates a cubic.
        /// </summary>
        public static List<Point> BezierFunction(double precision, CubicCurveConfiguration curve)
        {
            List<Point> controlPoints = new List<Point>();
            controlPoints.Add(curve.BeginPoint);
            controlPoints.Add(curve.ControlPoint);
            controlPoints.Add(curve.ControlPoint2);
            controlPoints.Add(curve.EndPoint);

            return BezierFunction(precision, controlPoints);
        }

        /// <summary>
        /// Calculates the factorial of an integer.
        /// Note: This function assumes "number" is a nonnegative integer.
        /// If (number = 0) then we return 1 since 0! = 1.
        /// If (number = 1) then we return 1 since 1! = 1
        /// If (number > 1) then we return number times the factorial of (number - 1).
        /// </summary>
        /// <param name="number">The integer value to factorize.</param>
        /// <returns>An integer representing the factorial of the inout value.</returns>
        public static int Factorial(int number)
        {
            // Results fit in int only up to 12! = 479001600; from 13! on, the product no longer
            // fits. Negative input also yields 1 through the <= 1 test.
            int fact;
            if (number <= 1)
            {
                fact = 1;
            }
            else
            {
                fact = number * Factorial(number - 1);
            }

            return fact;
        }

        /// <summary>
        /// Attempts to construct a continuous bezier curve that approximates the
        /// given point list.
        /// </summary>
        public static List<BezierSegment> BezierApproximation(List<Point> points, int smoothness, double precision)
        {
            // Greedy fitting. Each segment starts where the previous one ended, so consecutive
            // segments share an endpoint and the chain stays continuous. The outer loop stops once
            // a segment ends on the last point.
            List<BezierSegment> curves = new List<BezierSegment>();
            int pointCount = points.Count;
            int lastPointIndex = pointCount - 1;
            int segmentStartIndex = 0;
            int segmentEndIndex;

            do
            {
                // A new segment first spans just one gap. That end is clamped to the last index,
                // so a single-point list still produces one degenerate segment.
                segmentEndIndex = segmentStartIndex + 1;
                if (segmentEndIndex > lastPointIndex)
                {
                    segmentEndIndex = lastPointIndex;
                }
                double currError = 0.0;
                CubicBezierSegment segment = new CubicBezierSegment();
                // The end is pushed one point further while the fit stays under precision, so
                // precision has to be positive for this loop to run at all. Trace: if the fits
                // ending at indices 1, 2 and 3 stay below precision and the one ending at 4 does
                // not, segmentEndIndex leaves the loop as 5 and is stepped back to 4.
                while (segmentEndIndex <= lastPointIndex && currError < precision)
                {
                    // smoothness is an int divided by a double, so the result is fractional.
                    // Smoothness 50 gives about 0.4995, the factor that scales how far control
                    // points sit from the endpoints.
                    segment = CreateBezierSegment(points, segmentStartIndex, segmentEndIndex, segment, smoothness/100.1);
                    currError = BezierSegmentError(points, segmentStartIndex, segmentEndIndex, segment);
                    segmentEndIndex++;
                }
                segmentEndIndex--;

                CreateBezierSegment(points, segmentStartIndex, segmentEndIndex, segment, smoothness/100.1);

                // The segment kept is the last one fitted inside the loop. It is either the first
                // span whose error reached precision or the span that ends on the last point.
                curves.Add(segment);
                segmentStartIndex = segmentEndIndex;
            } while (segmentEndIndex != lastPointIndex);

            return curves;
        }

        private static CubicBezierSegment CreateBezierSegment(List<Point> points,
            int startIndex, int endIndex, CubicBezierSegment segment, double smooth)
        {
            // Works on a copy of the incoming segment, so the caller's segment is left unchanged.
            // An endpoint whose index falls outside the list keeps the copied value.
            int pointCount = points.Count;
            double distSegs;

            Point slopeBeginPoint = CalculateSlopeAtPoint(points, startIndex);
            Point slopeEndPoint = CalculateSlopeAtPoint(points, endIndex);

            CubicBezierSegment newSegment = new CubicBezierSegment(segment);

            
            if (startIndex >= 0 && startIndex < pointCount)
            {
                newSegment.BeginPoint = points[startIndex];
            }
            if (endIndex >= 0 && endIndex < pointCount)
            {
                newSegment.EndPoint = points[endIndex];
            }
            distSegs = GeometricOperations.Distance(newSegment.BeginPoint, newSegment.EndPoint);
            // Control points sit on the tangents, each at half the chord length times smooth. For
            // begin (0,0), end (4,0), tangents (1,0) and smooth 0.5, they land at (1,0) and (3,0).
            Point newControlPoint1 = new Point(
                newSegment.BeginPoint.X + .5 * distSegs * smooth * slopeBeginPoint.X,
                newSegment.BeginPoint.Y + .5 * distSegs * smooth * slopeBeginPoint.Y);
            Point newControlPoint2 = new Point(
                newSegment.EndPoint.X - .5 * distSegs * smooth * slopeEndPoint.X,
                newSegment.EndPoint.Y - .5 * distSegs * smooth * slopeEndPoint.Y);
            newSegment.ControlPoint1 = newControlPoint1;
            newSegment.ControlPoint2 = newControlPoint2;

            return newSegment;
        }

        private static Point CalculateSlopeAtPoint(List<Point> points, int index)
        {
            // Estimates the direction of the point list at index as a blend of two central
            // differences, each scaled to unit length. A zero difference is left as (0,0), which
            // avoids dividing by zero. The blend is not always of unit length: evenly spaced
            // points on the x axis give (1,0), but a bend gives a shorter vector.
            Point pt = new Point();
            double mag;

            // Calculate the slope of the line (1:1) method
            Point before = new Point(PointAtIndex(points, index - 1, true));
            Point after = new Point(PointAtIndex(points, index + 1, true));
            Point slope1_1 = after.Subtract(before);
            mag = GeometricOperations.Distance(slope1_1);
            if (mag > 0)
            {
                slope1_1.X = slope1_1.X / mag;
                slope1_1.Y = slope1_1.Y / mag;
            }

            // Calulate the slope of the line (2:2) method
            before = new Point(PointAtIndex(points, index - 2, true));
            after = new Point(PointAtIndex(points, index + 2, true));
            Point slope2_2 = after.Subtract(before);
            mag = GeometricOperations.Distance(slope2_2);
            if (mag > 0)
            {
                slope2_2.X = slope2_2.X / mag;
                slope2_2.Y = slope2_2.Y / mag;
            }
            // Combine the slopes, favoring the (1:1) method
            pt.X = slope1_1.X * 0.7 + slope2_2.X * 0.3;
            pt.Y = slope1_1.Y * 0.7 + slope2_2.Y * 0.3;
            return pt;
        }

        private static Point PointAtIndex(List<Point> points, int index, bool mirror)
        {
            // In range, returns a copy of the point. Out of range with mirror set, the point is
            // reflected through the nearest end of the list: for points (0,0), (1,1), (2,1), index
            // -1 gives 2·(0,0) - (1,1) = (-1,-1). If mirror is false, or the reflected index is
            // still outside the list, (0,0) is returned.
            int count = points.Count;
            Point pt = new Point(0, 0);

            if ((index >= 0) && (index < count))
            {
                pt = new Point(points[index]);
            }
            else if (mirror)
            {
                if (index < 0)
                {
                    index = -index;
                    if ((index >= 0) && (index < count))
                    {
                        pt.X = 2 * points[0].X - points[index].X;
                        pt.Y = 2 * points[0].Y - points[index].Y;
                    }
                }
                else
                {
                    // Index count - 1 + k maps to count - 1 - k, the point k steps before the
                    // last. With three points, index 3 maps to 1, giving 2·(2,1) - (1,1) = (3,1).
                    index = 2 * count - index - 2;
                    if ((index >= 0) && (index < count))
                    {
                        pt.X = 2 * points[count - 1].X - points[index].X;
                        pt.Y = 2 * points[count - 1].Y - points[index].Y;
                    }
                }
            }
            return pt;
        }


        private static double BezierSegmentError(List<Point> points, int startIndex, int endIndex, CubicBezierSegment segment)
        {
            // Returns the largest distance between an interior point of the span and the segment.
            // Each distance is found along the line through that point perpendicular to the local
            // direction of the list.
            double maxError = 0.0;
            double error;
            int pointCount = points.Count;

            // Spans with no interior point, such as a single gap, count as error 0. So the first
            // trial of each segment in BezierApproximation always stays below a positive
            // precision.
            if ((endIndex - startIndex) < 2)
                return maxError;

            for (int pointIdx = (startIndex + 1); pointIdx < endIndex; ++pointIdx)
            {
                if ((pointIdx < 0) || (pointIdx >= pointCount))
                    return maxError;

                Point previousPoint = new Point(PointAtIndex(points, pointIdx - 1, true));
                Point nextPoint = new Point(PointAtIndex(points, pointIdx + 1, true));
                
                Point currentPoint = new Point(PointAtIndex(points, pointIdx, false));

                double slideX = nextPoint.X - previousPoint.X;
                double slideY = nextPoint.Y - previousPoint.Y;
                double mag = GeometricOperations.Distance(slideX, slideY);

                // The point's share of the index span is the first guess for its curve parameter:
                // with start 0 and end 4, index 1 starts at 0.25.
                double tRatio = ((double)(pointIdx - startIndex) / (double)(endIndex - startIndex));
                // Coincident neighbours give a zero direction, which is passed on unscaled rather
                // than divided by zero.
                if (mag == 0)
                {
                    error = IntersectBezierAndLine(segment, slideX, slideY, currentPoint, tRatio);
                }
                else
                {
                    error = IntersectBezierAndLine(segment, slideX / mag, slideY / mag, currentPoint, tRatio);
                }

                if (error > maxError)
                {
                    maxError = error;
                }
            }

            return maxError;
        }

        private static double IntersectBezierAndLine(CubicBezierSegment segment, double aComponent, double bComponent, Point point, double u)
        {
            // Finds where the cubic crosses the line a·x + b·y + c = 0 by Newton's method,
            // starting from parameter u. That line passes through point with normal (a,b). Then
            // returns the distance from point to the curve at the parameter found.
            double minDistanceThreshold = 0.0001;
            double maxIterations = 5.0;
            double until = u;
            int iterations = 0;

            CubicBezierSegment fitSegment = new CubicBezierSegment(segment);

            // c is chosen so the line passes through point.
            double cByB = -(aComponent * point.X + bComponent * point.Y);
            
            // Power-basis coefficients of the cubic in x, with B(u) = A·u^3 + B·u^2 + C·u + D,
            // expanded from the begin, control and end points; the y set below is built the same
            // way.
            double cubicAX = (-1.0) * fitSegment.BeginPoint.X + (3.0) * fitSegment.ControlPoint1.X + (-3.0) * fitSegment.ControlPoint2.X + (1.0) * fitSegment.EndPoint.X;
            double cubicBX = (3.0) * fitSegment.BeginPoint.X + (-6.0) * fitSegment.ControlPoint1.X + (3.0) * fitSegment.ControlPoint2.X;
            double cubicCX = (-3.0) * fitSegment.BeginPoint.X + (3.0) * fitSegment.ControlPoint1.X;
            double cubicDX = (1.0) * fitSegment.BeginPoint.X;

            double cubicAY = (-1.0) * fitSegment.BeginPoint.Y + (3.0) * fitSegment.ControlPoint1.Y + (-3.0) * fitSegment.ControlPoint2.Y + (1.0) * fitSegment.EndPoint.Y;
            double cubicBY = (3.0) * fitSegment.BeginPoint.Y + (-6.0) * fitSegment.ControlPoint1.Y + (3.0) * fitSegment.ControlPoint2.Y;
            double cubicCY = (-3.0) * fitSegment.BeginPoint.Y + (3.0) * fitSegment.ControlPoint1.Y;
            double cubicDY = (1.0) * fitSegment.BeginPoint.Y;

            // Set up the quintic coefficients

            double cubicABx = aComponent * cubicDX + bComponent * cubicDY + cByB;
            double cubicBBx = aComponent * cubicCX + bComponent * cubicCY;
            double cubicCBx = aComponent * cubicBX + bComponent * cubicBY;
            double cubicDBx = aComponent * cubicAX + bComponent * cubicAY;

            // cubicABx to cubicDBx are the coefficients, constant term first, of the cubic in u
            // that results from substituting the curve into the line equation. These three are the
            // coefficients of its derivative, used for the Newton step.
            double dByC = cubicBBx;
            double dByD = 2.0 * cubicCBx;
            double dByE = 3.0 * cubicDBx;

            double u3 = 0, u2 = 0;

            iterations = 0;
            until = u;
            double bezierFrom3rdOrder = cubicDBx * Math.Pow(u, 3) + cubicCBx * Math.Pow(u, 2) + cubicBBx * u + cubicABx;
            double diffBezierFrom3rdOrder = dByE * Math.Pow(u, 2) + dByD * u + dByC;

            while (true)
            {
                ++iterations;
          
                if (diffBezierFrom3rdOrder != 0)
                {
                    u -= (bezierFrom3rdOrder) / (diffBezierFrom3rdOrder);
                    u3 = Math.Pow(u, 3);
                    u2 = Math.Pow(u, 2);
                    bezierFrom3rdOrder = cubicDBx * u3 + cubicCBx * u2 + cubicBBx * u + cubicABx;
                    diffBezierFrom3rdOrder = dByE * u2 + dByD * u + dByC;
                }

                // Stops once the residual is within 0.0001, or after the sixth step because
                // iterations is incremented before the check against 5. A zero derivative skips
                // the update but still counts as a step.
                if (!(Math.Abs(bezierFrom3rdOrder) > minDistanceThreshold && iterations <= maxIterations))
                    break;
            }

            // If Newton did not converge, the curve is measured at the starting guess instead.
            if (Math.Abs(bezierFrom3rdOrder) > minDistanceThreshold)
            {
                u3 = Math.Pow(until, 3);
                u2 = Math.Pow(until, 2);
                u = until;
            } 
            return GeometricOperations.Distance(cubicAX * u3 + cubicBX * u2 + cubicCX * u + cubicDX, point.X, 
                cubicAY * u3 + cubicBY * u2 + cubicCY * u + cubicDY, point.Y);
        }

        public static bool IsOdd(int number)
        {
            // The C# remainder keeps the sign of the dividend, so -3 % 2 is -1. Testing against 0
            // rather than 1 therefore treats negative odd numbers as odd.
            bool isOdd = false;
            if (number % 2 != 0)
                isOdd = true;
            return isOdd;
        }
    }
}
