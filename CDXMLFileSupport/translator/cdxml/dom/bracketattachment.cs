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
	public class bracketattachment {
		private crossingbond[] crossingbondField;
		private string idField;
		private string graphicIDField;
		[XmlElement("crossingbond")]
		public crossingbond[] crossingbond {
			get {
				return this.crossingbondField;
			}
			set {
				this.crossingbondField = value;
			}
		}
		[XmlAttribute]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		[XmlAttribute]
		public string GraphicID {
			get {
				return this.graphicIDField;
			}
			set {
				this.graphicIDField = value;
			}
		}
	}
}
