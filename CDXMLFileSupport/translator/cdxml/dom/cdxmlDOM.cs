namespace translator.cdxml.dom {
    using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class graphic {
		
		private object[] itemsField;
		
		private string idField;
		
		private string supersededByField;
		
		private string colorField;
		
		private string fgRGBAField;
		
		private string bgRGBAField;
		
		private string zField;
		
		private string boundingBoxField;
		
		private string graphicTypeField;
		
		private string lineTypeField;
		
		private bool lineTypeFieldSpecified;
		
		private string arrowTypeField;
		
		private bool arrowTypeFieldSpecified;
		
		private string bracketTypeField;
		
		private bool bracketTypeFieldSpecified;
		
		private string rectangleTypeField;
		
		private string ovalTypeField;
		
		private string orbitalTypeField;
		
		private bool orbitalTypeFieldSpecified;
		
		private string symbolTypeField;
		
		private bool symbolTypeFieldSpecified;
		
		private string frameTypeField;
		
		private string headSizeField;
		
		private string lipSizeField;
		
		private string angularSizeField;
		
		private string ignoreWarningsField;
		
		private string warningField;
		
		private string visibleField;
		
		private string boldWidthField;
		
		private string lineWidthField;
		
		private string captionFontField;
		
		private string captionSizeField;
		
		private string captionFaceField;
		
		private string bracketUsageField;
		
		private bool bracketUsageFieldSpecified;
		
		private string polymerRepeatPatternField;
		
		private bool polymerRepeatPatternFieldSpecified;
		
		private string polymerFlipTypeField;
		
		private bool polymerFlipTypeFieldSpecified;
		
		private string head3DField;
		
		private string tail3DField;
		
		private string center3DField;
		
		private string majorAxisEnd3DField;
		
		private string minorAxisEnd3DField;
		
		private string shadowSizeField;
		
		private string cornerRadiusField;
		
		private string fadePercentField;
		
		private string hashSpacingField;

		public graphic() {
			this.graphicTypeField = "Undefined";
			this.ignoreWarningsField = "no";
			this.visibleField = "yes";
		}
		
		[System.Xml.Serialization.XmlElementAttribute("annotation", typeof(annotation))]
		[System.Xml.Serialization.XmlElementAttribute("t", typeof(t))]
		[System.Xml.Serialization.XmlElementAttribute("objecttag", typeof(objecttag))]
		[System.Xml.Serialization.XmlElementAttribute("represent", typeof(represent))]
		public object[] Items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SupersededBy {
			get {
				return this.supersededByField;
			}
			set {
				this.supersededByField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string color {
			get {
				return this.colorField;
			}
			set {
				this.colorField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string fgRGBA {
			get {
				return this.fgRGBAField;
			}
			set {
				this.fgRGBAField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string bgRGBA {
			get {
				return this.bgRGBAField;
			}
			set {
				this.bgRGBAField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Z {
			get {
				return this.zField;
			}
			set {
				this.zField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BoundingBox {
			get {
				return this.boundingBoxField;
			}
			set {
				this.boundingBoxField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string GraphicType {
			get {
				return this.graphicTypeField;
			}
			set {
				this.graphicTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LineType {
			get {
				return this.lineTypeField;
			}
			set {
				this.lineTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool LineTypeSpecified {
			get {
				return this.lineTypeFieldSpecified;
			}
			set {
				this.lineTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ArrowType {
			get {
				return this.arrowTypeField;
			}
			set {
				this.arrowTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ArrowTypeSpecified {
			get {
				return this.arrowTypeFieldSpecified;
			}
			set {
				this.arrowTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BracketType {
			get {
				return this.bracketTypeField;
			}
			set {
				this.bracketTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool BracketTypeSpecified {
			get {
				return this.bracketTypeFieldSpecified;
			}
			set {
				this.bracketTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RectangleType {
			get {
				return this.rectangleTypeField;
			}
			set {
				this.rectangleTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string OvalType {
			get {
				return this.ovalTypeField;
			}
			set {
				this.ovalTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string OrbitalType {
			get {
				return this.orbitalTypeField;
			}
			set {
				this.orbitalTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool OrbitalTypeSpecified {
			get {
				return this.orbitalTypeFieldSpecified;
			}
			set {
				this.orbitalTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SymbolType {
			get {
				return this.symbolTypeField;
			}
			set {
				this.symbolTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool SymbolTypeSpecified {
			get {
				return this.symbolTypeFieldSpecified;
			}
			set {
				this.symbolTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string FrameType {
			get {
				return this.frameTypeField;
			}
			set {
				this.frameTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HeadSize {
			get {
				return this.headSizeField;
			}
			set {
				this.headSizeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LipSize {
			get {
				return this.lipSizeField;
			}
			set {
				this.lipSizeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string AngularSize {
			get {
				return this.angularSizeField;
			}
			set {
				this.angularSizeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string IgnoreWarnings {
			get {
				return this.ignoreWarningsField;
			}
			set {
				this.ignoreWarningsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Warning {
			get {
				return this.warningField;
			}
			set {
				this.warningField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Visible {
			get {
				return this.visibleField;
			}
			set {
				this.visibleField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BoldWidth {
			get {
				return this.boldWidthField;
			}
			set {
				this.boldWidthField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LineWidth {
			get {
				return this.lineWidthField;
			}
			set {
				this.lineWidthField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CaptionFont {
			get {
				return this.captionFontField;
			}
			set {
				this.captionFontField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CaptionSize {
			get {
				return this.captionSizeField;
			}
			set {
				this.captionSizeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CaptionFace {
			get {
				return this.captionFaceField;
			}
			set {
				this.captionFaceField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BracketUsage {
			get {
				return this.bracketUsageField;
			}
			set {
				this.bracketUsageField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool BracketUsageSpecified {
			get {
				return this.bracketUsageFieldSpecified;
			}
			set {
				this.bracketUsageFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string PolymerRepeatPattern {
			get {
				return this.polymerRepeatPatternField;
			}
			set {
				this.polymerRepeatPatternField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool PolymerRepeatPatternSpecified {
			get {
				return this.polymerRepeatPatternFieldSpecified;
			}
			set {
				this.polymerRepeatPatternFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string PolymerFlipType {
			get {
				return this.polymerFlipTypeField;
			}
			set {
				this.polymerFlipTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool PolymerFlipTypeSpecified {
			get {
				return this.polymerFlipTypeFieldSpecified;
			}
			set {
				this.polymerFlipTypeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Head3D {
			get {
				return this.head3DField;
			}
			set {
				this.head3DField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Tail3D {
			get {
				return this.tail3DField;
			}
			set {
				this.tail3DField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Center3D {
			get {
				return this.center3DField;
			}
			set {
				this.center3DField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string MajorAxisEnd3D {
			get {
				return this.majorAxisEnd3DField;
			}
			set {
				this.majorAxisEnd3DField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string MinorAxisEnd3D {
			get {
				return this.minorAxisEnd3DField;
			}
			set {
				this.minorAxisEnd3DField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShadowSize {
			get {
				return this.shadowSizeField;
			}
			set {
				this.shadowSizeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CornerRadius {
			get {
				return this.cornerRadiusField;
			}
			set {
				this.cornerRadiusField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string FadePercent {
			get {
				return this.fadePercentField;
			}
			set {
				this.fadePercentField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HashSpacing {
			get {
				return this.hashSpacingField;
			}
			set {
				this.hashSpacingField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class represent {
		
		private string attributeField;
		
		private string objectField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string attribute {
			get {
				return this.attributeField;
			}
			set {
				this.attributeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string @object {
			get {
				return this.objectField;
			}
			set {
				this.objectField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class n {
		
		private object[] itemsField;
		
		private string idField;
		
		private string pField;
		
		private string xyzField;
		
		private string supersededByField;
		
		private string colorField;
		
		private string fgRGBAField;
		
		private string bgRGBAField;
		
		private string zField;
		
		private string elementField;
		
		private string labelDisplayField;
		
		private string nodeTypeField;
		
		private string elementListField;
		
		private string genericListField;
		
		private string formulaField;
		
		private string isotopeField;
		
		private string chargeField;
		
		private string radicalField;
		
		private string freeSitesField;
		
		private string implicitHydrogensField;
		
		private string ringBondCountField;
		
		private string unsaturatedBondsField;
		
		private string rxnChangeField;
		
		private string rxnStereoField;
		
		private string translationField;
		
		private string isotopicAbundanceField;
		
		private string externalConnectionTypeField;
		
		private string abnormalValenceField;
		
		private string numHydrogensField;
		
		private string hDotField;
		
		private string hDashField;
		
		private string geometryField;
		
		private string bondOrderingField;
		
		private string attachmentsField;
		
		private string genericNicknameField;
		
		private string altGroupIDField;
		
		private string substituentsUpToField;
		
		private string substituentsExactlyField;
		
		private string asField;
		
		private string atomNumberField;
		
		private string ignoreWarningsField;
		
		private string warningField;
		
		private string visibleField;
		
		private string showAtomQueryField;
		
		private string showAtomStereoField;
		
		private string showAtomEnhancedStereoField;
		
		private string showAtomNumberField;
		
		private string showTerminalCarbonLabelsField;
		
		private string showNonTerminalCarbonLabelsField;
		
		private string hideImplicitHydrogensField;
		
		private string lineWidthField;
		
		private string labelFontField;
		
		private string labelSizeField;
		
		private string labelFaceField;
		
		private string linkCountLowField;
		
		private string linkCountHighField;
		
		private string enhancedStereoTypeField;
		
		private string enhancedStereoGroupNumField;
		
		private string marginWidthField;

		public n() {
			this.elementField = "6";
			this.labelDisplayField = "Auto";
			this.nodeTypeField = "Element";
			this.radicalField = "None";
			this.implicitHydrogensField = "no";
			this.ringBondCountField = "Unspecified";
			this.unsaturatedBondsField = "Unspecified";
			this.rxnChangeField = "no";
			this.rxnStereoField = "Unspecified";
			this.translationField = "Equal";
			this.isotopicAbundanceField = "Unspecified";
			this.externalConnectionTypeField = "Unspecified";
			this.abnormalValenceField = "no";
			this.hDotField = "no";
			this.hDashField = "no";
			this.geometryField = "Unknown";
			this.asField = "U";
			this.ignoreWarningsField = "no";
			this.visibleField = "yes";
			this.showAtomQueryField = "yes";
			this.showAtomStereoField = "no";
			this.showAtomEnhancedStereoField = "yes";
			this.showAtomNumberField = "no";
			this.showTerminalCarbonLabelsField = "no";
			this.showNonTerminalCarbonLabelsField = "no";
			this.hideImplicitHydrogensField = "no";
		}
		
		[System.Xml.Serialization.XmlElementAttribute("fragment", typeof(fragment))]
		[System.Xml.Serialization.XmlElementAttribute("t", typeof(t))]
		[System.Xml.Serialization.XmlElementAttribute("annotation", typeof(annotation))]
		[System.Xml.Serialization.XmlElementAttribute("objecttag", typeof(objecttag))]
		public object[] Items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string p {
			get {
				return this.pField;
			}
			set {
				this.pField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string xyz {
			get {
				return this.xyzField;
			}
			set {
				this.xyzField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SupersededBy {
			get {
				return this.supersededByField;
			}
			set {
				this.supersededByField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string color {
			get {
				return this.colorField;
			}
			set {
				this.colorField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string fgRGBA {
			get {
				return this.fgRGBAField;
			}
			set {
				this.fgRGBAField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string bgRGBA {
			get {
				return this.bgRGBAField;
			}
			set {
				this.bgRGBAField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Z {
			get {
				return this.zField;
			}
			set {
				this.zField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("6")]
		public string Element {
			get {
				return this.elementField;
			}
			set {
				this.elementField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LabelDisplay {
			get {
				return this.labelDisplayField;
			}
			set {
				this.labelDisplayField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string NodeType {
			get {
				return this.nodeTypeField;
			}
			set {
				this.nodeTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ElementList {
			get {
				return this.elementListField;
			}
			set {
				this.elementListField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string GenericList {
			get {
				return this.genericListField;
			}
			set {
				this.genericListField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Formula {
			get {
				return this.formulaField;
			}
			set {
				this.formulaField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Isotope {
			get {
				return this.isotopeField;
			}
			set {
				this.isotopeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Charge {
			get {
				return this.chargeField;
			}
			set {
				this.chargeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Radical {
			get {
				return this.radicalField;
			}
			set {
				this.radicalField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string FreeSites {
			get {
				return this.freeSitesField;
			}
			set {
				this.freeSitesField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ImplicitHydrogens {
			get {
				return this.implicitHydrogensField;
			}
			set {
				this.implicitHydrogensField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RingBondCount {
			get {
				return this.ringBondCountField;
			}
			set {
				this.ringBondCountField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string UnsaturatedBonds {
			get {
				return this.unsaturatedBondsField;
			}
			set {
				this.unsaturatedBondsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RxnChange {
			get {
				return this.rxnChangeField;
			}
			set {
				this.rxnChangeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RxnStereo {
			get {
				return this.rxnStereoField;
			}
			set {
				this.rxnStereoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Translation {
			get {
				return this.translationField;
			}
			set {
				this.translationField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string IsotopicAbundance {
			get {
				return this.isotopicAbundanceField;
			}
			set {
				this.isotopicAbundanceField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ExternalConnectionType {
			get {
				return this.externalConnectionTypeField;
			}
			set {
				this.externalConnectionTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string AbnormalValence {
			get {
				return this.abnormalValenceField;
			}
			set {
				this.abnormalValenceField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string NumHydrogens {
			get {
				return this.numHydrogensField;
			}
			set {
				this.numHydrogensField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HDot {
			get {
				return this.hDotField;
			}
			set {
				this.hDotField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HDash {
			get {
				return this.hDashField;
			}
			set {
				this.hDashField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Geometry {
			get {
				return this.geometryField;
			}
			set {
				this.geometryField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BondOrdering {
			get {
				return this.bondOrderingField;
			}
			set {
				this.bondOrderingField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Attachments {
			get {
				return this.attachmentsField;
			}
			set {
				this.attachmentsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string GenericNickname {
			get {
				return this.genericNicknameField;
			}
			set {
				this.genericNicknameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string AltGroupID {
			get {
				return this.altGroupIDField;
			}
			set {
				this.altGroupIDField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SubstituentsUpTo {
			get {
				return this.substituentsUpToField;
			}
			set {
				this.substituentsUpToField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SubstituentsExactly {
			get {
				return this.substituentsExactlyField;
			}
			set {
				this.substituentsExactlyField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string AS {
			get {
				return this.asField;
			}
			set {
				this.asField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string AtomNumber {
			get {
				return this.atomNumberField;
			}
			set {
				this.atomNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string IgnoreWarnings {
			get {
				return this.ignoreWarningsField;
			}
			set {
				this.ignoreWarningsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Warning {
			get {
				return this.warningField;
			}
			set {
				this.warningField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Visible {
			get {
				return this.visibleField;
			}
			set {
				this.visibleField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShowAtomQuery {
			get {
				return this.showAtomQueryField;
			}
			set {
				this.showAtomQueryField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShowAtomStereo {
			get {
				return this.showAtomStereoField;
			}
			set {
				this.showAtomStereoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShowAtomEnhancedStereo {
			get {
				return this.showAtomEnhancedStereoField;
			}
			set {
				this.showAtomEnhancedStereoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShowAtomNumber {
			get {
				return this.showAtomNumberField;
			}
			set {
				this.showAtomNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShowTerminalCarbonLabels {
			get {
				return this.showTerminalCarbonLabelsField;
			}
			set {
				this.showTerminalCarbonLabelsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShowNonTerminalCarbonLabels {
			get {
				return this.showNonTerminalCarbonLabelsField;
			}
			set {
				this.showNonTerminalCarbonLabelsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string HideImplicitHydrogens {
			get {
				return this.hideImplicitHydrogensField;
			}
			set {
				this.hideImplicitHydrogensField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LineWidth {
			get {
				return this.lineWidthField;
			}
			set {
				this.lineWidthField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LabelFont {
			get {
				return this.labelFontField;
			}
			set {
				this.labelFontField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LabelSize {
			get {
				return this.labelSizeField;
			}
			set {
				this.labelSizeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LabelFace {
			get {
				return this.labelFaceField;
			}
			set {
				this.labelFaceField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LinkCountLow {
			get {
				return this.linkCountLowField;
			}
			set {
				this.linkCountLowField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LinkCountHigh {
			get {
				return this.linkCountHighField;
			}
			set {
				this.linkCountHighField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string EnhancedStereoType {
			get {
				return this.enhancedStereoTypeField;
			}
			set {
				this.enhancedStereoTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string EnhancedStereoGroupNum {
			get {
				return this.enhancedStereoGroupNumField;
			}
			set {
				this.enhancedStereoGroupNumField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string MarginWidth {
			get {
				return this.marginWidthField;
			}
			set {
				this.marginWidthField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class regnum {
		
		private string idField;
		
		private string registryNumberField;
		
		private string registryAuthorityField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RegistryNumber {
			get {
				return this.registryNumberField;
			}
			set {
				this.registryNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RegistryAuthority {
			get {
				return this.registryAuthorityField;
			}
			set {
				this.registryAuthorityField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class group {
		
		private object[] itemsField;
		
		private string idField;
		
		private string boundingBoxField;
		
		private string integralField;

		public group() {
			this.integralField = "no";
		}
		
		[System.Xml.Serialization.XmlElementAttribute("rlogic", typeof(rlogic))]
		[System.Xml.Serialization.XmlElementAttribute("scheme", typeof(scheme))]
		[System.Xml.Serialization.XmlElementAttribute("objecttag", typeof(objecttag))]
		[System.Xml.Serialization.XmlElementAttribute("annotation", typeof(annotation))]
		[System.Xml.Serialization.XmlElementAttribute("t", typeof(t))]
		[System.Xml.Serialization.XmlElementAttribute("fragment", typeof(fragment))]
		[System.Xml.Serialization.XmlElementAttribute("group", typeof(group))]
		[System.Xml.Serialization.XmlElementAttribute("arrow", typeof(arrow))]
		[System.Xml.Serialization.XmlElementAttribute("curve", typeof(curve))]
		[System.Xml.Serialization.XmlElementAttribute("plasmidmap", typeof(plasmidmap))]
		[System.Xml.Serialization.XmlElementAttribute("graphic", typeof(graphic))]
		[System.Xml.Serialization.XmlElementAttribute("step", typeof(step))]
		[System.Xml.Serialization.XmlElementAttribute("bioshape", typeof(bioshape))]
		[System.Xml.Serialization.XmlElementAttribute("spectrum", typeof(spectrum))]
		[System.Xml.Serialization.XmlElementAttribute("altgroup", typeof(altgroup))]
		public object[] Items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BoundingBox {
			get {
				return this.boundingBoxField;
			}
			set {
				this.boundingBoxField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Integral {
			get {
				return this.integralField;
			}
			set {
				this.integralField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class scheme {
		
		private step[] stepField;
		
		private string idField;
		
		[System.Xml.Serialization.XmlElementAttribute("step")]
		public step[] step {
			get {
				return this.stepField;
			}
			set {
				this.stepField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
	}
}
