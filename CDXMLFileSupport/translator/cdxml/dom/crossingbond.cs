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
	public class crossingbond {
		private string idField;
		private string bondIDField;
		private string innerAtomIDField;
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
		public string BondID {
			get {
				return this.bondIDField;
			}
			set {
				this.bondIDField = value;
			}
		}
		[XmlAttribute]
		public string InnerAtomID {
			get {
				return this.innerAtomIDField;
			}
			set {
				this.innerAtomIDField = value;
			}
		}
	}
}
