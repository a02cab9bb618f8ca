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
	public class bracketedgroup {
		private bracketattachment[] bracketattachmentField;
		private bracketedgroup[] bracketedgroup1Field;
		private string idField;
		private string bracketedObjectIDsField;
		private string bracketUsageField;
		private bool bracketUsageFieldSpecified;
		private string polymerRepeatPatternField;
		private bool polymerRepeatPatternFieldSpecified;
		private string polymerFlipTypeField;
		private bool polymerFlipTypeFieldSpecified;
		private string repeatCountField;
		private string componentOrderField;
		private string sRULabelField;
		[XmlElement("bracketattachment")]
		public bracketattachment[] bracketattachment {
			get {
				return this.bracketattachmentField;
			}
			set {
				this.bracketattachmentField = value;
			}
		}
		[XmlElement("bracketedgroup")]
		public bracketedgroup[] bracketedgroup1 {
			get {
				return this.bracketedgroup1Field;
			}
			set {
				this.bracketedgroup1Field = value;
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
		public string BracketedObjectIDs {
			get {
				return this.bracketedObjectIDsField;
			}
			set {
				this.bracketedObjectIDsField = value;
			}
		}
		[XmlAttribute]
		public string BracketUsage {
			get {
				return this.bracketUsageField;
			}
			set {
				this.bracketUsageField = value;
			}
		}

		[XmlIgnore]
		public bool BracketUsageSpecified {
			get {
				return this.bracketUsageFieldSpecified;
			}
			set {
				this.bracketUsageFieldSpecified = value;
			}
		}

		[XmlAttribute]
		public string PolymerRepeatPattern {
			get {
				return this.polymerRepeatPatternField;
			}
			set {
				this.polymerRepeatPatternField = value;
			}
		}

		[XmlIgnore]
		public bool PolymerRepeatPatternSpecified {
			get {
				return this.polymerRepeatPatternFieldSpecified;
			}
			set {
				this.polymerRepeatPatternFieldSpecified = value;
			}
		}

		[XmlAttribute]
		public string PolymerFlipType {
			get {
				return this.polymerFlipTypeField;
			}
			set {
				this.polymerFlipTypeField = value;
			}
		}

		[XmlIgnore]
		public bool PolymerFlipTypeSpecified {
			get {
				return this.polymerFlipTypeFieldSpecified;
			}
			set {
				this.polymerFlipTypeFieldSpecified = value;
			}
		}

		[XmlAttribute]
		public string RepeatCount {
			get {
				return this.repeatCountField;
			}
			set {
				this.repeatCountField = value;
			}
		}
		[XmlAttribute]
		public string ComponentOrder {
			get {
				return this.componentOrderField;
			}
			set {
				this.componentOrderField = value;
			}
		}
		[XmlAttribute]
		public string SRULabel {
			get {
				return this.sRULabelField;
			}
			set {
				this.sRULabelField = value;
			}
		}
	}
}
