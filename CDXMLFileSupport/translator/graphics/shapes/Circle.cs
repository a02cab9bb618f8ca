/*
 * A circle kept as a centre point in the base shape's point slot 0 and a radius, with bounds
 * padded by the stroke width.
 */
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	public class Circle : Shape {

		private double myRadius;

		public Circle() {
		}

		public override BoundingBox GetBoundingBox() {
			double minX = Center.X - Radius;
			double minY = Center.Y - Radius;
			double maxX = Center.X + Radius;
			double maxY = Center.Y + Radius;
			// Pads by the full StrokeWidth on each side: centre (10,20), radius 5 and stroke 1
			// give corner (4,14) and a 12 by 12 box.
			return new BoundingBox(new Point(minX - StrokeWidth, minY - StrokeWidth),
					maxX - minX + StrokeWidth * 2, maxY - minY + StrokeWidth * 2);
		}

		public Point Center {
			get {
				return GetPoint(0);
			}
			set {
				AddPoint(value, 0);
			}
		}

		public double Radius {
			get {
				return myRadius;
			}
			set {
				myRadius = value;
			}
		}
	}
}
