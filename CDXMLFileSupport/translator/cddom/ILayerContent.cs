/*
 * Comparable content that belongs to a layer and has a drawing order.
 */
# pragma warning disable 1591

namespace translator.cddom
{
	using System;
	
	
	public interface ILayerContent : IComparable
	{		
			Layer Layer { get; set; }		
			int ZOrder { get; set; }
	}
}
