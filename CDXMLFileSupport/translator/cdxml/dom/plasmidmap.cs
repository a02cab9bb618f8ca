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
	public class plasmidmap {
		private object[] itemsField;
		private string idField;
		private string pField;
		private string supersededByField;
		private string visibleField;
		private string colorField;
		private string fgRGBAField;
		private string bgRGBAField;
		private string zField;
		private string boundingBoxField;
		private string boldWidthField;
		private string lineWidthField;
		private string labelFontField;
		private string labelSizeField;
		private string labelFaceField;
		private string marginWidthField;
		private string numberBasePairsField;
		private string ringRadiusField;
		public plasmidmap() {
			this.visibleField = "yes";
		}
		[XmlElement("t", typeof(t))]
		[XmlElement("annotation", typeof(annotation))]
		[XmlElement("objecttag", typeof(objecttag))]
		[XmlElement("graphic", typeof(graphic))]
		[XmlElement("plasmidmarker", typeof(plasmidmarker))]
		[XmlElement("plasmidregion", typeof(plasmidregion))]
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
		public string p {
			get {
				return this.pField;
			}
			set {
				this.pField = value;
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
		[DefaultValue("yes")]
		[XmlAttribute]
		public string Visible {
			get {
				return this.visibleField;
			}
			set {
				this.visibleField = value;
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
		public string bgRGBA {
			get {
				return this.bgRGBAField;
			}
			set {
				this.bgRGBAField = value;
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
		[XmlAttribute]
		public string BoldWidth {
			get {
				return this.boldWidthField;
			}
			set {
				this.boldWidthField = value;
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
		public string LabelFont {
			get {
				return this.labelFontField;
			}
			set {
				this.labelFontField = value;
			}
		}
		[XmlAttribute]
		public string LabelSize {
			get {
				return this.labelSizeField;
			}
			set {
				this.labelSizeField = value;
			}
		}
		[XmlAttribute]
		public string LabelFace {
			get {
				return this.labelFaceField;
			}
			set {
				this.labelFaceField = value;
			}
		}
		[XmlAttribute]
		public string MarginWidth {
			get {
				return this.marginWidthField;
			}
			set {
				this.marginWidthField = value;
			}
		}
		[XmlAttribute]
		public string NumberBasePairs {
			get {
				return this.numberBasePairsField;
			}
			set {
				this.numberBasePairsField = value;
			}
		}
		[XmlAttribute]
		public string RingRadius {
			get {
				return this.ringRadiusField;
			}
			set {
				this.ringRadiusField = value;
			}
		}
	}
}
