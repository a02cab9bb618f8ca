/*
 * Sorts polyline points into square sections whose side is the split factor, and finds where the
 * polylines cross. Each AddPoint call for an id links the new point to that id's previous point
 * with a line. The line is filed in the new point's section and in the previous point's section,
 * and also in the two corner sections when the step is diagonal. All sections share the grid's
 * allowed-id list, but each keeps its own series counter, and NextSeries advances every existing
 * section. Crossings are computed section by section on the first query and cached until
 * clearIntersectionPoints is called.
 */
# pragma warning disable 1591

namespace translator.utils
{
	using System;
	using System.Collections.Generic;
	
	
	public class Grid
	{
		
		/// <summary>
		/// Side length of each square section; it must be nonzero, because the integer division in
		/// CreateSectionId throws on zero.
		/// </summary>
		internal int mySplitFactor;
		
		/// <summary>
		/// Only ids in this list can receive points, and only their lines are compared for
		/// crossings; every section is given this same list instance.
		/// </summary>
		private List<String> myAllowIds = new List<String>();
		
		private Dictionary<String, GridSection> mySections = new Dictionary<String, GridSection>();
		
		/// <summary>
		/// For each id, the last point added, which becomes the start of that id's next line.
		/// </summary>
		private Dictionary<String, Point> myLastPoints = new Dictionary<String, Point>();
		
		/// <summary>
		/// For each id, the begin X of the section that held the last point; together with
		/// myLastBeginsY it locates that section again.
		/// </summary>
		private Dictionary<String, int> myLastBeginsX = new Dictionary<String, int>();
		
		private Dictionary<String, int> myLastBeginsY = new Dictionary<String, int>();
		
		/// <summary>
		/// Cache filled lazily by GetIntersectionPoints.
		/// </summary>
		private List<IntersectionPoint> myIntersectionPoints = new List<IntersectionPoint>();
		
		public Grid(List<String> allowIds, int splitFactor)
		{
				this.myAllowIds.AddRange(allowIds);
				this.mySplitFactor = splitFactor;
		}
		
		public Grid(String allowId, int splitFactor)
		{
				this.myAllowIds.Add(allowId);
				this.mySplitFactor = splitFactor;
		}
		
		/// <summary>
		/// The id must be in the allowed list, otherwise the section has no point list for it and
		/// the lookup throws. The first point for an id only records its position; each later point
		/// produces a line.
		/// </summary>
		public virtual void AddPoint(Point point, String id)
		{
				GridSection currentSection = this.FindSection(point);
				Point lastPoint = null;
				if (this.myLastPoints.ContainsKey(id))
				{
						lastPoint = this.myLastPoints[id];
				}
				
				currentSection.AddPoint(point, id);
				if (lastPoint != null)
				{
						int lastBeginX = this.myLastBeginsX[id];
						int lastBeginY = this.myLastBeginsY[id];
						Line line = new Line(id, lastPoint, point);
						currentSection.AddLine(line);
						// Example with split factor 10: last point (5,5) in section 0_0, new point
						// (15,12) in section 10_10. The line goes into 10_10 above, into 0_0 here,
						// and, since both begins differ, also into 0_10 and 10_0.
						if (!((currentSection.BeginX == lastBeginX) && (currentSection.BeginY == lastBeginY)))
						{
								// The line is filed under the current section's series number, not
								// the older section's own counter.
								this.FindSection(new Point(lastBeginX, lastBeginY)).AddLine(line, currentSection.CurrentSeries);
						}
						
						// Both coordinates changed, so the step is diagonal; the two sections
						// found are (lastBeginX, current BeginY) and (current BeginX, lastBeginY),
						// the corners around the step.
						if (!((currentSection.BeginX == lastBeginX) || (currentSection.BeginY == lastBeginY)))
						{
								int beginXDistance = lastBeginX - currentSection.BeginX;
								int beginYDistance = lastBeginY - currentSection.BeginY;
								this.FindSection(new Point(currentSection.BeginX + beginXDistance, currentSection.BeginY)).AddLine(line, currentSection.CurrentSeries);
								this.FindSection(new Point(currentSection.BeginX, currentSection.BeginY + beginYDistance)).AddLine(line, currentSection.CurrentSeries);
						}
				}
				
				// Dictionary.Add throws on an existing key, so the old entry is removed first.
				if (this.myLastBeginsX.ContainsKey(id))
				{
						this.myLastBeginsX.Remove(id);
				}
				
				this.myLastBeginsX.Add(id, currentSection.BeginX);
				if (this.myLastBeginsY.ContainsKey(id))
				{
						this.myLastBeginsY.Remove(id);
				}
				
				this.myLastBeginsY.Add(id, currentSection.BeginY);
				if (this.myLastPoints.ContainsKey(id))
				{
						this.myLastPoints.Remove(id);
				}
				
				this.myLastPoints.Add(id, point);
		}
		
