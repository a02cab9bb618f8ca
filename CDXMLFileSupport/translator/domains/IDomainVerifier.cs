/*
 * Decides whether a given source belongs to a supported domain.
 */
# pragma warning disable 1591

namespace translator.domains
{
	using translator.sources;
	
	
	public interface IDomainVerifier
	{		
			bool IsDomainSupported(ISource source);
	}
}
