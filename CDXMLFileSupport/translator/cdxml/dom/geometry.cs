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
	public class geometry {
		private object[] itemsField;
		private string idField;
		private string supersededByField;
		private string colorField;
		private string fgRGBAField;
		private string nameField;
		private string lineWidthField;
		private string geometricFeatureField;
		private string relationValueField;
		private string basisObjectsField;
		private string zField;
		private string boundingBoxField;

		public geometry() {
			this.geometricFeatureField = "Unknown";
		}
		[XmlElement("annotation", typeof(annotation))]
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
		public string SupersededBy {
			get {
				return this.supersededByField;
			}
			set {
				this.supersededByField = value;
			}
		}
		[XmlAttribute]
		public string color {
			get {
				return this.colorField;
			}
			set {
				this.colorField = value;
			}
		}
		[XmlAttribute]
		public string fgRGBA {
			get {
				return this.fgRGBAField;
			}
			set {
				this.fgRGBAField = value;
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
		public string LineWidth {
			get {
				return this.lineWidthField;
			}
			set {
				this.lineWidthField = value;
			}
		}
		[XmlAttribute]
		public string GeometricFeature {
			get {
				return this.geometricFeatureField;
			}
			set {
				this.geometricFeatureField = value;
			}
		}
		[XmlAttribute]
		public string RelationValue {
			get {
				return this.relationValueField;
			}
			set {
				this.relationValueField = value;
			}
		}
		[XmlAttribute]
		public string BasisObjects {
			get {
				return this.basisObjectsField;
			}
			set {
				this.basisObjectsField = value;
			}
		}
		[XmlAttribute]
		public string Z {
			get {
				return this.zField;
			}
			set {
				this.zField = value;
			}
		}
		[XmlAttribute]
		public string BoundingBox {
			get {
				return this.boundingBoxField;
			}
			set {
				this.boundingBoxField = value;
			}
		}
	}
}
