/*
 * Base for element processors: GetResultingConfiguration runs the Configure, Validate, Process and
 * Cleanup hooks in that order, returns whatever configuration the hooks stored, then clears that
 * configuration and the environment. The environment is reset after each run, so Element must be
 * set again before every call; ProcessorFactory.GetProcessor does this.
 */
using System;
using translator.graphics.shapes.builders.configurations;

namespace translator.processors
{
	public abstract class Processor<E> where E : Environment
	{
		private ParsedElement myElement;
        protected IShapeBuilderConfiguration myResultingConfiguration;
		protected E myEnvironment;
		
        protected virtual void Configure() {}
        protected virtual void Validate() {}
        protected virtual void Process() {}
        protected virtual void Cleanup() {}
		
        public IShapeBuilderConfiguration GetResultingConfiguration()
		{
			Configure();
			Validate();
			Process();
			
                IShapeBuilderConfiguration config = myResultingConfiguration;
			myResultingConfiguration = null;
			Cleanup();
			
			myEnvironment = default(E);
			
			return config;
		}

        public ParsedElement Element
        {
            get { return myElement; }
            set { myElement = value; myEnvironment = (E)myElement.Environment; }
        }
        
        public IShapeBuilderConfiguration ResultingConfiguration
        {
            set { myResultingConfiguration = value; }
            get { return myResultingConfiguration; }
        }

		public E Environment{get{return myEnvironment;}}
	}
}
