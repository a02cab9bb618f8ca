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
	public class t {
		private object[] itemsField;
		private string idField;
		private string pField;
		private string zField;
		private string boundingBoxField;
		private string colorField;
		private string fgRGBAField;
		private string visibleField;
		private string justificationField;
		private string labelAlignmentField;
		private string lineHeightField;
		private string captionLineHeightField;
		private string lineStartsField;
		private string rotationAngleField;
		public t() {
			this.visibleField = "yes";
			this.justificationField = "Left";
		}
		[XmlElement("s", typeof(s))]
		public object[] Items { get { return this.itemsField; } set { this.itemsField = value; } }
		[XmlAttribute]
		public string id { get { return this.idField; } set { this.idField = value; } }
		[XmlAttribute]
		public string p { get { return this.pField; } set { this.pField = value; } }
		[XmlAttribute]
		public string Z { get { return this.zField; } set { this.zField = value; } }
		[XmlAttribute]
		public string BoundingBox { get { return this.boundingBoxField; } set { this.boundingBoxField = value; } }
		[XmlAttribute]
		public string color { get { return this.colorField; } set { this.colorField = value; } }
		[XmlAttribute]
		public string fgRGBA { get { return this.fgRGBAField; } set { this.fgRGBAField = value; } }
		[DefaultValue("yes")]
		[XmlAttribute]
		public string Visible { get { return this.visibleField; } set { this.visibleField = value; } }
		[DefaultValue("Left")]
		[XmlAttribute]
		public string Justification { get { return this.justificationField; } set { this.justificationField = value; } }
		[XmlAttribute]
		public string LabelAlignment { get { return this.labelAlignmentField; } set { this.labelAlignmentField = value; } }
		[XmlAttribute]
		public string LineHeight { get { return this.lineHeightField; } set { this.lineHeightField = value; } }
		[XmlAttribute]
		public string CaptionLineHeight { get { return this.captionLineHeightField; } set { this.captionLineHeightField = value; } }
		[XmlAttribute]
		public string LineStarts { get { return this.lineStartsField; } set { this.lineStartsField = value; } }
		[XmlAttribute]
		public string RotationAngle { get { return this.rotationAngleField; } set { this.rotationAngleField = value; } }
	}
}
