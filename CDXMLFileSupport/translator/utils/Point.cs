/*
 * Point or vector in three coordinates, with an omitted flag that the join calculations use to
 * mark unusable points. Arithmetic methods return new points and leave the operands unchanged, and
 * their results are never omitted. Equals compares coordinates exactly and ignores the flag.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	
	
	public class Point
	{
		
		public const int POINT_DEFAULT_VALUE = 0;
		
		private double myX;
		
		private double myY;
		
		private double myZ;
		
		/// <summary>
		/// Not part of Equals; copies made through the copy constructor keep it.
		/// </summary>
		private bool myIsOmitted = false;
		
		public Point() : 
				this(POINT_DEFAULT_VALUE, POINT_DEFAULT_VALUE, POINT_DEFAULT_VALUE, false)
		{
		}
		
		public Point(double x) : 
				this(x, POINT_DEFAULT_VALUE, POINT_DEFAULT_VALUE, false)
		{
		}
		
		public Point(double x, double y) : 
				this(x, y, POINT_DEFAULT_VALUE, false)
		{
		}
		
		public Point(double x, double y, bool omit) : 
				this(x, y, POINT_DEFAULT_VALUE, omit)
		{
		}
		
		public Point(double x, double y, double z, bool omit)
		{
				this.myX = x;
				this.myY = y;
				this.myZ = z;
				this.myIsOmitted = omit;
		}
		
		public Point(double x, double y, double z) : 
				this(x, y, z, false)
		{
		}
		
		public Point(Point point) : 
				this(point.X, point.Y, point.Z, point.IsOmitted)
		{
		}
		
		public Point(String coords) : 
				this(coords, false)
		{
		}
		
		/// <summary>
		/// Expects x y or x y z separated by single spaces. Double.Parse uses the current culture,
		/// so 1.5 2 gives (1.5, 2, 0) where the decimal separator is a dot. Fewer than two parts
		/// throws; with four or more parts z stays 0.
		/// </summary>
		public Point(String coords, bool omit)
		{
				string[] split = coords.Split(' ');
				this.myX = Double.Parse(split[0]);
				this.myY = Double.Parse(split[1]);
				if (split.Length == 3)
				{
						this.myZ = Double.Parse(split[2]);
				}
				
				this.myIsOmitted = omit;
		}
		
		public override String ToString()
		{
				return "(" + this.myX + ", " + this.myY + ", " + this.myZ + ")";
		}
		
		/// <summary>
		/// Results are never omitted, whatever flag either operand had.
		/// </summary>
		public Point Add(Point point)
		{
				return new Point(this.myX + point.X, this.myY + point.Y, this.myZ + point.Z);
		}
		
		public Point Subtract(Point point)
		{
				return new Point(this.myX - point.X, this.myY - point.Y, this.myZ - point.Z);
		}
		
		public Point ByScalar(double k)
		{
				return new Point(this.myX * k, this.myY * k, this.myZ * k);
		}
		
		public double DotProduct(Point point)
		{
				return ((this.myX * point.X) + (this.myY * point.Y)) + (this.myZ * point.Z);
		}
		
		/// <summary>
		/// Same as Add: the vector is added coordinate by coordinate.
		/// </summary>
		public Point Offset(Vector vector)
		{
				return this.Add(vector);
		}
		
		/// <summary>
		/// Scales the point so that GeometricOperations.Distance gives newLength; a zero distance
		/// returns the origin instead of dividing by zero.
		/// </summary>
		public Point ScaleTo(double newLength)
		{
				Point scaledPoint = new Point();
				double distance = GeometricOperations.Distance(this);
				if (distance > 0)
				{
						scaledPoint = this.ByScalar(newLength / distance);
				}
				
				return scaledPoint;
		}
		
		/// <summary>
		/// Floating point comparison, so points are equal only when all three coordinates match
		/// exactly; IsOmitted is ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
				bool retorno;
				if (obj is Point)
				{
						Point point = obj as Point;
						if (((this.myX == point.X) && (this.myY == point.Y)) && (this.myZ == point.Z))
						{
								retorno = true;
						}
						else
						{
								retorno = false;
						}
				}
				else
				{
						retorno = false;
				}
				
				return retorno;
		}
		
		public double X
		{
				get
				{
						return this.myX;
				}
				set
				{
						this.myX = value;
				}
		}
		
		public double Y
		{
				get
				{
						return this.myY;
				}
				set
				{
						this.myY = value;
				}
		}
		
		public double Z
		{
				get
				{
						return this.myZ;
				}
				set
				{
						this.myZ = value;
				}
		}
		
		public bool IsOmitted
		{
				get
				{
						return this.myIsOmitted;
				}
				set
				{
						this.myIsOmitted = value;
				}
		}
	}
}