		/// <summary>
		/// Dropping the cache makes the next query rebuild it from the sections, which picks up any
		/// points added since.
		/// </summary>
		public void clearIntersectionPoints()
		{
				myIntersectionPoints = new List<IntersectionPoint>();
		}
		
		/// <summary>
		/// Only sections that already exist advance; a section created afterwards starts at series
		/// 0.
		/// </summary>
		public void NextSeries()
		{
				foreach(GridSection section in this.mySections.Values)
				{
						section.NextSeries();
				}
		}
		
		public List<IntersectionPoint> GetIntersectionPoints()
		{
				// An empty cache also triggers a rebuild, so when there are no crossings every
				// call scans all sections again.
				if (this.myIntersectionPoints.Count == 0)
				{
						foreach(GridSection section in this.mySections.Values)
						{
								this.myIntersectionPoints.AddRange(section.GetIntersections());
						}
				}
				
				return this.myIntersectionPoints;
		}
		
		public List<IntersectionPoint> GetIntersectionPoints(String id)
		{
				List<IntersectionPoint> filteredIntersectionPoints = new List<IntersectionPoint>();
				// Keeps the points whose id matches; each point carries the id of the first line
				// in its compared pair.
				foreach(IntersectionPoint point in GetIntersectionPoints())
				{
						if (point.Id.Equals(id))
						{
								filteredIntersectionPoints.Add(point);
						}
				}
				
				return filteredIntersectionPoints;
		}
		
		public List<Line> GetIntersectionLines(String id)
		{
				List<Line> intersectionLines = new List<Line>();
				List<IntersectionPoint> points = GetIntersectionPoints(id);

				foreach(IntersectionPoint point in points)
				{
						// Each crossing becomes a short segment through it, reaching 0.1 each way,
						// at its alpha angle plus and minus a right angle.
						intersectionLines.Add(new Line(GeometricOperations.Offset(point, point.AlphaAngle + (Math.PI / 2), 0.1), GeometricOperations.Offset(point, point.AlphaAngle - (Math.PI / 2), 0.1)));
				}
				
				return intersectionLines;
		}
		
		/// <summary>
		/// Looks the section up by id, creating and registering it on first use.
		/// </summary>
		private GridSection FindSection(Point point)
		{
				GridSection searchedSection = null;
				if (this.mySections.ContainsKey(this.CreateSectionId(point)))
				{
						searchedSection = this.mySections[this.CreateSectionId(point)];
				}
				else
				{
						searchedSection = this.CreateSection(point);
				}
				
				return searchedSection;
		}
		
		private GridSection CreateSection(Point point)
		{
				// The cast truncates toward zero: with split factor 10, an x of 23.7 gives 20,
				// while -3 gives 0, the same as 3.
				int beginX = ((int) (point.X / this.mySplitFactor)) * this.mySplitFactor;
				int beginY = ((int) (point.Y / this.mySplitFactor)) * this.mySplitFactor;
				GridSection newSection = new GridSection(this.CreateSectionId(point), this.myAllowIds, beginX, beginX + this.mySplitFactor, beginY, beginY + this.mySplitFactor);
				this.mySections.Add(newSection.Id, newSection);
				return newSection;
		}
		
		private String CreateSectionId(Point point)
		{
				return this.CreateSectionId((int) point.X, (int) point.Y);
		}
		
		private String CreateSectionId(int beginX, int beginY)
		{
				// Integer division rounds each coordinate down to a multiple of the split factor,
				// so (23, 14) with factor 10 gives 20_10, matching the begins that CreateSection
				// computes.
				return Convert.ToString(beginX / this.mySplitFactor * this.mySplitFactor) + StringUtils.UNDERSCORE + Convert.ToString(beginY / this.mySplitFactor * this.mySplitFactor);
		}
	}
}
