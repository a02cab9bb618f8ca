/*
 * Parser contract with a write-only source, an argument-free Parse step, and read-only access to
 * the parsed structure, processor factory and document properties.
 */
# pragma warning disable 1591

namespace translator
{
	using translator.cddom;
	using translator.cddom.properties;
	using translator.processors;
	using translator.sources;
	
	
	public interface IParser
	{		
			void Parse();	
			ParsedStructure ParsedStructure { get; }	
			ProcessorFactory ProcessorFactory { get; }	
			DocumentProperties DocumentProperties { get; }	
			ISource Source { set; }
	}
}
