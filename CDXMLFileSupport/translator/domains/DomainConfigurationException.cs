/*
 * Raised when the domain configuration file is not found or cannot be parsed, or when verifier
 * lookup fails.
 */
using System;

namespace translator.domains
{
    [Serializable]
    public class DomainConfigurationException : TranslatorException
    {
        public DomainConfigurationException()
        {
        }

        public DomainConfigurationException(string message) : base(message)
        {
        }
    }
}
