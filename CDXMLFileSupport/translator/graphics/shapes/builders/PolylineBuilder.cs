using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders {
	/// <summary>
	/// Summary description for PolylineBuilder.
	/// </summary>
	public class PolylineBuilder {

		/// <summary>
		/// Does not derive from ShapeBuilder and takes no configuration.
		/// </summary>
		public PolylineBuilder() {
		}

	}
}
