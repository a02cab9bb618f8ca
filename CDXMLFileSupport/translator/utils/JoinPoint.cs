/*
 * Works out outline corner points where several lines of given widths meet at one center. Callers
 * add each line's far end and widths by id, then call GetResult for each id. The first query runs
 * Calculate once and caches a right, center and left point for every line. Neighbouring lines in
 * sorted order are joined by intersecting one line's right edge with the other's left edge. A
 * crossing is dropped when the lines run almost the same way or when it lies too far out, and the
 * line's own edge start is used in its place.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	using System.Collections.Generic;
	
	
	public class JoinPoint
	{
		
		private const double MINIMAL_SLOPE_DIFFERENCE = 0.000001;
		
		private const double CD_TAN_10 = 0.175;
		
		private const int LEFTBEGIN = 0;
		
		private const int LEFTEND = 1;
		
		private const int BEGIN = 2;
		
		private const int END = 3;
		
		/// <summary>
		/// Cosine of half a degree; an absolute cosine above it marks two lines as nearly
		/// collinear.
		/// </summary>
		private static readonly double COSINE_LIMIT = System.Math.Cos(GeometricOperations.DegreesToRadians(0.5));
		
		private String myNodeId;
		
		/// <summary>
		/// Protected so that subclasses can offset the center in their free-end results.
		/// </summary>
		protected Point myCenter;
		
		/// <summary>
		/// For each id, the far end of the line; the widths are kept in parallel dictionaries under
		/// the same id.
		/// </summary>
		private Dictionary<String, Point> myEnds = new Dictionary<String, Point>();
		
		private Dictionary<String, System.Double> myBeginWidths = new Dictionary<String, System.Double>();
		
		private Dictionary<String, System.Double> myEndWidths = new Dictionary<String, System.Double>();
		
		private Dictionary<String, JoinPointResult> myResults = new Dictionary<String, JoinPointResult>();
		
		public JoinPoint(Point center, String nodeId)
		{
				this.myCenter = center;
				this.myNodeId = nodeId;
		}
		
		public virtual void AddPoint(String id, Point point)
		{
				AddPoint(id, point, 1.0d);
		}
		
		public virtual void AddPoint(String id, Point point, double width)
		{
				AddPoint(id, point, width, width);
		}
		
		/// <summary>
		/// A repeated id throws at the first Add. The shorter overloads call this one virtually, so
		/// a subclass override receives their calls too.
		/// </summary>
		public virtual void AddPoint(String id, Point point, double beginWidth, double endWidth)
		{
				this.myEnds.Add(id, point);
				this.myBeginWidths.Add(id, beginWidth);
				this.myEndWidths.Add(id, endWidth);
		}
		
		private void Calculate()
		{
				JoinPointResult result = null;
				List<GeometricLine> notCalculatedLines = new List<GeometricLine>();
				foreach(String id in this.myEnds.Keys)
				{
						Point point = this.myEnds[id];
						double beginWidth = this.myBeginWidths[id];
						double endWidth = this.myEndWidths[id];
						// Every line starts at a copy of the center and runs to a copy of its end.
						GeometricLine line = new GeometricLine(id, new Point(myCenter.X, myCenter.Y), new Point(point.X, point.Y), beginWidth, endWidth);
						notCalculatedLines.Add(line);
				}
				
				// Sorted by GeometricLine's own comparison; lines that are neighbours in this
				// order are the ones joined.
				notCalculatedLines.Sort();
				if (notCalculatedLines.Count > 1)
				{
						List<Point> arr = new List<Point>();
						// Starts with the last line so that the first line is joined with it,
						// closing the ring.
						Point[] rightPoints = new Point[] {
								notCalculatedLines[notCalculatedLines.Count - 1].LeftBegin,
								notCalculatedLines[notCalculatedLines.Count - 1].LeftEnd,
								notCalculatedLines[notCalculatedLines.Count - 1].Begin,
								notCalculatedLines[notCalculatedLines.Count - 1].End};
						foreach(GeometricLine line in notCalculatedLines)
						{
								// arr[i] is the point where line i's right edge meets the previous
								// line's left edge.
								Point intersection = GeometricOperations.Intersection(line.RightBegin, line.RightEnd, rightPoints[LEFTBEGIN], rightPoints[LEFTEND]);
								double angle = Math.Abs(GeometricOperations.Cosine(rightPoints[BEGIN].X, rightPoints[BEGIN].Y, rightPoints[END].X, rightPoints[END].Y, line.End.X, line.End.Y));
								// Nearly collinear neighbours give an unusable crossing, so that
								// crossing is marked omitted.
								if (angle > COSINE_LIMIT)
								{
										intersection.IsOmitted = true;
								}
								
								rightPoints = new Point[] {
										line.LeftBegin,
										line.LeftEnd,
										line.Begin,
										line.End};
								arr.Add(intersection);
						}
						
						int index = 0;
						GeometricLine pre = notCalculatedLines[notCalculatedLines.Count - 1];
						foreach(GeometricLine line in notCalculatedLines)
						{
								// Lines with different begin widths get a wider slope tolerance
								// (0.175) than lines with equal widths (0.000001) before their
								// crossing is dropped.
								if (line.BeginWidth != pre.BeginWidth)
								{
										if (Math.Abs(pre.Slope - line.Slope) < CD_TAN_10)
										{
												arr[index].IsOmitted = true;
										}
								}
								else
								{
										if (Math.Abs(pre.Slope - line.Slope) < MINIMAL_SLOPE_DIFFERENCE)
										{
												arr[index].IsOmitted = true;
										}
								}

								// This runs for every line over every crossing, so a crossing ends
								// up omitted whenever it lies farther from the center than the
								// shortest line is long.
								foreach(Point point in arr)
								{
										double lineSize = GeometricOperations.Distance(line.Begin, line.End);
										double distanceToCenter = GeometricOperations.Distance(myCenter, point);
										if (distanceToCenter > lineSize)
										{
												point.IsOmitted = true;
										}
								}
								
								index++;
								pre = line;
						}
						
						index = 0;
						foreach(GeometricLine line in notCalculatedLines)
						{
								Point p1 = arr[index];
								Point p2 = arr[(index + 1) % arr.Count];
								if ((p1.IsOmitted && p2.IsOmitted))
								{
										// An omitted crossing is replaced by the line's own edge
										// start: the right edge start for p1, the left edge start
										// for p2.
										result = new JoinPointResult(new Point(line.RightBegin.X, line.RightBegin.Y), myCenter, new Point(line.LeftBegin.X, line.LeftBegin.Y), myNodeId);
								}
								else
								{
										if (p1.IsOmitted)
										{
												result = new JoinPointResult(new Point(line.RightBegin.X, line.RightBegin.Y), myCenter, new Point(p2.X, p2.Y), myNodeId);
										}
										else
										{
												if (p2.IsOmitted)
												{
														result = new JoinPointResult(new Point(p1.X, p1.Y), myCenter, new Point(line.LeftBegin.X, line.LeftBegin.Y), myNodeId);
												}
												else
												{
														result = new JoinPointResult(new Point(p1.X, p1.Y), myCenter, new Point(p2.X, p2.Y), myNodeId);
												}
										}
								}
				
								// Ids are unique here because they came from dictionary keys.
								this.myResults.Add(line.Id, result);
								index++;
						}
				}
				else
				{
						// A lone line has no neighbour, so its ends come straight from its edge
						// starts; with no lines, nothing is stored.
						if (notCalculatedLines.Count == 1)
						{
								GeometricLine line = notCalculatedLines[notCalculatedLines.Count - 1];
								result = GetFreeEndSegmentResult(line);
								this.myResults.Add(line.Id, result);
						}
				}
		}

		/// <summary>
		/// Virtual so that subclasses can move a free end.
		/// </summary>
		public virtual JoinPointResult GetFreeEndSegmentResult(GeometricLine ray)
		{
				Point right = new Point(ray.RightBegin.X, ray.RightBegin.Y);
				Point left = new Point(ray.LeftBegin.X, ray.LeftBegin.Y);
				Point center = myCenter;
				return new JoinPointResult(right, center, left, myNodeId);
		}
		
		/// <summary>
		/// Calculates on the first call only, so points added later are not reflected. With no
		/// lines the results stay empty, so each call retries and returns null. Unknown ids also
		/// return null.
		/// </summary>
		public JoinPointResult GetResult(String id)
		{
				if (this.myResults.Count == 0)
				{
						this.Calculate();
				}
				
				if (this.myResults.Count > 0)
				{
						if (this.myResults.ContainsKey(id))
						{
								return this.myResults[id];
						}
						else
						{
								return null;
						}
				}
				else
				{
						return null;
				}
		}
	}
}
