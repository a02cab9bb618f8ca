using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;


namespace translator.cdxml.dom {
	[Serializable()]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	[XmlRoot(Namespace = "", IsNullable = false)]
	[XmlType(AnonymousType = true)]
	public class crossreference {
		private t[] tField;
		private string crossReferenceContainerField;
		private string crossReferenceDocumentField;
		private string crossReferenceIdentifierField;
		private string crossReferenceSequenceField;
		[XmlElement("t")]
		public t[] t {
			get {
				return this.tField;
			}
			set {
				this.tField = value;
			}
		}
		[XmlAttribute]
		public string CrossReferenceContainer {
			get {
				return this.crossReferenceContainerField;
			}
			set {
				this.crossReferenceContainerField = value;
			}
		}
		[XmlAttribute]
		public string CrossReferenceDocument {
			get {
				return this.crossReferenceDocumentField;
			}
			set {
				this.crossReferenceDocumentField = value;
			}
		}
		[XmlAttribute]
		public string CrossReferenceIdentifier {
			get {
				return this.crossReferenceIdentifierField;
			}
			set {
				this.crossReferenceIdentifierField = value;
			}
		}
		[XmlAttribute]
		public string CrossReferenceSequence {
			get {
				return this.crossReferenceSequenceField;
			}
			set {
				this.crossReferenceSequenceField = value;
			}
		}
	}
}
