/*
 * Carries the two corner points for a rectangle; its builder id is RectangleBuilder's full type
 * name, so ShapeBuilderFactory creates a RectangleBuilder for it.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders.configurations {
	/// <summary>
	/// Summary description for RectangleConfiguration.
	/// </summary>
	public class RectangleConfiguration : BuilderConfiguration, IShapeBuilderConfiguration {

		private Point myBeginPoint;
		private Point myEndPoint;

		/// <summary>
		/// Corners are stored as given and copied unchanged into the Rectangle's point slots 0 and
		/// 1.
		/// </summary>
		public RectangleConfiguration(Point beginPoint, Point endPoint)
			: base(typeof(translator.graphics.shapes.builders.RectangleBuilder).FullName) {
			myBeginPoint = beginPoint;
			myEndPoint = endPoint;
		}

		public Point BeginPoint {
			get {
				return myBeginPoint;
			}
			set {
				myBeginPoint = value;
			}
		}

		public Point EndPoint {
			get {
				return myEndPoint;
			}
			set {
				myEndPoint = value;
			}
		}

	}

}
