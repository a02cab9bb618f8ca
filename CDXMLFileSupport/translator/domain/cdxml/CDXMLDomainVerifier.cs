/*
 * Decides whether a source can be handled as CDXML. Files qualify by their name suffix, streams
 * are accepted without inspection, and any other kind of source is rejected.
 */
using System;
using translator.sources;

namespace translator.domain.cdxml
{    
    public class CDXMLDomainVerifier : translator.domains.IDomainVerifier
    {
        public CDXMLDomainVerifier()
        {            
        }
       
        public bool IsDomainSupported(ISource sourceToParse)
        {
            bool supported = false;
            if (sourceToParse is translator.sources.impl.FileImpl)
            {
                translator.sources.impl.FileImpl file = (translator.sources.impl.FileImpl) sourceToParse;
                // The suffix check is case-sensitive and has no dot, so "a.cdxml" and "a.CDXML"
                // pass, "a.Cdxml" fails, and "xcdxml" passes.
                if (file.Name.EndsWith("cdxml") || file.Name.EndsWith("CDXML"))
                {
                    supported = true;
                }
                else
                {
                    supported = false;
                }
            }
            else if (sourceToParse is translator.sources.impl.StreamImpl)
            {
                supported = true;
            }
            return supported;
        }
     
    }
}
