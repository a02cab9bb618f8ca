/*
 * A rectangle given by two corner points, kept in the base shape's point slots 0 and 1.
 */
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	public class Rectangle : Shape {

		public Rectangle() {
		}

		public Point BeginPoint {
			get {
				return GetPoint(0);
			}
			set {
				AddPoint(value, 0);
			}
		}

		public Point EndPoint {
			get {
				return GetPoint(1);
			}
			set {
				AddPoint(value, 1);
			}
		}
	}
}
