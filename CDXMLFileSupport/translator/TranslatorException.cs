/*
 * Base exception for translator failures; document-model and domain-configuration errors derive
 * from it, so one catch of this type covers them.
 */
using System;

namespace translator
{
    [Serializable]
    public class TranslatorException : Exception
    {
        public TranslatorException()
        {

        }

        public TranslatorException(string message) : base(message)
        {
           
        }

        public TranslatorException(string message, Exception cause) : base(message,cause)
        {
            
        }
    }
}
