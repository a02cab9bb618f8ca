/*
 * Names the three stroke corner styles: miter, round and bevel.
 */
# pragma warning disable 1591

namespace translator.graphics.shapes.builders.configurations
{
	
	
	public enum LineJoin
	{
		
		Miter,
		
		Round,
		
		Bevel,
	}
}
