/*
 * Marks a crossing of two lines: a point that carries the id of one line and the angles of both,
 * alpha for that line and beta for the other. CreateBound places four corners around the point by
 * stepping along both angles. FindClosestBound picks the nearest corner and GetOppositePoint
 * returns the diagonal one, so both depend on CreateBound having run first.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	using System.Collections.Generic;
	
	
	public class IntersectionPoint : Point
	{
		
		private String myId;
		
		private double myAlphaAngle;
		
		private double myBetaAngle;
		
		/// <summary>
		/// Corner order is +alpha+beta, -alpha+beta, +alpha-beta, -alpha-beta, and GetOppositePoint
		/// depends on it.
		/// </summary>
		private List<Point> myBoundIntersection = new List<Point>();
		
		/// <summary>
		/// Z defaults to 0 and the point starts out not omitted.
		/// </summary>
		public IntersectionPoint(String id, double x, double y, double alphaAngle, double betaAngle) : 
				this(id, x, y, 0.0, alphaAngle, betaAngle)
		{
		}
		
		public IntersectionPoint(String id, double x, double y, double z, double alphaAngle, double betaAngle) : 
				base(x, y, z, false)
		{
				this.myId = id;
				this.myAlphaAngle = alphaAngle;
				this.myBetaAngle = betaAngle;
		}
		
		public IntersectionPoint(IntersectionPoint point) : 
				base(point.X, point.Y, point.Z, point.IsOmitted)
		{
				this.myId = point.myId;
				this.myAlphaAngle = point.myAlphaAngle;
				this.myBetaAngle = point.myBetaAngle;
				// Corners are copied one by one, so changing them on the copy leaves the original
				// untouched.
				this.myBoundIntersection = point.myBoundIntersection.ConvertAll(p => new Point(p));
		}
		
		/// <summary>
		/// Only the first call builds corners; later calls keep them, whatever spacing they pass.
		/// Each corner is offset by the spacing along alpha, then by the spacing along beta.
		/// </summary>
		public virtual void CreateBound(double curveSpacing)
		{
				if (this.myBoundIntersection.Count == 0)
				{
						this.myBoundIntersection.Add(GeometricOperations.Offset(GeometricOperations.Offset(this, this.AlphaAngle, curveSpacing), this.BetaAngle, curveSpacing));
						this.myBoundIntersection.Add(GeometricOperations.Offset(GeometricOperations.Offset(this, this.AlphaAngle, -curveSpacing), this.BetaAngle, curveSpacing));
						this.myBoundIntersection.Add(GeometricOperations.Offset(GeometricOperations.Offset(this, this.AlphaAngle, curveSpacing), this.BetaAngle, -curveSpacing));
						this.myBoundIntersection.Add(GeometricOperations.Offset(GeometricOperations.Offset(this, this.AlphaAngle, -curveSpacing), this.BetaAngle, -curveSpacing));
				}
		}
		
		/// <summary>
		/// Returns a copy of the nearest corner, so callers may change it. On a tie the earlier
		/// corner is kept, and with no corners the result is null.
		/// </summary>
		public virtual Point FindClosestBound(Point point)
		{
				Point closestPoint = null;
				double leastDistance = Double.MaxValue;
				foreach(Point boundPoint in this.myBoundIntersection)
				{
						double currentDistance = GeometricOperations.Distance(boundPoint, point);
						if (currentDistance < leastDistance)
						{
								closestPoint = new Point(boundPoint);
								leastDistance = currentDistance;
						}
				}
				
				return closestPoint;
		}
		
		/// <summary>
		/// Pairs corner 0 with 3 and corner 1 with 2, the corners whose offsets are both reversed.
		/// Equals compares exact coordinates, so a copy from FindClosestBound still matches. Throws
		/// if no bound exists and returns null if no corner matches.
		/// </summary>
		public virtual Point GetOppositePoint(Point cornerPoint)
		{
				Point oppositePoint = null;
				if (cornerPoint.Equals(this.myBoundIntersection[0]))
				{
						oppositePoint = new Point(this.myBoundIntersection[3]);
				}
				else
				{
						if (cornerPoint.Equals(this.myBoundIntersection[1]))
						{
								oppositePoint = new Point(this.myBoundIntersection[2]);
						}
						else
						{
								if (cornerPoint.Equals(this.myBoundIntersection[2]))
								{
										oppositePoint = new Point(this.myBoundIntersection[1]);
								}
								else
								{
										if (cornerPoint.Equals(this.myBoundIntersection[3]))
										{
												oppositePoint = new Point(this.myBoundIntersection[0]);
										}
								}
						}
				}
				
				return oppositePoint;
		}
		
		public double AlphaAngle
		{
				get
				{
						return this.myAlphaAngle;
				}
		}
		
		public double BetaAngle
		{
				get
				{
						return this.myBetaAngle;
				}
		}
		
		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		public List<Point> BoundIntersection
		{
				get
				{
						return this.myBoundIntersection;
				}
		}
		
		public String Id
		{
				get
				{
						return this.myId;
				}
		}
	}
}
