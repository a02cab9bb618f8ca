/*
 * Axis-aligned rectangle stored as four edge values, with a center and an in-place grow.
 */
# pragma warning disable 1591

namespace translator.utils
{
	public class Rectangle
	{
		
		private double myLeft;
		
		private double myRight;
		
		private double myTop;
		
		private double myBottom;
				
		public Rectangle()
		{
		}
		
		/// <summary>
		/// Note the argument order: top, left, bottom, right.
		/// </summary>
		public Rectangle(double topParam, double leftParam, double bottomParam, double rightParam)
		{
				Top = topParam;
				Left = leftParam;
				Bottom = bottomParam;
				Right = rightParam;
		}
		
		/// <summary>
		/// Changes this rectangle and returns it for chaining. With left 0, top 0, right 10 and
		/// bottom 10, a factor of 2 gives -2, -2, 12, 12; a negative factor shrinks it.
		/// </summary>
		public Rectangle Inflate(double inflateFactor)
		{
				myLeft = myLeft - inflateFactor;
				myTop = myTop - inflateFactor;
				myRight = myRight + inflateFactor;
				myBottom = myBottom + inflateFactor;
				return this;
		}
		
		/// <summary>
		/// Midpoint of the left and right edges and of the top and bottom edges.
		/// </summary>
		public Point Center()
		{
				return new Point((Left + myRight) / 2, (Top + Bottom) / 2);
		}
		
		public double Left
		{
				get
				{
						return myLeft;
				}
				set
				{
						this.myLeft = value;
				}
		}
		
		public double Right
		{
				get
				{
						return myRight;
				}
				set
				{
						this.myRight = value;
				}
		}
		
		public double Top
		{
				get
				{
						return myTop;
				}
				set
				{
						this.myTop = value;
				}
		}
		
		public double Bottom
		{
				get
				{
						return myBottom;
				}
				set
				{
						this.myBottom = value;
				}
		}
	}
}
