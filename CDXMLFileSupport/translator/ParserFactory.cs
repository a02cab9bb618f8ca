using System;
using translator.domains;
using translator.sources;

namespace translator
{
	/// <summary>
	/// A singleton class used to create instances of parsers for a given source.
	/// The class relies on the DomainConfiguration instance to retrieve the supported
	/// domains and parsers. 
	/// </summary>
	public sealed class ParserFactory
	{
		private static ParserFactory myInstance;
		private IDomainConfiguration myDomainConfiguration;
		
		/// <summary>
		/// Private constructor to hide the public one.
		/// </summary>
		private ParserFactory()
		{
		}
		
		/// <summary>
		/// Static constructor.
		/// Allocates the unique instance of this class and loads the domain's
		/// configuration named in the environment.
		/// </summary>
		static ParserFactory()
		{
			try
			{
				// allocate the unique instance.
				myInstance = new ParserFactory();
				
				// load the configuration store specified in the environment.
                string configurationStore = System.Environment.GetEnvironmentVariable("translator.domain.DomainConfiguration");
                // The environment variable must name a type that Type.GetType can resolve. If it
                // is unset, GetType receives null and throws.
                IDomainConfiguration domainConfiguration = (IDomainConfiguration)Activator.CreateInstance(Type.GetType(configurationStore));
                domainConfiguration.LoadConfiguration();
				// The configuration is attached only after LoadConfiguration succeeds, so a
				// half-loaded store is never visible through Instance.
				myInstance.DomainConfiguration = domainConfiguration;
			}
			catch (System.Exception e)
			{
				// Throwing from a static constructor leaves the type unusable for the rest of the
				// process. Every later access to ParserFactory then throws
				// TypeInitializationException.
				throw new DomainConfigurationException(e.ToString());
			}
		}
		
		
		/// <summary>
		/// Returns an initialized parser instance.
		/// Note that if the source is a file, it must be open in read mode
		/// before being passed along to this method.
		/// </summary>
		/// <param name="source">Input source (file).</param>
        public IParser GetParser(ISource source)
		{
			// The loops do not stop at the first match. Each verifier that accepts the source
			// creates a new parser and replaces the previous one, so the last match in
			// configuration order wins.
			IParser chosenParser = null;
			try
			{
				// go through the existing parsers
                foreach (string parserName in myDomainConfiguration.GetParsers())
				{
					// get the verifiers we have for a given parser
                    foreach (IDomainVerifier verifier in myDomainConfiguration.GetVerifiers(parserName))
					{
						// verify
                        if (verifier.IsDomainSupported(source))
						{
							// we found our parser
							// Note: we use the file parser throughout no matter
							// whether the source is a file or a stream itself.
                            chosenParser = (IParser)Activator.CreateInstance("CDXMLFileSupport", parserName).Unwrap();

                            // parserName must be a full type name inside the CDXMLFileSupport
                            // assembly, and that type must have a public parameterless
                            // constructor.
                            chosenParser.Source = source;
						}
					}
				}
			}
			catch (System.Exception e)
			{
				// Every failure, including a parser that cannot be created, is reported as
				// DomainConfigurationException. Only the text of the original exception is kept.
				throw new DomainConfigurationException(e.ToString());
			}
            // report error if no domain found
            if (chosenParser == null)
                throw new DomainNotSupportedException("Unsupported file format.");
			
			return chosenParser;
		}
		
		#region Properties
		
		public static ParserFactory Instance
		{
			get{return myInstance;}
		}
		
		public IDomainConfiguration DomainConfiguration
		{
			get{return myDomainConfiguration;}
			set{myDomainConfiguration = value;}
		}
		#endregion
	}
}
