namespace translator.cdxml.dom {
    using System.Xml.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class step {
        
        private string idField;
        
        private string reactionStepReactantsField;
        
        private string reactionStepProductsField;
        
        private string reactionStepPlussesField;
        
        private string reactionStepArrowsField;
        
        private string reactionStepObjectsAboveArrowField;
        
        private string reactionStepObjectsBelowArrowField;
        
        private string reactionStepAtomMapField;
        
        private string reactionStepAtomMapManualField;
        
        private string reactionStepAtomMapAutoField;
        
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
        public string ReactionStepReactants {
            get {
                return this.reactionStepReactantsField;
            }
            set {
                this.reactionStepReactantsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepProducts {
            get {
                return this.reactionStepProductsField;
            }
            set {
                this.reactionStepProductsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepPlusses {
            get {
                return this.reactionStepPlussesField;
            }
            set {
                this.reactionStepPlussesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepArrows {
            get {
                return this.reactionStepArrowsField;
            }
            set {
                this.reactionStepArrowsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepObjectsAboveArrow {
            get {
                return this.reactionStepObjectsAboveArrowField;
            }
            set {
                this.reactionStepObjectsAboveArrowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepObjectsBelowArrow {
            get {
                return this.reactionStepObjectsBelowArrowField;
            }
            set {
                this.reactionStepObjectsBelowArrowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepAtomMap {
            get {
                return this.reactionStepAtomMapField;
            }
            set {
                this.reactionStepAtomMapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepAtomMapManual {
            get {
                return this.reactionStepAtomMapManualField;
            }
            set {
                this.reactionStepAtomMapManualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReactionStepAtomMapAuto {
            get {
                return this.reactionStepAtomMapAutoField;
            }
            set {
                this.reactionStepAtomMapAutoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class spectrum {
        
        private object[] itemsField;
        
        private string[] textField;
        
        private string idField;
        
        private string supersededByField;
        
        private string colorField;
        
        private string fgRGBAField;
        
        private string bgRGBAField;
        
        private string zField;
        
        private string boundingBoxField;
        
        private string xSpacingField;
        
        private string xLowField;
        
        private string xTypeField;
        
        private string yTypeField;
        
        private string classField;
        
        private string xAxisLabelField;
        
        private string yAxisLabelField;
        
        private string yLowField;
        
        private string yScaleField;
        
        private string ignoreWarningsField;
        
        private string warningField;
        
        private string visibleField;
        
        private string boldWidthField;
        
        private string lineWidthField;
        
        private string labelFontField;
        
        private string labelSizeField;
        
        private string labelFaceField;
        
        public spectrum() {
            this.xTypeField = "Unknown";
            this.yTypeField = "Unknown";
            this.classField = "Unknown";
            this.yLowField = "0";
            this.yScaleField = "1";
            this.ignoreWarningsField = "no";
            this.visibleField = "yes";
        }
        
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
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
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
        public string XSpacing {
            get {
                return this.xSpacingField;
            }
            set {
                this.xSpacingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string XLow {
            get {
                return this.xLowField;
            }
            set {
                this.xLowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string XType {
            get {
                return this.xTypeField;
            }
            set {
                this.xTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string YType {
            get {
                return this.yTypeField;
            }
            set {
                this.yTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string XAxisLabel {
            get {
                return this.xAxisLabelField;
            }
            set {
                this.xAxisLabelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string YAxisLabel {
            get {
                return this.yAxisLabelField;
            }
            set {
                this.yAxisLabelField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute("0")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string YLow {
            get {
                return this.yLowField;
            }
            set {
                this.yLowField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute("1")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string YScale {
            get {
                return this.yScaleField;
            }
            set {
                this.yScaleField = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class arrow {
        
        private object[] itemsField;
        
        private string idField;
        
        private string supersededByField;
        
        private string colorField;
        
        private string fgRGBAField;
        
        private string bgRGBAField;
        
        private string zField;
        
        private string boundingBoxField;
        
        private string lineTypeField;
        
        private bool lineTypeFieldSpecified;
        
        private string fillTypeField;
        
        private bool fillTypeFieldSpecified;
        
        private string arrowheadTypeField;
        
        private bool arrowheadTypeFieldSpecified;
        
        private string arrowheadHeadField;
        
        private bool arrowheadHeadFieldSpecified;
        
        private string arrowheadTailField;
        
        private bool arrowheadTailFieldSpecified;
        
        private string headSizeField;
        
        private string arrowheadCenterSizeField;
        
        private string arrowheadWidthField;
        
        private string arrowShaftSpacingField;
        
        private string arrowEquilibriumRatioField;
        
        private string angularSizeField;
        
        private string noGoField;
        
        private bool noGoFieldSpecified;
        
        private string dipoleField;
        
        private string ignoreWarningsField;
        
        private string warningField;
        
        private string visibleField;
        
        private string boldWidthField;
        
        private string lineWidthField;
        
        private string captionFontField;
        
        private string captionSizeField;
        
        private string captionFaceField;
        
        private string head3DField;
        
        private string tail3DField;
        
        private string center3DField;
        
        private string majorAxisEnd3DField;
        
        private string minorAxisEnd3DField;
        
        private string fadePercentField;
        
        private string hashSpacingField;
        
        public arrow() {
            this.dipoleField = "no";
            this.ignoreWarningsField = "no";
            this.visibleField = "yes";
        }
        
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
        public string FillType {
            get {
                return this.fillTypeField;
            }
            set {
                this.fillTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FillTypeSpecified {
            get {
                return this.fillTypeFieldSpecified;
            }
            set {
                this.fillTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowheadType {
            get {
                return this.arrowheadTypeField;
            }
            set {
                this.arrowheadTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArrowheadTypeSpecified {
            get {
                return this.arrowheadTypeFieldSpecified;
            }
            set {
                this.arrowheadTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowheadHead {
            get {
                return this.arrowheadHeadField;
            }
            set {
                this.arrowheadHeadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArrowheadHeadSpecified {
            get {
                return this.arrowheadHeadFieldSpecified;
            }
            set {
                this.arrowheadHeadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowheadTail {
            get {
                return this.arrowheadTailField;
            }
            set {
                this.arrowheadTailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArrowheadTailSpecified {
            get {
                return this.arrowheadTailFieldSpecified;
            }
            set {
                this.arrowheadTailFieldSpecified = value;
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
        public string ArrowheadCenterSize {
            get {
                return this.arrowheadCenterSizeField;
            }
            set {
                this.arrowheadCenterSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowheadWidth {
            get {
                return this.arrowheadWidthField;
            }
            set {
                this.arrowheadWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowShaftSpacing {
            get {
                return this.arrowShaftSpacingField;
            }
            set {
                this.arrowShaftSpacingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowEquilibriumRatio {
            get {
                return this.arrowEquilibriumRatioField;
            }
            set {
                this.arrowEquilibriumRatioField = value;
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
        public string NoGo {
            get {
                return this.noGoField;
            }
            set {
                this.noGoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoGoSpecified {
            get {
                return this.noGoFieldSpecified;
            }
            set {
                this.noGoFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dipole {
            get {
                return this.dipoleField;
            }
            set {
                this.dipoleField = value;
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
    public partial class bioshape {
        
        private object[] itemsField;
        
        private string idField;
        
        private string xyzField;
        
        private string supersededByField;
        
        private string visibleField;
        
        private string colorField;
        
        private string fgRGBAField;
        
        private string bgRGBAField;
        
        private string fadePercentField;
        
        private string zField;
        
        private string boldWidthField;
        
        private string boundingBoxField;
        
        private string majorAxisEnd3DField;
        
        private string minorAxisEnd3DField;
        
        private string fillTypeField;
        
        private bool fillTypeFieldSpecified;
        
        private string lineWidthField;
        
        private string lineTypeField;

        private string hashSpacing;

        private bool lineTypeFieldSpecified;
        
        private string bioShapeTypeField;
        
        private bool bioShapeTypeFieldSpecified;
        
        private string enzymeWidthField;
        
        private string enzymeHeightField;
        
        private string enzymeReceptorSizeField;
        
        private string neckWidthField;
        
        private string neckHeightField;
        
        private string cylinderWidthField;
        
        private string cylinderHeightField;
        
        private string cylinderDistanceField;
        
        private string pipeWidthField;
        
        private string helixProteinExtraField;
        
        private string immunoglobinHeightField;
        
        private string immunoglobinWidthField;
        
        private string membraneElementSizeField;
        
        private string membraneMajorAxisSizeField;
        
        private string membraneMinorAxisSizeField;
        
        private string membraneStartAngleField;
        
        private string membraneEndAngleField;
        
        private string dNAWaveLengthField;
        
        private string dNAWaveWidthField;
        
        private string dNAWaveOffsetField;
        
        private string dNAWaveHeightField;
        
        private string gproteinUpperHeightField;
        
        private string gproteinLowerHeightField;
        
        private string golgiLengthField;
        
        private string golgiHeightField;
        
        private string golgiWidthField;
        
        public bioshape() {
            this.visibleField = "yes";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("annotation", typeof(annotation))]
        [System.Xml.Serialization.XmlElementAttribute("curve", typeof(curve))]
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
        public string Visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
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
        public string FadePercent {
            get {
                return this.fadePercentField;
            }
            set {
                this.fadePercentField = value;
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
        public string BoldWidth {
            get {
                return this.boldWidthField;
            }
            set {
                this.boldWidthField = value;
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
        public string FillType {
            get {
                return this.fillTypeField;
            }
            set {
                this.fillTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FillTypeSpecified {
            get {
                return this.fillTypeFieldSpecified;
            }
            set {
                this.fillTypeFieldSpecified = value;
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
        public string LineType {
            get {
                return this.lineTypeField;
            }
            set {
                this.lineTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HashSpacing {
            get {
                return this.hashSpacing;
            }
            set {
                this.hashSpacing = value;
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
        public string BioShapeType {
            get {
                return this.bioShapeTypeField;
            }
            set {
                this.bioShapeTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BioShapeTypeSpecified {
            get {
                return this.bioShapeTypeFieldSpecified;
            }
            set {
                this.bioShapeTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EnzymeWidth {
            get {
                return this.enzymeWidthField;
            }
            set {
                this.enzymeWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EnzymeHeight {
            get {
                return this.enzymeHeightField;
            }
            set {
                this.enzymeHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EnzymeReceptorSize {
            get {
                return this.enzymeReceptorSizeField;
            }
            set {
                this.enzymeReceptorSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NeckWidth {
            get {
                return this.neckWidthField;
            }
            set {
                this.neckWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NeckHeight {
            get {
                return this.neckHeightField;
            }
            set {
                this.neckHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CylinderWidth {
            get {
                return this.cylinderWidthField;
            }
            set {
                this.cylinderWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CylinderHeight {
            get {
                return this.cylinderHeightField;
            }
            set {
                this.cylinderHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CylinderDistance {
            get {
                return this.cylinderDistanceField;
            }
            set {
                this.cylinderDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PipeWidth {
            get {
                return this.pipeWidthField;
            }
            set {
                this.pipeWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HelixProteinExtra {
            get {
                return this.helixProteinExtraField;
            }
            set {
                this.helixProteinExtraField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ImmunoglobinHeight {
            get {
                return this.immunoglobinHeightField;
            }
            set {
                this.immunoglobinHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ImmunoglobinWidth {
            get {
                return this.immunoglobinWidthField;
            }
            set {
                this.immunoglobinWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MembraneElementSize {
            get {
                return this.membraneElementSizeField;
            }
            set {
                this.membraneElementSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MembraneMajorAxisSize {
            get {
                return this.membraneMajorAxisSizeField;
            }
            set {
                this.membraneMajorAxisSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MembraneMinorAxisSize {
            get {
                return this.membraneMinorAxisSizeField;
            }
            set {
                this.membraneMinorAxisSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MembraneStartAngle {
            get {
                return this.membraneStartAngleField;
            }
            set {
                this.membraneStartAngleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MembraneEndAngle {
            get {
                return this.membraneEndAngleField;
            }
            set {
                this.membraneEndAngleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DNAWaveLength {
            get {
                return this.dNAWaveLengthField;
            }
            set {
                this.dNAWaveLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DNAWaveWidth {
            get {
                return this.dNAWaveWidthField;
            }
            set {
                this.dNAWaveWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DNAWaveOffset {
            get {
                return this.dNAWaveOffsetField;
            }
            set {
                this.dNAWaveOffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DNAWaveHeight {
            get {
                return this.dNAWaveHeightField;
            }
            set {
                this.dNAWaveHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GproteinUpperHeight {
            get {
                return this.gproteinUpperHeightField;
            }
            set {
                this.gproteinUpperHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GproteinLowerHeight {
            get {
                return this.gproteinLowerHeightField;
            }
            set {
                this.gproteinLowerHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GolgiLength {
            get {
                return this.golgiLengthField;
            }
            set {
                this.golgiLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GolgiHeight {
            get {
                return this.golgiHeightField;
            }
            set {
                this.golgiHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GolgiWidth {
            get {
                return this.golgiWidthField;
            }
            set {
                this.golgiWidthField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class border {
        
        private string idField;
        
        private string lineTypeField;
        
        private bool lineTypeFieldSpecified;
        
        private string lineWidthField;
        
        private string colorField;
        
        private string fgRGBAField;
        
        private string bgRGBAField;
        
        private string sideField;
        
        private string zField;
        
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
        public string LineWidth {
            get {
                return this.lineWidthField;
            }
            set {
                this.lineWidthField = value;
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
        public string Side {
            get {
                return this.sideField;
            }
            set {
                this.sideField = value;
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
    }
}
