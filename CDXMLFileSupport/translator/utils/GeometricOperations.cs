# pragma warning disable 1591

namespace translator.utils
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Plane geometry of the drawing. Angles are in radians, measured from the X axis towards the Y axis
	/// of the drawing's own coordinates, so that Offset(p, Angle(p, q), Distance(p, q)) is q.
	/// </summary>
	public static class GeometricOperations
	{
		public static Point Offset(Point point, double angle, double distance)
		{
				return Offset(point.X, point.Y, angle, distance);
		}

		public static Point Offset(double x, double y, double angle, double distance)
		{
				return new Point(x + (distance * Math.Cos(angle)), y + (distance * Math.Sin(angle)));
		}

		public static double Distance(Point point1, Point point2)
		{
				return Distance(point1.X, point1.Y, point2.X, point2.Y);
		}

		/// <summary>Distance from the origin (the length of a vector).</summary>
		public static double Distance(Point point)
		{
				// Includes Z, so this is the length of a 3D vector.
				return Distance(point.X, point.Y, point.Z);
		}

		public static double Distance(double dx, double dy)
		{
				return Math.Sqrt((dx * dx) + (dy * dy));
		}

		public static double Distance(double dx, double dy, double dz)
		{
				return Math.Sqrt((dx * dx) + (dy * dy) + (dz * dz));
		}

		public static double Distance(double x1, double y1, double x2, double y2)
		{
				return Distance(x2 - x1, y2 - y1);
		}

		/// <summary>Direction from point1 to point2.</summary>
		public static double Angle(Point point1, Point point2)
		{
				return Angle(point1.X, point1.Y, point2.X, point2.Y);
		}

		public static double Angle(double x1, double y1, double x2, double y2)
		{
				return Math.Atan2(y2 - y1, x2 - x1);
		}

		public static double Angle(Line line)
		{
				return Angle(line.Begin, line.End);
		}

		public static double AddAngle(double angle, double addend)
		{
				double sum = (angle + addend) % (2 * Math.PI);
				// C# % keeps the sign of the dividend, so negative sums are shifted up.
				// AddAngle(-π/2, 0) gives 3π/2.
				return sum < 0 ? sum + (2 * Math.PI) : sum;
		}

		public static double DegreesToRadians(double degrees)
		{
				return degrees * Math.PI / 180;
		}

		public static double RadiansToDegrees(double radians)
		{
				return radians * 180 / Math.PI;
		}

		/// <summary>
		/// Where the line through point1 and point2 crosses the line through point3 and point4.
		/// Parallel lines give point1.
		/// </summary>
		public static Point Intersection(Point point1, Point point2, Point point3, Point point4)
		{
				return Intersection(point1.X, point1.Y, point2.X, point2.Y, point3.X, point3.Y, point4.X, point4.Y);
		}

		public static Point Intersection(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
				// Treats both inputs as infinite lines, so the result may lie outside either pair
				// of points. A zero-length first line also hits the parallel case.
				double denominator = ((x2 - x1) * (y4 - y3)) - ((y2 - y1) * (x4 - x3));
				if (denominator == 0)
				{
						return new Point(x1, y1);
				}

				double t = (((x3 - x1) * (y4 - y3)) - ((y3 - y1) * (x4 - x3))) / denominator;
				return new Point(x1 + (t * (x2 - x1)), y1 + (t * (y2 - y1)));
		}

		/// <summary>
		/// Where the segment point1-point2 crosses the segment point3-point4, or null when they do not cross.
		/// </summary>
		public static Point RealIntersection(Point point1, Point point2, Point point3, Point point4)
		{
				double dx1 = point2.X - point1.X;
				double dy1 = point2.Y - point1.Y;
				double dx2 = point4.X - point3.X;
				double dy2 = point4.Y - point3.Y;
				double denominator = (dx1 * dy2) - (dy1 * dx2);
				if (denominator == 0)
				{
						return null;
				}

				double t = (((point3.X - point1.X) * dy2) - ((point3.Y - point1.Y) * dx2)) / denominator;
				double u = (((point3.X - point1.X) * dy1) - ((point3.Y - point1.Y) * dx1)) / denominator;
				// Bounds are inclusive, so segments that only touch at an end still count.
				// Collinear overlapping segments return null.
				if (t < 0 || t > 1 || u < 0 || u > 1)
				{
						return null;
				}

				return new Point(point1.X + (t * dx1), point1.Y + (t * dy1));
		}

		/// <summary>Whether a segment of the first list crosses a segment of the second.</summary>
		public static bool RealIntersection(List<Line> lines1, List<Line> lines2)
		{
				// Returns on the first crossing found. Either list being empty gives false.
				foreach (Line line1 in lines1)
				{
						foreach (Line line2 in lines2)
						{
								if (RealIntersection(line1.Begin, line1.End, line2.Begin, line2.End) != null)
								{
										return true;
								}
						}
				}
				return false;
		}

		/// <summary>Cosine of the angle at vertex between point1 and point2.</summary>
		public static double Cosine(Point point1, Point vertex, Point point2)
		{
				return Cosine(point1.X, point1.Y, vertex.X, vertex.Y, point2.X, point2.Y);
		}

		public static double Cosine(double x1, double y1, double vertexX, double vertexY, double x2, double y2)
		{
				double ax = x1 - vertexX;
				double ay = y1 - vertexY;
				double bx = x2 - vertexX;
				double by = y2 - vertexY;
				double lengths = Distance(ax, ay) * Distance(bx, by);
				// A zero-length arm counts as an angle of 0.
				return lengths == 0 ? 1 : ((ax * bx) + (ay * by)) / lengths;
		}

		public static double Slope(double x1, double y1, double x2, double y2)
		{
				return (y2 - y1) / (x2 - x1);
		}

		/// <summary>
		/// Cross product of (point2 - point1) and (point3 - point1): positive when point3 lies on the side
		/// of the line point1-point2 that the angle grows towards, negative on the other, 0 on the line.
		/// </summary>
		public static double Orientation(double x1, double y1, double x2, double y2, double x3, double y3)
		{
				return ((x2 - x1) * (y3 - y1)) - ((y2 - y1) * (x3 - x1));
		}

		public static bool IsInsideTriangle(Point corner1, Point corner2, Point corner3, Point point)
		{
				double side1 = Orientation(corner1.X, corner1.Y, corner2.X, corner2.Y, point.X, point.Y);
				double side2 = Orientation(corner2.X, corner2.Y, corner3.X, corner3.Y, point.X, point.Y);
				double side3 = Orientation(corner3.X, corner3.Y, corner1.X, corner1.Y, point.X, point.Y);
				bool hasNegative = side1 < 0 || side2 < 0 || side3 < 0;
				bool hasPositive = side1 > 0 || side2 > 0 || side3 > 0;
				// Accepts either winding of the corners. Points on an edge count as inside.
				return !(hasNegative && hasPositive);
		}

		/// <summary>Quadrant of the direction from (x1, y1) to (x2, y2).</summary>
		public static Quadrant quadrant(double x1, double y1, double x2, double y2)
		{
				double dx = x2 - x1;
				double dy = y2 - y1;
				// Boundary cases: direction (+x, 0) and the zero vector are First, (-x, 0) is
				// Second, and (0, -y) is Fourth.
				if (dy >= 0)
				{
						return dx >= 0 ? Quadrant.First : Quadrant.Second;
				}
				return dx < 0 ? Quadrant.Third : Quadrant.Fourth;
		}

		public static Vector CrossProduct(Vector vector1, Vector vector2)
		{
				return new Vector((vector1.Y * vector2.Z) - (vector1.Z * vector2.Y),
						(vector1.Z * vector2.X) - (vector1.X * vector2.Z),
						(vector1.X * vector2.Y) - (vector1.Y * vector2.X));
		}

		/// <summary>Angle between two vectors in space, from 0 to PI.</summary>
		public static double GetAngle3D(Vector vector1, Vector vector2)
		{
				double lengths = vector1.GetLength() * vector2.GetLength();
				if (lengths == 0)
				{
						return 0;
				}
				// Rounding can push the ratio just past ±1, where Math.Acos returns NaN, so it is
				// clamped.
				return Math.Acos(Math.Max(-1, Math.Min(1, vector1.DotProduct(vector2) / lengths)));
		}

		/// <summary>
		/// The direction in the middle of the widest gap between the given directions, and those of
		/// otherAngles when it is not null.
		/// </summary>
		public static double FindLargestAngleAroundPoint(List<double> angles, List<double> otherAngles)
		{
				List<double> sorted = new List<double>();
				foreach (double angle in angles)
				{
						// Angles are normalised into [0, 2π) so the sort puts them in circular
						// order.
						sorted.Add(AddAngle(angle, 0));
				}
				if (otherAngles != null)
				{
						foreach (double angle in otherAngles)
						{
								sorted.Add(AddAngle(angle, 0));
						}
				}
				// With no directions at all, 0 is returned.
				if (sorted.Count == 0)
				{
						return 0;
				}

				sorted.Sort();
				double largestGap = -1;
				double result = 0;
				for (int i = 0; i < sorted.Count; i++)
				{
						// The last gap wraps round to the first angle plus 2π. With angles 0 and
						// π/2 the gaps are π/2 and 3π/2, giving 5π/4. A single angle gives its
						// opposite direction.
						double next = i + 1 < sorted.Count ? sorted[i + 1] : sorted[0] + (2 * Math.PI);
						// Strict > keeps the first of equally wide gaps.
						if (next - sorted[i] > largestGap)
						{
								largestGap = next - sorted[i];
								result = AddAngle(sorted[i], largestGap / 2);
						}
				}
				return result;
		}
	}
}
