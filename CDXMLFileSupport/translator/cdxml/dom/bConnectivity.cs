using System.Xml.Serialization;

namespace translator.cdxml.dom
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/CDXML")]
    public enum bConnectivity {
        
        /// <remarks/>
        Linear=0,
        
        /// <remarks/>
        Bridged=1,
        
        /// <remarks/>
        Staggered=2,
        
        /// <remarks/>
        Unspecified=3,
    }
}
