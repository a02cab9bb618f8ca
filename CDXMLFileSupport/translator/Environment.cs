/*
 * Abstract base holding a static instance slot, a string-keyed join-point map and a shadow ratio
 * taken from the domain configuration.
 */
using System.Collections.Generic;
using translator.domains;
using translator.utils;
using translator.utils.reaction;

namespace translator
{
    public abstract class Environment
    {
        protected static Environment myInstance;
        protected Dictionary<string, JoinPoint> myJoinPoints = new Dictionary<string, JoinPoint>();
        protected int myShadowRatio = 0;
        
        protected Environment(){}

        public virtual void CleanUpEnvironment()
        {

        }

        /// <summary>
        /// Needs a loaded configuration with a document-preferences element. int.Parse throws on a
        /// missing or non-integer shadowRatio, and ShadowRatio stays 0 until this call succeeds.
        /// </summary>
        public void SetPreferences(XMLDomainConfiguration domainConfiguration)
        {
            myShadowRatio = int.Parse(domainConfiguration.Configuration.documentPreferences.shadowRatio);
        }

        public int ShadowRatio
        {
            get { return myShadowRatio;  }
        }
    }
}
