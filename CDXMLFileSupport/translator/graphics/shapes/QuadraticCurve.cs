/*
 * A segment with one control point kept in point slot 2; CubicCurve adds a second one in slot 3.
 */
using translator.cddom.properties;
using translator.utils;

namespace translator.graphics.shapes {
	/// <summary>
	/// Summary description for QuadraticCurve.
	/// </summary>
	public class QuadraticCurve : Segment, ICurve {

		public QuadraticCurve() {
		}

		public Point ControlPoint {
			get {
				return GetPoint(2);
			}
			set {
				AddPoint(value, 2);
			}
		}
	}
}
