using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace translator.domains.xml
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(TypeName="domain-configuration")]
    [XmlRootAttribute("domain-configuration", Namespace="", IsNullable=false)]
    public class domainconfiguration {
    
        private parser[] parserField;
    
        private documentPreferences documentPreferencesField;

        [XmlElementAttribute("parser")]
        public parser[] parser {
            get {
                return this.parserField;
            }
            set {
                this.parserField = value;
            }
        }
    
        [XmlElementAttribute("document-preferences")]
        public documentPreferences documentPreferences {
            get {
                return this.documentPreferencesField;
            }
            set {
                this.documentPreferencesField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class parser {
    
        private domainverifier[] domainverifierField;
    
        private string nameField;
    
        [XmlElementAttribute("domain-verifier")]
        public domainverifier[] domainverifier {
            get {
                return this.domainverifierField;
            }
            set {
                this.domainverifierField = value;
            }
        }
    
        [XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }


    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(TypeName="domain-preferences")]
    public class documentPreferences {
    
        private string shadowRatioField;

        [XmlAttributeAttribute()]
        public string shadowRatio {
            get {
                return this.shadowRatioField;
            }
            set {
                this.shadowRatioField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(TypeName="domain-verifier")]
    public class domainverifier {
    
        private string nameField;

        [XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
