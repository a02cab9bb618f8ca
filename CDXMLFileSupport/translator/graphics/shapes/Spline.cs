/*
 * A path made of segment shapes held as composite children, with path-wide settings: fill rule,
 * whether the path is closed, a scale, a translation by MoveX and MoveY with its flag, and the
 * line join. SplineBuilder sets each of these from a SplineConfiguration after building the
 * segments.
 */
using translator.cddom.properties;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes {
	/// <summary>
	/// Represents the Spline.
	/// Spline is the composite shape containing a set of segments.
	/// </summary>
	public class Spline : CompositeShape {

		private FillRule myFillRule;

		private bool myIsClosed;

		/// <summary>
		/// Zero unless set, as for every numeric field here.
		/// </summary>
		private double myScale;

		private bool myIsTranslate;

		private double myMoveX;

		private double myMoveY;

		private LineJoin myLineJoin;

		public Spline() {
		}

		public FillRule FillRule {
			get {
				return myFillRule;
			}
			set {
				myFillRule = value;
			}
		}

		public bool IsClosed {
			get {
				return myIsClosed;
			}
			set {
				myIsClosed = value;
			}
		}

		public double Scale {
			get {
				return myScale;
			}
			set {
				myScale = value;
			}
		}

		public bool IsTranslate {
			get {
				return myIsTranslate;
			}
			set {
				myIsTranslate = value;
			}
		}

		public double MoveX {
			get {
				return myMoveX;
			}
			set {
				myMoveX = value;
			}
		}

		public double MoveY {
			get {
				return myMoveY;
			}
			set {
				myMoveY = value;
			}
		}

		public LineJoin LineJoin {
			get {
				return myLineJoin;
			}
			set {
				myLineJoin = value;
			}
		}
	}
}
