/*
 * Lists the curve styles, such as arrows at either end, dashing, filling, shading and doubling, as
 * named enum values.
 */
# pragma warning disable 1591

namespace TranslationEngine.translator.graphics
{
	
	
	public enum CurveType
	{
		
		Closed,
		
		Dashed,
		
		Bold,
		
		ArrowAtEnd,
		
		ArrowAtStart,
		
		HalfArrowAtEnd,
		
		HalfArrowAtStart,
		
		Filled,
		
		Shaded,
		
		Doubled,
		
		Plain,
	}
}
