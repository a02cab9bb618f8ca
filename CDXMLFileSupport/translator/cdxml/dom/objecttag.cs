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
	public class objecttag {
		private t[] tField;
		private string nameField;
		private string valueField;
		private string displayNameField;
		private string persistentField;
		private string positioningTypeField;
		private string positioningAngleField;
		private string positioningOffsetField;
		private string trackingField;
		private string tagTypeField;
		private bool tagTypeSpecifiedField;
		[XmlElement("t")]
		public t[] t { get { return this.tField; } set { this.tField = value; } }
		[XmlAttribute]
		public string Name { get { return this.nameField; } set { this.nameField = value; } }
		[XmlAttribute]
		public string Value { get { return this.valueField; } set { this.valueField = value; } }
		[XmlAttribute]
		public string DisplayName { get { return this.displayNameField; } set { this.displayNameField = value; } }
		[XmlAttribute]
		public string Persistent { get { return this.persistentField; } set { this.persistentField = value; } }
		[XmlAttribute]
		public string PositioningType { get { return this.positioningTypeField; } set { this.positioningTypeField = value; } }
		[XmlAttribute]
		public string PositioningAngle { get { return this.positioningAngleField; } set { this.positioningAngleField = value; } }
		[XmlAttribute]
		public string PositioningOffset { get { return this.positioningOffsetField; } set { this.positioningOffsetField = value; } }
		[XmlAttribute]
		public string Tracking { get { return this.trackingField; } set { this.trackingField = value; } }
		[XmlAttribute]
		public string TagType { get { return this.tagTypeField; } set { this.tagTypeField = value; } }
		[XmlIgnore]
		public bool TagTypeSpecified { get { return this.tagTypeSpecifiedField; } set { this.tagTypeSpecifiedField = value; } }
	}
}
