/*
 * Extends the quadratic curve with a second control point kept in point slot 3, after the first
 * control point in slot 2.
 */
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	/// <summary>
	/// Summary description for CubicCurve.
	/// </summary>
	public class CubicCurve : QuadraticCurve {

		public CubicCurve() {
		}

		public Point ControlPoint2 {
			get {
				return GetPoint(3);
			}
			set {
				AddPoint(value, 3);
			}
		}
	}
}
