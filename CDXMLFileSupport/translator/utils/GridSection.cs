/*
 * Holds the points and lines that fall in one square section, grouped by series and id, and finds
 * crossings among those lines. Storage keys join the series number with the id. The constructor
 * opens series 0, and each NextSeries raises the counter and adds an empty point list for every
 * allowed id. GetIntersections compares every line of every series with every line of all series,
 * including its own series.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	using System.Collections.Generic;
	
	
	public class GridSection
	{
		
		/// <summary>
		/// Starts at -1 so that the NextSeries call in the constructor brings it to 0.
		/// </summary>
		private int mySeries = -1;
		
		private String myId;
		
		/// <summary>
		/// Shared with the owning grid; it fixes which ids get point lists and whose lines are
		/// compared.
		/// </summary>
		private List<String> myAllowIds;
		
		private int myBeginX;
		
		private int myEndX;
		
		private int myBeginY;
		
		private int myEndY;
		
		/// <summary>
		/// Keys are the series number followed by the id, so series 0 and id abc give 0abc.
		/// </summary>
		private Dictionary<String, List<Point>> myPointBySeries = new Dictionary<String, List<Point>>();
		
		private Dictionary<String, List<Line>> myLinesBySeries = new Dictionary<String, List<Line>>();
		
		public GridSection(String id, List<String> allowIds, int beginX, int endX, int beginY, int endY)
		{
				this.myId = id;
				this.myBeginX = beginX;
				this.myEndX = endX;
				this.myBeginY = beginY;
				this.myEndY = endY;
				this.myAllowIds = allowIds;
				this.NextSeries();
		}
		
		/// <summary>
		/// Adds to the current series. An id outside the allowed list has no list, and the indexer
		/// throws KeyNotFoundException. Null points are ignored.
		/// </summary>
		public virtual void AddPoint(Point point, String id)
		{
				if (point != null)
				{
						List<Point> points = this.myPointBySeries[this.CreateSerieId(id)];
						points.Add(point);
				}
		}
		
		public virtual void AddLine(Line line)
		{
				this.AddLine(line, this.mySeries);
		}
		
		/// <summary>
		/// Unlike points, lines of any id are stored, with the list created on first use, but
		/// GetLinesBySerie reads back only allowed ids. Null lines are ignored.
		/// </summary>
		public virtual void AddLine(Line line, int series)
		{
				if (line != null)
				{
						List<Line> lines = null;
						if (this.myLinesBySeries.ContainsKey(this.CreateSerieId(line.Id, series)))
						{
								lines = this.myLinesBySeries[this.CreateSerieId(line.Id, series)];
						}
						else
						{
								lines = new List<Line>();
								this.myLinesBySeries.Add(this.CreateSerieId(line.Id, series), lines);
						}
						
						lines.Add(line);
				}
		}
		
		public List<IntersectionPoint> GetIntersections()
		{
				List<IntersectionPoint> intersectionPoints = new List<IntersectionPoint>();
				// Each crossing pair is met twice, once from each line, which gives two points
				// with swapped ids and angles. A line stored in several sections can also yield
				// the same crossing from each of those sections.
				for (int seriesIndex = 0; seriesIndex <= this.mySeries; seriesIndex++)
				{
						List<Line> linesBySerie = this.GetLinesBySerie(seriesIndex);
						if (linesBySerie.Count != 0)
						{
								foreach(Line line in linesBySerie)
								{
										for (int serieToCompareIndex = 0; serieToCompareIndex <= this.mySeries; serieToCompareIndex++)
										{
												List<Line> lineToCompare = this.GetLinesBySerie(serieToCompareIndex);
												intersectionPoints.AddRange(this.SearchIntersections(line, lineToCompare));
										}
								}
						}
				}
				
				return intersectionPoints;
		}
		
		/// <summary>
		/// Gathers the lines of all allowed ids for one series into a new list.
		/// </summary>
		private List<Line> GetLinesBySerie(int index)
		{
				List<Line> linesOfSerie = new List<Line>();
				foreach(String id in this.myAllowIds)
				{
						if (this.myLinesBySeries.ContainsKey(this.CreateSerieId(id, index)))
						{
								linesOfSerie.AddRange(this.myLinesBySeries[this.CreateSerieId(id, index)]);
						}
				}

				return linesOfSerie;
		}
		
		private List<IntersectionPoint> SearchIntersections(Line line, List<Line> serieLines)
		{
				List<IntersectionPoint> lineIntersections = new List<IntersectionPoint>();
				if (serieLines != null)
				{
						foreach(Line innerLine in serieLines)
						{
								// Keeps only the crossings for which RealIntersection returns a
								// non-null point.
								Point intersectionPoint = GeometricOperations.RealIntersection(line.Begin, line.End, innerLine.Begin, innerLine.End);
								if (intersectionPoint != null)
								{
										// The point takes the outer line's id, with that line's
										// angle as alpha and the other line's angle as beta.
										IntersectionPoint intersection = new IntersectionPoint(line.Id, intersectionPoint.X, intersectionPoint.Y, line.Angle, innerLine.Angle);
										lineIntersections.Add(intersection);
								}
						}
				}
				
				return lineIntersections;
		}
		
		/// <summary>
		/// Dictionary.Add throws if a key already exists, so each series number must be new; the
		/// increment ensures that.
		/// </summary>
		public virtual void NextSeries()
		{
				this.mySeries++;
				foreach(String id in this.myAllowIds)
				{
						this.myPointBySeries.Add(this.CreateSerieId(id), new List<Point>());
				}
		}
		
		private String CreateSerieId(String id)
		{
				return this.CreateSerieId(id, this.mySeries);
		}
		
		private String CreateSerieId(String id, int serie)
		{
				return serie + id;
		}
		
		public int CurrentSeries
		{
				get
				{
						return this.mySeries;
				}
		}
		
		public String Id
		{
				get
				{
						return this.myId;
				}
		}
		
		public int BeginX
		{
				get
				{
						return this.myBeginX;
				}
		}
		
		public int BeginY
		{
				get
				{
						return this.myBeginY;
				}
		}
	}
}
