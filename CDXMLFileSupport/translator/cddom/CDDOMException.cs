/*
 * Raised when the document model gets invalid input, such as a null page, layer or content.
 */
using System;

namespace translator.cddom
{
    [Serializable]
    public class CDDOMException : TranslatorException
    {
        public CDDOMException()
        {
            
        }

        public CDDOMException(string message) : base(message)
        {
            
        }
    }
}
