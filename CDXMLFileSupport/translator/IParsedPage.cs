/*
 * Extends a parsed element with two corner coordinates that bound a page.
 */
# pragma warning disable 1591

namespace translator
{
	
	
	public interface IParsedPage : IParsedObject
	{
			double X1 { get; set; }
			double Y1 { get; set; }
			double X2 { get; set; }
			double Y2 { get; set; }
	}
}
