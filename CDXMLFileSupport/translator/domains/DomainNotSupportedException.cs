/*
 * Translator exception for a domain the translator does not support; it adds only its two
 * constructors.
 */
namespace translator.domains
{
    public class DomainNotSupportedException : TranslatorException
    {
        public DomainNotSupportedException()
        {
            
        }

        public DomainNotSupportedException(string message):base(message)
        {
            
        }
    }
}
