using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;


namespace translator.cdxml.dom {
	[Serializable()]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	[XmlRoot(Namespace = "", IsNullable = false)]
	[XmlType(AnonymousType = true)]
	public class plasmidmarker {
		private object[] itemsField;
		private string idField;
		private string displayNameField;
		private string markerOffsetField;
		private string persistentField;
		private string tagTypeField;
		private bool tagTypeFieldSpecified;
		private string nameField;
		private string valueField;
		public plasmidmarker() {
			this.persistentField = "yes";
		}
		[XmlElement("t", typeof(t))]
		[XmlElement("annotation", typeof(annotation))]
		[XmlElement("curve", typeof(curve))]
		[XmlElement("objecttag", typeof(objecttag))]
		public object[] Items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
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
		public string DisplayName {
			get {
				return this.displayNameField;
			}
			set {
				this.displayNameField = value;
			}
		}
		[XmlAttribute]
		public string MarkerOffset {
			get {
				return this.markerOffsetField;
			}
			set {
				this.markerOffsetField = value;
			}
		}
		[DefaultValue("yes")]
		[XmlAttribute]
		public string Persistent {
			get {
				return this.persistentField;
			}
			set {
				this.persistentField = value;
			}
		}
		[XmlAttribute]
		public string TagType {
			get {
				return this.tagTypeField;
			}
			set {
				this.tagTypeField = value;
			}
		}
		[XmlIgnore]
		public bool TagTypeSpecified {
			get {
				return this.tagTypeFieldSpecified;
			}
			set {
				this.tagTypeFieldSpecified = value;
			}
		}
		[XmlAttribute]
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		[XmlAttribute]
		public string Value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
