/*
 * Loads a configuration that names parsers and gives, for each parser name, the verifiers that
 * apply to it.
 */
# pragma warning disable 1591

namespace translator.domains
{
	using System.Collections.Generic;
	using translator.sources;
	
	
	public interface IDomainConfiguration
	{		
			List<string> GetParsers();		
			List<IDomainVerifier> GetVerifiers(string parserName);		
			void LoadConfiguration();
	}
}
