using System;
using System.Collections.Generic;
using translator.cdxml;
using translator.graphics.shapes.builders.configurations;
using translator.utils;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Processes geometry elements (points, centroids, lines and planes built on atoms
	/// or on other geometry objects): lines and planes are drawn through their basis
	/// points, every other feature as a small cross at its position.
	/// </summary>
	public class GeometryProcessor<E> : DrawingAttributesProcessor<E> where E : Environment
	{
		/// <summary>
		/// Each arm of a point marker reaches one sixth of the bond length from the position in X
		/// and Y; a bond length of 30 gives arms from -5 to +5.
		/// </summary>
		private const double CROSS_SIZE_RATIO = 1D / 6;

		private List<Point> basisPoints;
		private Point position;

		protected override string TypeString
		{
			get { return null; }
		}

		protected override void Configure()
		{
			base.Configure();

			// Point-like types get an empty basis list, so Process draws either a cross or, when
			// no position can be found, nothing.
			if (IsPoint(Element))
			{
				position = GetPosition(Element);
				basisPoints = new List<Point>();
			}
			else
			{
				basisPoints = ResolveBasis(Element);
			}
		}

		protected override void Process()
		{
			CDXMLEnvironment e = (CDXMLEnvironment)(object)Environment;
			List<IShapeBuilderConfiguration> shapesList = new List<IShapeBuilderConfiguration>();

			if (position != null)
			{
				double size = e.BondLength * CROSS_SIZE_RATIO;
				shapesList.Add(new SegmentConfiguration(new Point(position.X - size, position.Y - size), new Point(position.X + size, position.Y + size)));
				shapesList.Add(new SegmentConfiguration(new Point(position.X - size, position.Y + size), new Point(position.X + size, position.Y - size)));
			}
			else if (basisPoints.Count == 2 || (basisPoints.Count > 2 && Element.GetAttribute("GeometryType").StartsWith("Line")))
			{
				shapesList.Add(new SegmentConfiguration(basisPoints[0], basisPoints[basisPoints.Count - 1]));
			}
			else if (basisPoints.Count > 2)
			{
				for (int i = 0; i < basisPoints.Count; i++)
				{
					// Planes with more than two points are drawn as a closed outline; the modulo
					// joins the last point back to the first.
					shapesList.Add(new SegmentConfiguration(basisPoints[i], basisPoints[(i + 1) % basisPoints.Count]));
				}
			}

			// With nothing to draw, ResultingConfiguration stays unset.
			if (shapesList.Count > 0)
			{
				CompositeShapeConfiguration csc = new CompositeShapeConfiguration("Geometry", shapesList);
				csc.Color = Color;
				csc.StrokeWidth = LineWidth;
				csc.ZOrder = ZOrder;
				ResultingConfiguration = csc;
			}
		}

		private bool IsPoint(ParsedElement geometry)
		{
			string type = geometry.GetAttribute("GeometryType");
			// Every type not starting with "Line" or "Plane" counts as a point.
			return !type.StartsWith("Line") && !type.StartsWith("Plane");
		}

		/// <summary>
		/// Position of a point-like geometry: the center of its bounding box,
		/// else the centroid of its basis points.
		/// </summary>
		private Point GetPosition(ParsedElement geometry)
		{
			if (geometry.HasAttribute("BoundingBox"))
			{
				List<Point> bounds = ParsePoints(geometry.GetAttribute("BoundingBox"), Element);
				return new Point((bounds[0].X + bounds[1].X) / 2, (bounds[0].Y + bounds[1].Y) / 2);
			}

			List<Point> points = ResolveBasis(geometry);
			if (points.Count == 0)
			{
				return null;
			}

			Point center = new Point(0, 0);
			foreach (Point p in points)
			{
				center.X += p.X / points.Count;
				center.Y += p.Y / points.Count;
			}
			return center;
		}

		/// <summary>
		/// Positions of the basis objects: atoms by their coordinates, point-like geometries
		/// by their position, lines and planes by their own basis points.
		/// </summary>
		private List<Point> ResolveBasis(ParsedElement geometry)
		{
			CDXMLEnvironment e = (CDXMLEnvironment)(object)Environment;
			List<Point> points = new List<Point>();

			foreach (string id in geometry.GetAttribute("BasisObject").Trim().Split(' '))
			{
				string coords = e.GetCoords(id);
				ParsedElement basisGeometry = e.GetGeometricPlaneObject(id);

				// An atom with the id is used before a geometry object with the same id; ids
				// matching neither are skipped.
				if (coords != null)
				{
					points.Add(ParseCoords(coords, Element));
				}
				else if (basisGeometry != null && IsPoint(basisGeometry))
				{
					Point p = GetPosition(basisGeometry);
					if (p != null)
					{
						points.Add(p);
					}
				}
				else if (basisGeometry != null)
				{
					// Lines and planes contribute their own basis points. Basis references must
					// not form a cycle, or this recursion does not end.
					points.AddRange(ResolveBasis(basisGeometry));
				}
			}
			return points;
		}

		protected override void Cleanup()
		{
			basisPoints = null;
			position = null;
			base.Cleanup();
		}
	}
}
