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
	public class chemicalproperty {
		private string idField;
		private string nameField;
		private string chemicalPropertyTypeField;
		private string chemicalPropertyDisplayIDField;
		private string chemicalPropertyIsActiveField;
		private string positioningTypeField;
		private string positioningAngleField;
		private string positioningOffsetField;
		private string basisObjectsField;

		public chemicalproperty() {
			this.chemicalPropertyIsActiveField = "no";
			this.positioningTypeField = "auto";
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
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		[XmlAttribute]
		public string ChemicalPropertyType {
			get {
				return this.chemicalPropertyTypeField;
			}
			set {
				this.chemicalPropertyTypeField = value;
			}
		}
		[XmlAttribute]
		public string ChemicalPropertyDisplayID {
			get {
				return this.chemicalPropertyDisplayIDField;
			}
			set {
				this.chemicalPropertyDisplayIDField = value;
			}
		}
		[XmlAttribute]
		public string ChemicalPropertyIsActive {
			get {
				return this.chemicalPropertyIsActiveField;
			}
			set {
				this.chemicalPropertyIsActiveField = value;
			}
		}
		[XmlAttribute]
		public string PositioningType {
			get {
				return this.positioningTypeField;
			}
			set {
				this.positioningTypeField = value;
			}
		}
		[XmlAttribute]
		public string PositioningAngle {
			get {
				return this.positioningAngleField;
			}
			set {
				this.positioningAngleField = value;
			}
		}
		[XmlAttribute]
		public string PositioningOffset {
			get {
				return this.positioningOffsetField;
			}
			set {
				this.positioningOffsetField = value;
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
	}
}
