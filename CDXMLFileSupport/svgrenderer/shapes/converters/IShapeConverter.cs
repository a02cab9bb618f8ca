using System.Xml;
using translator.graphics.shapes;

namespace svgrenderer.shapes.converters
{
	/// <summary>
	/// Interface to shape converters
	/// </summary>
	public interface IShapeConverter<T> where T : Shape
	{
		XmlDocument Document { set; }

		T Shape { set; }

		/// <summary>
		/// Takes no arguments; its inputs come only through the setters above.
		/// </summary>
		XmlElement Convert();
	}
}
