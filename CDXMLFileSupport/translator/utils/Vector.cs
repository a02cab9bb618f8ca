/*
 * Point used as a direction, adding a normal, a length and normalization. ByScalar and ScaleTo
 * hide the Point versions with new, so a Vector held as a Point gets the Point results.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	
	
	public class Vector : Point
	{
		
		public Vector() : 
				this(POINT_DEFAULT_VALUE, POINT_DEFAULT_VALUE)
		{
		}
		
		public Vector(double x, double y) : 
				this(x, y, false)
		{
		}
		
		public Vector(double x, double y, double z) : 
				this(x, y, z, false)
		{
		}
		
		public Vector(double x, double y, double z, bool omit) : 
				base(x, y, z, omit)
		{
		}
		
		public Vector(double x, double y, bool omit) : 
				base(x, y, POINT_DEFAULT_VALUE, omit)
		{
		}
		
		public Vector(Point point) : 
				base(point.X, point.Y, point.Z, point.IsOmitted)
		{
		}

		public Vector(Vector vector) : 
				base(vector.X, vector.Y, vector.Z, vector.IsOmitted)
		{
		}

		public Vector(String coords) : 
				base(coords, false)
		{
		}
		
		public new Vector ByScalar(double k)
		{
				return new Vector(base.ByScalar(k));
		}
		
		/// <summary>
		/// Rotates a quarter turn counterclockwise in x and y in a y-up frame, so (1, 0) gives (0,
		/// 1); z and the omitted flag are dropped.
		/// </summary>
		public Vector GetNormal()
		{
				return new Vector(-this.Y, this.X);
		}
		
		public double GetLength()
		{
				return GeometricOperations.Distance(X, Y, Z);
		}
		
		public new Vector ScaleTo(double newLength)
		{
				return new Vector(base.ScaleTo(newLength));
		}

		/// <summary>
		/// A zero length yields (0, 0) instead of dividing by zero; the result's omitted flag is
		/// false.
		/// </summary>
		public Vector Normalize()
		{
				Vector normalizedVector;
				double length = this.GetLength();
				if (length != 0)
				{
						normalizedVector = this.ByScalar(1 / length);
				}
				else
				{
						normalizedVector = new Vector(0, 0);
				}
				
				return normalizedVector;
		}
	}
}
