# pragma warning disable 1591

namespace translator.graphics.shapes.builders.configurations
{
	
	
	public interface IShapeBuilderConfiguration
	{		
			string BuilderId { get; }
	}
}
