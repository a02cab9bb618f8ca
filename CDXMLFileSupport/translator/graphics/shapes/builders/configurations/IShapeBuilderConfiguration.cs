# pragma warning disable 1591

namespace translator.graphics.shapes.builders.configurations
{
	
	
	public interface IShapeBuilderConfiguration
	{		
			string BuilderId { get; }

			// set by the processors through this interface; BuilderConfiguration holds them
			bool IsFill { get; set; }

			translator.graphics.Color Color { get; set; }

			/// <summary>
			/// Processors copy their z-order here, as AlternativeGroupProcessor and ArcProcessor
			/// do.
			/// </summary>
			int ZOrder { get; set; }

			double StrokeWidth { get; set; }
	}
}
