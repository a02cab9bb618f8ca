# pragma warning disable 1591

namespace translator.utils
{
	using System;

	/// <summary>
	/// A line with a width that may change from its begin to its end; its left and right edges lie
	/// half the width away on either side (left is at Angle + PI/2). Lines sort by their angle.
	/// </summary>
	public class GeometricLine : Line, IComparable<GeometricLine>
	{
		private double myBeginWidth;

		private double myEndWidth;

		public GeometricLine(String id, Point begin, Point end, double width) :
				this(id, begin, end, width, width)
		{
		}

		public GeometricLine(String id, Point begin, Point end, double beginWidth, double endWidth) :
				base(id, begin, end)
		{
				this.myBeginWidth = beginWidth;
				this.myEndWidth = endWidth;
		}

		public double BeginWidth
		{
				get
				{
						return this.myBeginWidth;
				}
		}

		public double EndWidth
		{
				get
				{
						return this.myEndWidth;
				}
		}

		public Point LeftBegin
		{
				get
				{
						// Each edge lies half the width from the centre line. A width of 3 puts
						// each edge 1.5 away.
						return GeometricOperations.Offset(this.Begin, this.Angle + (Math.PI / 2), this.myBeginWidth / 2);
				}
		}

		public Point LeftEnd
		{
				get
				{
						return GeometricOperations.Offset(this.End, this.Angle + (Math.PI / 2), this.myEndWidth / 2);
				}
		}

		public Point RightBegin
		{
				get
				{
						return GeometricOperations.Offset(this.Begin, this.Angle - (Math.PI / 2), this.myBeginWidth / 2);
				}
		}

		public Point RightEnd
		{
				get
				{
						return GeometricOperations.Offset(this.End, this.Angle - (Math.PI / 2), this.myEndWidth / 2);
				}
		}

		public double Slope
		{
				get
				{
						// Vertical lines give ±Infinity, and coincident points give NaN; double
						// division does not throw.
						return GeometricOperations.Slope(this.Begin.X, this.Begin.Y, this.End.X, this.End.Y);
				}
		}

		public int CompareTo(GeometricLine other)
		{
				// Lines with equal angles compare equal, and List.Sort does not keep their order.
				return this.Angle.CompareTo(other.Angle);
		}
	}
}
