/*
 * Empty type with no data; not an IShapeBuilderConfiguration, so ShapeBuilderFactory cannot take
 * it.
 */
using translator.cddom;
using translator.utils;
using translator.graphics.shapes.builders.configurations;

namespace translator.graphics.shapes.builders.configurations {
	/// <summary>
	/// Summary description for PolylineConfiguration.
	/// </summary>
	public class PolylineConfiguration {

		public PolylineConfiguration() {
		}

	}
}
