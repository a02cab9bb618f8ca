/*
 * Loads a domain configuration XML file, located through an environment variable, into the
 * generated serialisation classes. It then answers two questions: which parser names are listed,
 * and which domain verifiers belong to one parser, created by type name. The constructor opens the
 * file, and LoadConfiguration must run before GetParsers, GetVerifiers or Configuration return
 * anything useful.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using translator.domains.xml;

namespace translator.domains
{
    public class XMLDomainConfiguration : IDomainConfiguration
    {
        public const string DOMAIN_CONFIGURATION_PROPERTY_KEY = "translator.domain.DomainConfiguration";

        /// <summary>
        /// Static, so every construction overwrites it for all instances; it becomes null when the
        /// environment variable is not set.
        /// </summary>
        public static string theXmlPath = "";
        public const string FILE_CONFIGURATION_PATH = "file.configuration.path";
        public const string DTD_FILE_PATH = "dtd.file.path";
        private domainconfiguration myConfiguration;
        private StreamReader myXmlReader;
        private XmlSerializer myXmlSerializer;

        public XMLDomainConfiguration()
        {
            // With the variable unset no reader is opened, and LoadConfiguration then reports the
            // file as not found. With it set to a path that does not exist, StreamReader throws
            // here in the constructor.
            theXmlPath = System.Environment.GetEnvironmentVariable(FILE_CONFIGURATION_PATH);
            if (theXmlPath != null)
            {
                myXmlReader = new StreamReader(theXmlPath);
                myXmlSerializer = new XmlSerializer(typeof (domainconfiguration));
            }
        }

        /// <summary>
        /// This method loads a configuration file for the domain. This file indicates which are the
        /// parsers used and their domain verifiers.
        /// </summary>
        /// <exception cref="DomainConfigurationException">if the configuration file has invalid format</exception>
        public void LoadConfiguration()
        {
            if (myXmlReader == null)
            {
                throw new DomainConfigurationException("File configuration not found");
            }
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // A DOCTYPE in the file is parsed rather than rejected, and with no XmlResolver
                // any external DTD or entity it names is not fetched.
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                myConfiguration = (domainconfiguration) myXmlSerializer.Deserialize(XmlReader.Create(myXmlReader, settings));
            }
            catch (Exception exception)
            {
                // Any parse or deserialisation error ends up here; its full text, stack trace
                // included, becomes the message rather than an inner exception.
                throw new DomainConfigurationException(exception.ToString());
            }
        }


        /// <summary>
        /// Returns all the translator parser supported in a given domain.
        /// </summary>
        /// <returns></returns>
        public List<string> GetParsers()
        {
            // Returns parser names in file order. Before LoadConfiguration runs, myConfiguration
            // is null and this throws NullReferenceException.
            List<string> parsers = new List<string>();
            foreach (parser parser in myConfiguration.parser)
            {
                parsers.Add(parser.name);
            }
            return parsers;
        }

        /// <summary>
        /// Returns all the domain verifier supported by a parser in a given domain
        /// </summary>
        /// <param name="parserName"></param>
        /// <returns></returns>
        public List<IDomainVerifier> GetVerifiers(string parserName)
        {
            try
            {
                List<IDomainVerifier> supportedVerifiers = new List<IDomainVerifier>();
                foreach (parser parser in myConfiguration.parser)
                {
                    // Only the first parser with this exact name is used: the break skips any
                    // later duplicates, and an unknown name yields an empty list.
                    if (parser.name == parserName)
                    {
                        foreach (domainverifier verifierName in parser.domainverifier)
                        {
                            try
                            {
                                // Each name must be a type in the CDXMLFileSupport assembly that
                                // implements IDomainVerifier. A verifier that fails to load or
                                // cast is printed to the console and left out, so the list can be
                                // shorter than the file's entries.
                                IDomainVerifier verifier =
                                    (IDomainVerifier)Activator.CreateInstance("CDXMLFileSupport", verifierName.name).Unwrap();
                                supportedVerifiers.Add(verifier);
                            }
                            catch (Exception exception)
                            {
                                Console.WriteLine(exception.ToString());
                            }      
                        }
                        break;
                    }
                }
                return supportedVerifiers;
            }
            catch (Exception exception)
            {
                throw new DomainConfigurationException(exception.ToString());
            }    
        }

        public domainconfiguration Configuration
        {
            get  { return myConfiguration; }
        }
    }
}
