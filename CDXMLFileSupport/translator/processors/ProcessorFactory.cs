/*
 * Maps element names to processor instances. Each name has one shared processor, so GetProcessor
 * hands out the same object for every element of that name after pointing it at the current
 * element.
 */
using System;
using System.Collections.Generic;

namespace translator.processors
{
    public abstract class ProcessorFactory
    {
        private Dictionary<string, Processor<Environment>> myProcessors = new Dictionary<string, Processor<Environment>>();

        public ProcessorFactory()
        {
        }

        public virtual Processor<Environment> GetProcessor(ParsedElement element)
        {
            // The dictionary indexer throws KeyNotFoundException when no processor is registered
            // under the element's name.
            Processor<Environment> p = myProcessors[element.Name];
            p.Element = element;
            return p;
        }

        public virtual void AddProcessor(string parsedElementName, Processor<Environment> newProcessor)
        {
            if (myProcessors.Count > 0)
            {
                if (myProcessors.ContainsKey(parsedElementName))
                {
                    throw new ProcessorException("A processor already exists for this parsed element");
                }
            }
            myProcessors.Add(parsedElementName, newProcessor);
        }
    }
}
