/*
 * Exception for processor errors, such as registering a second processor for one element name.
 */
using System;

namespace translator.processors
{
    public class ProcessorException : TranslatorException
    {
        public ProcessorException() : base() { }
        public ProcessorException(System.String message) : base(message) { }
    }
}
