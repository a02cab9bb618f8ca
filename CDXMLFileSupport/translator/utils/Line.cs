/*
 * A line segment with an optional id, stored as its two end points, which a constructor sets once
 * and the properties only read afterwards.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;

	/// <summary>
	/// A straight segment from Begin to End.
	/// </summary>
	public class Line
	{
		private String myId;

		private Point myBegin;

		private Point myEnd;

		/// <summary>
		/// Without an id the segment gets String.Empty.
		/// </summary>
		public Line(Point begin, Point end) :
				this(String.Empty, begin, end)
		{
		}

		public Line(String id, Point begin, Point end)
		{
				this.myId = id;
				this.myBegin = begin;
				this.myEnd = end;
		}

		/// <summary>
		/// End is derived once from begin, angle and length and then stored, so the Angle property
		/// recomputes the direction from the two points rather than keeping this angle.
		/// </summary>
		public Line(Point begin, double angle, double length) :
				this(begin, GeometricOperations.Offset(begin, angle, length))
		{
		}

		public String Id
		{
				get
				{
						return this.myId;
				}
		}

		public Point Begin
		{
				get
				{
						return this.myBegin;
				}
		}

		public Point End
		{
				get
				{
						return this.myEnd;
				}
		}

		/// <summary>
		/// Direction from Begin to End, in radians.
		/// </summary>
		public double Angle
		{
				get
				{
						return GeometricOperations.Angle(this.myBegin, this.myEnd);
				}
		}
	}
}
