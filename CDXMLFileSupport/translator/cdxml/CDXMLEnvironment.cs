/*
 * Holds the drawing state of one CDXML-style chemical document and derives bond joins, crossings
 * and text outlines from it, through a single shared instance reached by Instance. Callers
 * register nodes with AddN and then bonds with AddParsedElement, which fill the coordinate,
 * attached-text and node-to-bonds maps. CalculateBondMitering then completes crossing-bond
 * attributes, walks every node, and stores per-bond mitered join results and overlap points, which
 * the GetBondJoinPoint... and GetOverlapJoinPoint... accessors return later. CheckCrossBond and
 * AddAttachmentPoint fill the crossing and attachment-point maps read by GetCrossBonds and
 * GetAttachmentPointRank. The remaining methods turn text elements and composite text into GDI+
 * paths and regions, measure text, and convert paths into segment, cubic-curve or wavy arc
 * configurations. CleanUpEnvironment empties every map this class declares and resets the style
 * values so the instance can serve the next document.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;

using translator.utils;
using translator.core;
using translator.processors;
using translator.processors.cdxml;
using translator.graphics;
using translator.graphics.shapes.builders.configurations;

using GdiPlusHelper.Dom;

using Point = translator.utils.Point;
using Font = System.Drawing.Font;
using Rectangle = System.Drawing.Rectangle;

namespace translator.cdxml
{
    /// <summary>
    /// Most maps below are keyed by the string ids of nodes or bonds read from parsed elements, and
    /// most adders use Dictionary.Add, so registering the same id twice before CleanUpEnvironment
    /// throws an ArgumentException.
    /// </summary>
    public class CDXMLEnvironment : Environment
    {
        /// <summary>
        /// Scale for sub- and superscript parts: GetAdvance multiplies a measured width by it and
        /// GetSubOrSuperScriptMiddleY uses it to shrink ascent and descent, while
        /// CreatePlatformFontFromFont applies the same 0.75 as a literal to the outline. For
        /// example a superscript measured at 20 pixels wide advances the next part by only 15.
        /// </summary>
        private const double FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT = 0.75;

        ///<summary>The line height percentage of a superscript regarding the cap height.</summary>
        private const double LINE_HEIGHT_PERCENT_FOR_SUPERSCRIPT = 1.25;

        /// <summary>The line height percentage of a subscript regarding the cap height.</summary>
        private const double LINE_HEIGHT_PERCENT_FOR_SUBSCRIPT = 0.55;

        private const int RENDER_CONTEXT_WIDTH = 100;

        private const int RENDER_CONTEXT_HEIGHT = 100;

        /// <summary>
        /// Keys into a bond's entry of bondOverlapJoinPoint: the three keys ending in 1 hold the
        /// right, center and left overlap points computed at the bond's begin node (B), the three
        /// ending in 2 those computed at its end node (E), as stored at the end of
        /// CalculateBondMitering.
        /// </summary>
        public const string OVERLAP_JOIN_POINT_RIGHT_1 = "overlapJoinPoint1Right";

        public const string OVERLAP_JOIN_POINT_CENTER_1 = "overlapJoinPoint1Center";

        public const string OVERLAP_JOIN_POINT_LEFT_1 = "overlapJoinPoint1Left";

        public const string OVERLAP_JOIN_POINT_RIGHT_2 = "overlapJoinPoint2Right";

        public const string OVERLAP_JOIN_POINT_CENTER_2 = "overlapJoinPoint2Center";

        public const string OVERLAP_JOIN_POINT_LEFT_2 = "overlapJoinPoint2Left";

        /// <summary>
        /// Matched exactly, case included, against the Justification attribute in RelocateText; it
        /// is the only justification value that moves the text point.
        /// </summary>
        private const string RIGHT_ALIGNMENT = "Right";

        private const string LEFT_ALIGNMENT = "Left";

        /// <summary>
        /// Matched exactly against the DoublePosition attribute in CalculateBondMitering; a
        /// Wavy2Bond, or a Solid bond of order other than 3, whose DoublePosition equals this
        /// string is not mitered.
        /// </summary>
        private const string CENTER_ALIGNMENT = "Center";

        /// <summary>
        /// Values compared with the result of BondProcessor.CalculateDoublePosition in
        /// CalculateBondMitering; only the center value changes behaviour there, turning mitering
        /// off for order-2 Bold bonds and for order-2 Solid bonds without a DoublePosition
        /// attribute.
        /// </summary>
        protected internal const int RIGHT_DOUBLE_POSITION = 0;

        protected internal const int LEFT_DOUBLE_POSITION = 1;

        protected internal const int CENTER_DOUBLE_POSITION = 2;

        /// <summary>
        /// The minimum cosine used to look for an appendage of the current bond.
        /// </summary>
        /// <seealso cref="FindAppendages"/>
        private const double COSINE_THRESHOLD_OUT = -0.9767;

        /// <summary>
        /// The maximum cosine used to look for an appendage of the current bond.
        /// </summary>
        /// <seealso cref="FindAppendages"/>
        private static readonly double COSINE_THRESHOLD_IN = Math.Cos(Math.PI / 12);

        /// <summary>
        /// CalculateOverlapBondWidth compares the parsed bond Order with this value, so an Order
        /// string of "1.5" is counted as two lines when bond spacing is added.
        /// </summary>
        public const double WEDGED_WIDTH_BOLD_RATIO = 1.5;

        /// <summary>
        /// Tolerance used by LineDelta: positive offset components smaller than this are snapped to
        /// exactly zero, so nearly axis-aligned deltas become exactly horizontal or vertical.
        /// </summary>
        public const double COMPARISON_PRECISION = 0.00001;

        /// <summary>
        /// Divisor used by LineDelta when no line width is given: the perpendicular delta is
        /// divided by this and then by 2, so a perpendicular of length 12 becomes 0.5.
        /// </summary>
        public const int CD_KBONDSCALE = 12;

        /// <summary>
        /// IsAllene reports a node as an allene centre only when the cosine computed between its
        /// two double-bond neighbours is below this value.
        /// </summary>
        private const double CD_COSINE_170_DEGREES = -0.9848;

        /// <summary>
        /// Document-wide default bond style values; each is read whenever a bond lacks the matching
        /// attribute of its own (LineWidth, BoldWidth, BondSpacing, MarginWidth), and all return to
        /// 0 in CleanUpEnvironment.
        /// </summary>
        private double lineWidth = 0;

        private double boldWidth = 0;

        /// <summary>
        /// Treated as a percentage of each bond's length by CalculateOverlapBondWidth, not as an
        /// absolute distance.
        /// </summary>
        private double bondSpacing = 0;

        private double bondLength = 0;

        private double hashSpacing = 0;

        /// <summary>
        /// Doubled in CalculateBondMitering to give the margin added to the overlap widths at every
        /// node.
        /// </summary>
        private double marginWidth = 0;

        private double captionFontSize = 0;

        private double labelFontSize = 0;

        private String captionFont = null;

        private String labelFont = null;

        private String labelFace = null;

        private String fileName = null;

        private ParsedElement backgroundColor = null;

        private ParsedElement foregroundColor = null;

        /// <summary>
        /// Node id to its raw coordinate string with values separated by spaces; taken from xyz
        /// when present, else from p. Only the first two values are ever parsed, so a third xyz
        /// component has no effect here.
        /// </summary>
        private Dictionary<string, String> coordinatesByNodeId = new Dictionary<string, String>();

        /// <summary>
        /// Node id to its MarginWidth attribute string, stored only for nodes that carry one and
        /// read back by GetNodeMarginWidth.
        /// </summary>
        private Dictionary<string, String> marginWidthsByNodeId = new Dictionary<string, String>();

        /// <summary>
        /// Node id to a relocated copy of its label text built by AddN; the element passed to AddN
        /// is left unchanged.
        /// </summary>
        private Dictionary<string, ParsedElement> attachedText = new Dictionary<string, ParsedElement>();

        /// <summary>
        /// Node id to every bond whose B or E is that node, so each bond appears in two lists. AddN
        /// creates an empty list for every node, and AddParsedElement relies on that key existing,
        /// so both end nodes must be added before their bond.
        /// </summary>
        private Dictionary<string, List<ParsedElement>> joinedBonds = new Dictionary<string, List<ParsedElement>>();

        /// <summary>
        /// Fragment id to the attachment-point nodes added by AddAttachmentPoint, kept sorted by
        /// ascending ZOrder after each insertion.
        /// </summary>
        private SortedDictionary<String, List<ParsedElement>> nodesZOrderByFragment = new SortedDictionary<string, List<ParsedElement>>();

        /// <summary>
        /// Per-fragment snapshot copied from nodesZOrderByFragment by GetAttachmentPointRank; it is
        /// refreshed only when its count differs from the source list.
        /// </summary>
        private SortedDictionary<String, List<ParsedElement>> nodeIndexesByZOrderByFragment =
            new SortedDictionary<string, List<ParsedElement>>();

        /// <summary>
        /// Node to the fragment that last received it through AddAttachmentPoint. Keys are compared
        /// by NodeIdComparator, so two element objects with the same Id share one entry.
        /// </summary>
        private SortedDictionary<ParsedElement, String> fragmentIdsByNode;

        /// <summary>
        /// Node ids marked through AddFloatingAttachmentPoint; searched linearly by
        /// IsFloatingAttachmentPoint, and the same id can be added more than once.
        /// </summary>
        private List<string> floatingAttachmentPoints = new List<string>();

        /// <summary>
        /// Bond ids in registration order; the bonds map below holds the same ids with their
        /// elements and is the lookup used by CheckCrossBond, AddMissedCrossingBonds and the loops
        /// over all bonds.
        /// </summary>
        private List<string> bondsId = new List<string>();

        private Dictionary<string, ParsedElement> bonds = new Dictionary<string, ParsedElement>();

        /// <summary>
        /// Bond id to the bonds it is listed against: CheckCrossBond files each crossing pair under
        /// the bond with the lower ZOrder.
        /// </summary>
        private Dictionary<string, List<ParsedElement>> crossBonds = new Dictionary<string, List<ParsedElement>>();

        /// <summary>
        /// Bond id to a point map, created empty for each bond by AddParsedElement and cleared with
        /// the rest of the state.
        /// </summary>
        private Dictionary<string, Dictionary<string, Point>> bondJoinPoint = new Dictionary<string, Dictionary<string, Point>>();

        /// <summary>
        /// Mitered join results from CalculateBondMitering, split by which end of the bond the
        /// result's node is: the begin node (B) here, the end node (E) in the next map.
        /// </summary>
        private Dictionary<string, JoinPointResult> bondJoinPointBeginResults = new Dictionary<string, JoinPointResult>();

        private Dictionary<string, JoinPointResult> bondJoinPointEndResults = new Dictionary<string, JoinPointResult>();

        /// <summary>
        /// Bond id to its overlap points keyed by the OVERLAP_JOIN_POINT constants;
        /// AddParsedElement must have created the bond's entry before any overlap getter or setter
        /// touches that bond.
        /// </summary>
        private Dictionary<string, Dictionary<string, Point>> bondOverlapJoinPoint =
            new Dictionary<string, Dictionary<string, Point>>();

        /// <summary>
        /// Composite text layouts stored by id through putCompositeTextConfiguration and read by
        /// getCompositeTextConfiguration.
        /// </summary>
        private Dictionary<string, CompositeTextConfiguration> compositeTextConfigurations =
                new Dictionary<string, CompositeTextConfiguration>();

        private Dictionary<string, ParsedElement> geometricPlaneObjects = new Dictionary<string, ParsedElement>();

        /// <summary>
        /// Fonts of the S parts of the last text whose line height GetLineHeight had to compute; it
        /// is cleared and refilled on every such call and exposed as the same list through
        /// PartTextFonts.
        /// </summary>
        private List<translator.graphics.Font> partTextFonts = new List<translator.graphics.Font>();

        public double LineWidth
        {
            get { return lineWidth; }
            set { this.lineWidth = value; }
        }

        public double BoldWidth
        {
            get { return boldWidth; }
            set { this.boldWidth = value; }
        }

        public double BondSpacing
        {
            get { return bondSpacing; }
            set { this.bondSpacing = value; }
        }

        public double BondLength
        {
            get { return bondLength; }
            set { this.bondLength = value; }
        }

        public double HashSpacing
        {
            get { return hashSpacing; }
            set { this.hashSpacing = value; }
        }

        public double MarginWidth
        {
            get { return marginWidth; }
            set { this.marginWidth = value; }
        }

        public double CaptionFontSize
        {
            get { return captionFontSize; }
            set { this.captionFontSize = value; }
        }

        public string CaptionFont
        {
            get { return captionFont; }
            set { this.captionFont = value; }
        }

        public double LabelFontSize
        {
            get { return labelFontSize; }
            set { this.labelFontSize = value; }
        }

        public string LabelFont
        {
            get { return labelFont; }
            set { this.labelFont = value; }
        }

        public string LabelFace
        {
            get { return labelFace; }
            set { this.labelFace = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { this.fileName = value; }
        }

        public ParsedElement BackgroundColor
        {
            get { return backgroundColor; }
            set { this.backgroundColor = value; }
        }

        public ParsedElement ForegroundColor
        {
            get { return foregroundColor; }
            set { this.foregroundColor = value; }
        }

        /// <summary>
        /// The single instance made by the static constructor, typed as the base Environment;
        /// members declared only here need a cast to CDXMLEnvironment, as ParseCoords and
        /// FindAppendages do with bond.Environment.
        /// </summary>
        public static Environment Instance
        {
            get
            {
                return myInstance;
            }
        }

        public List<translator.graphics.Font> PartTextFonts
        {
            get
            {
                return partTextFonts;
            }
        }

        /// <summary>
        /// Runs once before the type is first used, so every reader of Instance gets the same
        /// object and therefore the same document state.
        /// </summary>
        static CDXMLEnvironment()
        {
            myInstance = new CDXMLEnvironment();
        }

        /// <summary>
        /// Private so that the static constructor's object stays the only instance;
        /// fragmentIdsByNode is created here because it needs the id-based key comparer.
        /// </summary>
        private CDXMLEnvironment()
        {
            NodeIdComparator comparator = new NodeIdComparator();
            this.fragmentIdsByNode = new SortedDictionary<ParsedElement, string>(comparator);
        }

        /// <summary>
        /// Must be called between documents because the instance is shared: every map declared in
        /// this class is emptied and every style value returns to 0 or null. The inherited join
        /// point map used by GetJoinPoint and SetJoinPoint is not touched here.
        /// </summary>
        public override void CleanUpEnvironment()
        {
            this.coordinatesByNodeId.Clear();
            this.marginWidthsByNodeId.Clear();
            this.attachedText.Clear();
            this.joinedBonds.Clear();
            this.nodesZOrderByFragment.Clear();
            this.nodeIndexesByZOrderByFragment.Clear();
            this.fragmentIdsByNode.Clear();
            this.floatingAttachmentPoints.Clear();
            this.bondsId.Clear();
            this.bonds.Clear();
            this.crossBonds.Clear();
            this.bondJoinPoint.Clear();
            this.bondJoinPointBeginResults.Clear();
            this.bondJoinPointEndResults.Clear();
            this.bondOverlapJoinPoint.Clear();
            this.compositeTextConfigurations.Clear();
            this.geometricPlaneObjects.Clear();
            this.partTextFonts.Clear();

            this.lineWidth = 0;
            this.boldWidth = 0;
            this.bondSpacing = 0;
            this.bondLength = 0;
            this.hashSpacing = 0;
            this.marginWidth = 0;
            this.captionFontSize = 0;
            this.labelFontSize = 0;
            this.captionFont = null;
            this.labelFont = null;
            this.labelFace = null;
            this.fileName = null;
            this.backgroundColor = null;
            this.foregroundColor = null;
        }

        /// <summary>
        /// Registers a node that has no label text.
        /// </summary>
        public void AddN(translator.cdxml.dom.n node)
        {
            this.AddN(node, null);
        }

        /// <summary>
        /// Records a node's coordinates, its optional margin width and optional label, and makes
        /// sure it has a joined-bond list. Coordinates and margins use Dictionary.Add, so a node id
        /// already registered since the last clean-up throws ArgumentException.
        /// </summary>
        public void AddN(translator.cdxml.dom.n node, ParsedElement text)
        {
            // xyz takes priority over p when the node has both.
            if (node.xyz == null)
            {
                this.coordinatesByNodeId.Add(node.id, node.p);
            }
            else
            {
                this.coordinatesByNodeId.Add(node.id, node.xyz);
            }

            if (node.MarginWidth != null)
            {
                this.marginWidthsByNodeId.Add(node.id, node.MarginWidth);
            }

            // A label is modified only on a copy, so the caller's element keeps its values. The
            // label needs at least one S child, because the first one is indexed without a check.
            if (text != null)
            {
                ParsedElement textRelocated = text.Copy();
                List<ParsedElement> subTextArray = textRelocated.GetElements("S");
                ParsedElement subText = subTextArray[0];
                StringBuilder newText = new StringBuilder();
                // The copy's own Value becomes all S values joined, e.g. parts "C" and "H3" give
                // "CH3", while the first S child keeps its own value until it is trimmed below.
                foreach (ParsedElement subTextValue in subTextArray)
                {
                    newText.Append(subTextValue.Value);
                }
                textRelocated.Value =  newText.ToString();
                if (textRelocated.HasAttribute("LabelAlignment"))
                {
                    // For Below alignment only the first character of the first S is kept, so
                    // "CH3" is shown as "C" while Value still holds the full string; an empty
                    // first S would make Substring throw.
                    if (textRelocated.GetAttribute("LabelAlignment") == "Below")
                    {
                        subText.Value = subText.Value.Substring(0,1);
                    }
                    else if (textRelocated.GetAttribute("LabelAlignment") == "Above"
                             && subText.Value.Length != 1)
                    {
                        // For Above alignment with a first part longer than one character, P is
                        // moved by one line height before trimming; GetLineHeight may rebuild the
                        // shared partTextFonts list as a side effect.
                        double lineHeight = GetLineHeight(textRelocated);
                        double lineHeightAboveText = lineHeight; //calculated without rotationAngle;
                        double x = 0;
                        double y = 0;
                        // P holds the coordinates separated by a space; only the first two numbers
                        // are used.
                        string[] newPoint = textRelocated.GetAttribute("P").Split(' ');
                        x = double.Parse(newPoint[0]);
                        y = double.Parse(newPoint[1]);

                        double rotationAngle = 0;
                        // The rotation string is turned into degrees by CreateAngle and then into
                        // radians for the offset.
                        if (textRelocated.HasAttribute("RotationAngle"))
                        {
                            rotationAngle = CreateAngle(text.GetAttribute("RotationAngle"));
                            rotationAngle = GeometricOperations.DegreesToRadians(rotationAngle);
                        }
                        // Adding PI/2 turns the text direction into its perpendicular; with no
                        // rotation the direction is PI/2, and GeometricOperations.Offset moves P
                        // by the line height along it.
                        rotationAngle = rotationAngle + (Math.PI/2);
                        Point offsetPoint = GeometricOperations.Offset(x,y,rotationAngle,lineHeightAboveText);
                        // The offset point is written back under the same P name, in the same
                        // space-separated form that is parsed above.
                        textRelocated.AddAttribute("P", offsetPoint.X + " " + offsetPoint.Y);
                        subText.Value = subText.Value.Substring(0,1);
                    }
                }
                this.attachedText.Add(node.id, textRelocated);
            }

            // if node does not have any joined bond, add key with an empty List<ParsedElement>.
            if (!this.joinedBonds.ContainsKey(node.id))
            {
                this.joinedBonds.Add(node.id, new List<ParsedElement>());
            }
        }

        /// <summary>
        /// Adds the input node identifiers to the list <see cref="floatingAttachmentPoints"/>.
        /// </summary>
        /// <param name="nodeId">A node identifier.</param>
        public void AddFloatingAttachmentPoint(String nodeId)
        {
            this.floatingAttachmentPoints.Add(nodeId);
        }

        /// <summary>
        /// Stores an element under its id; a repeated id throws ArgumentException from
        /// Dictionary.Add.
        /// </summary>
        public void AddGeometricPlaneObject(String id, ParsedElement element)
        {
            this.geometricPlaneObjects.Add(id, element);
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public ParsedElement GetGeometricPlaneObject(String id)
        {
            ParsedElement element = null;
            if (this.geometricPlaneObjects.ContainsKey(id))
            {
                element = geometricPlaneObjects[id];
            }
            return element;
        }

        /// <summary>
        /// Returns <code>true</code> when the input parameter is among the attachment points that are defined to be 
        /// floating.
        /// </summary>
        /// <param name="nodeId">A node identifier.</param>
        /// <returns>Returns <code>true</code> when the input parameter is among the attachment points that are defined to be 
        /// floating.</returns>
        /// <seealso cref="AddFloatingAttachmentPoint"/>
        public bool IsFloatingAttachmentPoint(String nodeId)
        {
            return this.floatingAttachmentPoints.Contains(nodeId);
        }

        /// <summary>
        /// This method is called by a BondProcessor instance when its method visit is called.
        /// </summary>
        public void AddParsedElement(ParsedElement bond)
        {
            // Only elements whose Name ends with Bond are accepted; any other element throws
            // ArgumentException.
            if (bond.Name.EndsWith("Bond"))
            {
                // The bond is registered in bondsId, bonds and both point maps; a repeated bond id
                // throws from Dictionary.Add.
                this.bondsId.Add(bond.Id);
                this.bonds.Add(bond.Id, bond);
                this.bondJoinPoint.Add(bond.Id, new Dictionary<string, Point>());
                this.bondOverlapJoinPoint.Add(bond.Id, new Dictionary<string, Point>());
                // B and E name the begin and end nodes and both are required.
                if (!bond.HasAttribute("B") || !bond.HasAttribute("E"))
                {
                    throw new System.ArgumentException("Element is corrupt");
                }
                String beginNode = bond.GetAttribute("B");
                // The bond is appended to both end nodes' lists; the indexer throws
                // KeyNotFoundException when AddN has not registered that node yet.
                this.joinedBonds[beginNode].Add(bond);
                String endNode = bond.GetAttribute("E");
                this.joinedBonds[endNode].Add(bond);
            }
            else
            {
                throw new System.ArgumentException("Element must be a bond");
            }
        }

        /// <summary>
        /// Returns a list with all bonds joined to the bond.
        /// </summary>
        public List<ParsedElement> GetJoinedBonds(String id)
        {
            // Returns the stored list itself rather than a copy, so anything added to it changes
            // the shared state; an unknown node id gives null.
            if (this.joinedBonds.ContainsKey(id))
            {
                return this.joinedBonds[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Counts the number of double bonds joined to a given node.
        /// </summary>
        public int CountDoubleBonds(String nodeId)
        {
            // The node must be registered, since an unknown id makes GetJoinedBonds return null
            // and the loop throw. Only an Order string of exactly "2" is counted, so an Order of
            // "1.5" is not.
            int counter = 0;
            foreach (ParsedElement bond in this.GetJoinedBonds(nodeId))
            {
                if (bond.HasAttribute("Order") && bond.GetAttribute("Order").Equals("2"))
                {
                    counter++;
                }
            }
            return counter;
        }

        /// <summary>
        /// In cdxml, a node is an allene when two two consecutive bonds, with order 2-double, are joined with an angle ~ 180 grades.
        /// </summary>
        public bool IsAllene(String nodeId)
        {
            // Same precondition as CountDoubleBonds: nodeId needs a joined-bond list, and fewer
            // than two joined bonds return false at once.
            List<ParsedElement> bonds = GetJoinedBonds(nodeId);
            if (bonds.Count < 2)
            {
                return false;
            }
            // Collects the neighbour at the far end of each joined bond whose Order is "2" or
            // "1.5"; bonds without Order are skipped.
            List<String> mediumNodes = new List<String>();
            foreach (ParsedElement bond in bonds)
            {
                if (bond.HasAttribute("Order"))
                {
                    String order = bond.GetAttribute("Order");
                    if (order.Equals("2") || order.Equals("1.5"))
                    {
                        // The far end is B unless B is this node, in which case it is E.
                        String mediumNodeId = bond.GetAttribute("B");
                        if (mediumNodeId.Equals(nodeId))
                        {
                            mediumNodeId = bond.GetAttribute("E");
                        }
                        mediumNodes.Add(mediumNodeId);
                    }

                }
            }
            // Exactly two such neighbours are required; one, or three and more, give false.
            if (mediumNodes.Count == 2)
            {
                // The central node is passed as the middle point of GeometricOperations.Cosine,
                // and the result must fall below CD_COSINE_170_DEGREES; each node needs stored
                // coordinates for ParseCoords.
                Point central = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(this.GetCoords(nodeId), null);
                Point p1 = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(this.GetCoords(mediumNodes[0]), null);
                Point p2 = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(this.GetCoords(mediumNodes[1]), null);
                return GeometricOperations.Cosine(p1, central, p2) < CD_COSINE_170_DEGREES;
            }
            return false;
        }

        /// <summary>
        /// Returns a list of bonds joined to the bond, those whose begin attribute is the same as the one of this bond.
        /// </summary>
        /// <param name="bond">A ParsedElement representing a Bond.</param>
        /// <returns>A list with joined bonds.</returns>
        public List<ParsedElement> FindBeginJoinedBonds(ParsedElement bond)
        {
            return this.FindJoinedBonds(bond, true);
        }

        /// <summary>
        /// Returns a list of bonds joined to the bond, those whose end attribute is the same as the one of this bond.
        /// </summary>
        /// <param name="bond">A ParsedElement representing a Bond.</param>
        /// <returns>A list with joined bonds</returns>
        public List<ParsedElement> FindEndJoinedBonds(ParsedElement bond)
        {
            return FindJoinedBonds(bond, false);
        }

        /// <summary>
        /// Returns a list of bonds joined to the bond.
        /// </summary>
        /// <param name="bond">A ParsedElement representing a Bond.</param>
        /// <param name="beginning">If true, it returns the bonds that are joined to the beginning of the input bond.
        /// If false, it returns the bonds that are joined to the end of the input bond.
        /// </param>
        /// <returns>A list with joined bonds</returns>
        private List<ParsedElement> FindJoinedBonds(ParsedElement bond, bool beginning)
        {
            // Returns a new list copied from the node's joined-bond list, so the result includes
            // the input bond itself when it was registered, and changing the result leaves the
            // stored list untouched.
            if (!bond.Name.EndsWith("Bond"))
            {
                throw new System.ArgumentException("Element must be a bond.");
            }

            List<ParsedElement> joinedBonds = new List<ParsedElement>();

            // Both B and E are required even though only one of them is read.
            if (!bond.HasAttribute("B") || !bond.HasAttribute("E"))
            {
                throw new System.ArgumentException("Element is corrupt");
            }

            if (beginning)
            {
                String begin = bond.GetAttribute("B");

                // The node must have been added through AddN; otherwise the indexer throws
                // KeyNotFoundException.
                foreach (ParsedElement joinedBond in this.joinedBonds[begin])
                {
                    joinedBonds.Add(joinedBond);
                }
            }
            else
            {
                String end = bond.GetAttribute("E");

                foreach (ParsedElement joinedBond in this.joinedBonds[end])
                {
                    joinedBonds.Add(joinedBond);
                }
            }
            return joinedBonds;
        }

        /// <summary>
        /// Returns true if the bond is joined to another one by its begin node.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>True if the bond is joined to another bond by its begin node.</returns>
        public bool IsBeginJoined(ParsedElement bond)
        {
            bool joined = false;

            // The list holds the bond itself when it was registered through AddParsedElement, so a
            // count above 1 means at least one other bond shares the begin node.
            List<ParsedElement> beginJoinedBonds = this.FindBeginJoinedBonds(bond);

            joined = (beginJoinedBonds != null && beginJoinedBonds.Count > 1);

            return joined;
        }

        /// <summary>
        /// Returns true if the bond is joined to another one by its end node.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>True if the bond is joined to another bond by its end node.</returns>
        public bool IsEndJoined(ParsedElement bond)
        {
            bool joined = false;

            List<ParsedElement> endJoinedBonds = this.FindEndJoinedBonds(bond);

            joined = (endJoinedBonds != null && endJoinedBonds.Count > 1);

            return joined;
        }

        /// <summary>
        /// Returns true if the two bonds are joined.
        /// </summary>
        /// <param name="bond1">A bond.</param>
        /// <param name="bond2">A bond.</param>
        /// <returns>True if the two bonds are joined.</returns>
        public bool IsJoined(ParsedElement bond1, ParsedElement bond2)
        {
            // Checks the end node's bonds first and then the begin node's, comparing by Id;
            // because each list holds bond1 itself, passing the same bond twice returns true.
            List<ParsedElement> endJoinedBonds = FindEndJoinedBonds(bond1);
            bool joined = false;
            foreach (ParsedElement endJoinedBond in endJoinedBonds)
            {
                if (endJoinedBond.Id == bond2.Id)
                {
                    joined = true;
                    break;
                }
            }
            if (!joined)
            {
                List<ParsedElement> beginJoinedBonds = FindBeginJoinedBonds(bond1);
                foreach (ParsedElement beginJoinedBond in beginJoinedBonds)
                {
                    if (beginJoinedBond.Id == bond2.Id)
                    {
                        joined = true;
                        break;
                    }
                }
            }
            return joined;
        }

        /// <summary>
        /// Returns a list of bonds that are cross to a given bond.
        /// </summary>
        /// <param name="bondId">A bond identifier.</param>
        /// <returns>A list of bonds that are cross to the given bond, null if does not have any bond.</returns>
        public List<ParsedElement> GetCrossBonds(String bondId)
        {
            // Returns the stored list itself, or null when CheckCrossBond filed nothing under this
            // bond.
            if (this.crossBonds.ContainsKey(bondId))
            {
                return this.crossBonds[bondId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a given node to the discarded ones it contains.
        /// </summary>
        /// <param name="fragmentId">Input node's fragment id.</param>
        /// <param name="node">Node to add to the discarded ones.</param>
        public void AddAttachmentPoint(String fragmentId, ParsedElement node)
        {
            // Each call builds a fresh comparer that orders nodes by ascending ZOrder.
            NodeZOrderComparator comparator = new NodeZOrderComparator();

            List<ParsedElement> discardedNodes = null;

            if (this.nodesZOrderByFragment.ContainsKey(fragmentId))
            {
                discardedNodes = this.nodesZOrderByFragment[fragmentId];
            }

            // The first node of a fragment creates and stores that fragment's list.
            if (discardedNodes == null)
            {
                discardedNodes = new List<ParsedElement>();

                if (!this.nodesZOrderByFragment.ContainsKey(fragmentId))
                {
                    this.nodesZOrderByFragment.Add(fragmentId, discardedNodes);
                }
            }

            // A node already in the list is not added again; otherwise it is appended and the
            // whole list re-sorted, so nodes with ZOrders added as 7, 3 and 5 end up ordered 3, 5,
            // 7.
            if (!discardedNodes.Contains(node))
            {
                discardedNodes.Add(node);
                // The nodes are automatically sorted by their ZOrder.
                discardedNodes.Sort(comparator);
            }

            // A node passed again with a different fragment gets the new fragment here, while it
            // stays in the old fragment's list.
            if (this.fragmentIdsByNode.ContainsKey(node))
            {
                this.fragmentIdsByNode.Remove(node);
            }

            this.fragmentIdsByNode.Add(node, fragmentId);
        }

        /// <summary>
        /// Returns the rank the node has in the discarded nodes it's fragment has.
        /// </summary>
        /// <param name="node">Node to obtain it's rank.</param>
        /// <returns>A number that represents the discarded node's rank.</returns>
        public int GetAttachmentPointRank(ParsedElement node)
        {
            // Throws KeyNotFoundException when the node was never passed to AddAttachmentPoint.
            String fragmentId = this.fragmentIdsByNode[node];

            List<ParsedElement> nodeIndexesByZOrder = null;

            if (this.nodeIndexesByZOrderByFragment.ContainsKey(fragmentId))
            {
                nodeIndexesByZOrder = this.nodeIndexesByZOrderByFragment[fragmentId];
            }

            // The snapshot list is created on the first rank request for a fragment.
            if (nodeIndexesByZOrder == null)
            {
                nodeIndexesByZOrder = new List<ParsedElement>();
                this.nodeIndexesByZOrderByFragment.Add(fragmentId, nodeIndexesByZOrder);
            }

            // Verify if new nodes have been added to the discarded ones.
            if (nodeIndexesByZOrder.Count != this.nodesZOrderByFragment[fragmentId].Count)
            {
                // Only a size change triggers the refresh, which keeps the snapshot in step as
                // long as nodes are only ever added.
                nodeIndexesByZOrder.Clear();
                nodeIndexesByZOrder.AddRange(this.nodesZOrderByFragment[fragmentId]);
            }

            // Ranks are 1-based in ZOrder order: ZOrders 3, 5 and 7 give ranks 1, 2 and 3. A node
            // not in the snapshot gets 0, because IndexOf returns -1.
            return nodeIndexesByZOrder.IndexOf(node) + 1;
        }

        /// <summary>
        /// Checks if a given bond is cross to another one in order to add these two bonds (this bond and the other)
        /// to the <code>crossBond</code> Map.
        /// </summary>
        /// <param name="bond">A bond.</param>
        public void CheckCrossBond(ParsedElement bond)
        {
            // Only bonds with B, E and a CrossingBonds attribute are considered; the attribute
            // lists crossed bond ids separated by single spaces.
            if (bond.HasAttribute("B") && bond.HasAttribute("E") && bond.HasAttribute("CrossingBonds"))
            {
                String[] crossBonds = bond.GetAttribute("CrossingBonds").Split(' ');
                int bondZOrder = bond.ZOrder;

                foreach (String bondCrossed in crossBonds)
                {
                    // Each listed id must be a registered bond, or the indexer throws
                    // KeyNotFoundException.
                    ParsedElement bondAux = (ParsedElement)this.bonds[bondCrossed];
                    int auxBondZOrder = bondAux.ZOrder;
                    // The pair is filed under whichever bond has the lower ZOrder: a bond with
                    // ZOrder 4 crossing one with ZOrder 9 stores the second under the first. Equal
                    // ZOrders fall to the else branch and are filed under the listed bond.
                    if (bondZOrder < auxBondZOrder)
                    {
                        if (!this.crossBonds.ContainsKey(bond.Id))
                        {
                            this.crossBonds.Add(bond.Id, new List<ParsedElement>());
                        }

                        this.crossBonds[bond.Id].Add(bondAux);
                    }
                    else
                    {
                        if (!this.crossBonds.ContainsKey(bondAux.Id))
                        {
                            this.crossBonds.Add(bondAux.Id, new List<ParsedElement>());
                        }

                        this.crossBonds[bondAux.Id].Add(bond);
                    }
                }
            }
        }

        /// <summary> Add to the crossingBonds attribute of the bonds the possible crossing bonds that are missed,
        /// because they don't have the attribute but they are crossing bonds. </summary>
        private void AddMissedCrossingBonds()
        {
            // Compares every registered bond with every other one, so the work grows with the
            // square of the bond count.
            foreach (ParsedElement bond in this.bonds.Values)
            {
                if (bond.HasAttribute("B") && bond.HasAttribute("E"))
                {
                    // Both end nodes need stored coordinates; the Point constructor receives the
                    // raw coordinate string.
                    Point P1 = new Point(coordinatesByNodeId[bond.GetAttribute("B")]);
                    Point P2 = new Point(coordinatesByNodeId[bond.GetAttribute("E")]);
                    double WidthP2 = BondProcessor<CDXMLEnvironment>.GetEndWidth(bond);
                    double WidthP1 = BondProcessor<CDXMLEnvironment>.GetBeginWidth(bond);
                    List<translator.utils.Line> linesCurrent = new List<translator.utils.Line>();
                    // The bond outline is the four sides of the quadrilateral GeometricLine builds
                    // from the centre line and its begin and end widths, walked left begin, left
                    // end, right end, right begin and back.
                    translator.utils.GeometricLine line1 = new translator.utils.GeometricLine(bond.Id,P1, P2, WidthP1, WidthP2);
                    linesCurrent.Add(new translator.utils.Line(line1.LeftBegin, line1.LeftEnd));
                    linesCurrent.Add(new translator.utils.Line(line1.LeftEnd, line1.RightEnd));
                    linesCurrent.Add(new translator.utils.Line(line1.RightEnd, line1.RightBegin));
                    linesCurrent.Add(new translator.utils.Line(line1.RightBegin, line1.LeftBegin));

                    //Now check if this bond already cross other
                    string[] crossBonds = new string[0];
                    // The existing ids are read once per outer bond, before any are appended
                    // below.
                    if (bond.HasAttribute("CrossingBonds"))
                    {
                        crossBonds = bond.GetAttribute("CrossingBonds").Split(' ');
                    }

                    foreach (ParsedElement bondAnother in this.bonds.Values)
                    {
                        // Bonds sharing any node with the current bond are skipped, so bonds
                        // meeting at an atom are never reported as crossing; bonds without B or E
                        // are skipped too.
                        if (!bondAnother.HasAttribute("B")
                            ||
                            !bondAnother.HasAttribute("E")
                            || bond.GetAttribute("B").Equals(bondAnother.GetAttribute("B"))
                            || bond.GetAttribute("B").Equals(bondAnother.GetAttribute("E"))
                            || bond.GetAttribute("E").Equals(bondAnother.GetAttribute("B"))
                            || bond.GetAttribute("E").Equals(bondAnother.GetAttribute("E")))
                        {
                            continue;
                        }
                        Point P1Another = new Point(coordinatesByNodeId[bondAnother.GetAttribute("B")]);
                        Point P2Another = new Point(coordinatesByNodeId[bondAnother.GetAttribute("E")]);
                        double WidthP2Another = BondProcessor<CDXMLEnvironment>.GetEndWidth(bondAnother);
                        double WidthP1Another = BondProcessor<CDXMLEnvironment>.GetBeginWidth(bondAnother);
                        List<translator.utils.Line> linesAnother = new List<translator.utils.Line>();
                        translator.utils.GeometricLine line2 = new translator.utils.GeometricLine(bondAnother.Id,P1Another, P2Another, WidthP1Another, WidthP2Another);
                        linesAnother.Add(new translator.utils.Line(line2.LeftBegin, line2.LeftEnd));
                        linesAnother.Add(new translator.utils.Line(line2.LeftEnd, line2.RightEnd));
                        linesAnother.Add(new translator.utils.Line(line2.RightEnd, line2.RightBegin));
                        linesAnother.Add(new translator.utils.Line(line2.RightBegin, line2.LeftBegin));
                        // A crossing is recorded only when GeometricOperations.RealIntersection
                        // reports that the two outlines intersect.
                        if (GeometricOperations.RealIntersection(linesCurrent, linesAnother))
                        {
                            // When the attribute exists, the id is added only if it is not already
                            // listed and the two bonds' absolute angles differ; the variable exist
                            // is cleared for either of those cases.
                            if (bond.GetAttribute("CrossingBonds") != null)
                            {
                                bool exist = true;
                                foreach (string crossBond in crossBonds)
                                {
                                    if (crossBond.Equals(bondAnother.Id))
                                    {
                                        exist = false;
                                    }
                                }
                                //these lines are to avoid parallel bonds.
                                if (Math.Abs(GeometricOperations.Angle(P1, P2)) ==
                                    Math.Abs(GeometricOperations.Angle(P1Another, P2Another))
                                )
                                {
                                    exist = false;
                                }

                                if (exist)
                                {
                                    // Appends after a single space and trims, e.g. an attribute
                                    // "12" and a crossing bond 15 give "12 15". Since the outer
                                    // loop reaches both bonds of a pair, each normally ends up
                                    // listing the other.
                                    bond.AddAttribute("CrossingBonds",
                                                      (bond.GetAttribute("CrossingBonds") + " " + bondAnother.Id).Trim());
                                }
                            }
                            else
                            {
                                // With no attribute yet, the crossing bond's id becomes the whole
                                // value, with no angle test.
                                bond.AddAttribute("CrossingBonds", bondAnother.Id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must run after every node and bond is registered. It first completes CrossingBonds
        /// attributes, then, node by node, collects the surrounding bonds into a JoinPoint (mitered
        /// bonds only) and an OverlapJoinPoint (every fully attributed bond) and stores their
        /// results. Running it twice without CleanUpEnvironment throws, because the results are
        /// stored with Dictionary.Add.
        /// </summary>
        public virtual void CalculateBondMitering()
        {
            List<String> nodeIds = new List<String>();
            // The node ids are copied into a separate list before the loop starts.
            nodeIds.InsertRange(0, this.joinedBonds.Keys);

            AddMissedCrossingBonds();
            
            foreach (String nodeId in nodeIds)
            {
                List<ParsedElement> bonds = this.joinedBonds[nodeId];
                // Coordinates are parsed from the stored string; a malformed number raises
                // FormatException, which is caught below so that only this node is skipped.
                String coords = this.coordinatesByNodeId[nodeId];
                String[] values = coords.Split(' ');
                double x = Double.Parse(values[0]);
                double y = Double.Parse(values[1]);
                Point initDrawableNodeCenter0 = new Point(x, y);
                try
                {
                    JoinPoint joinPoint = new JoinPoint(initDrawableNodeCenter0, nodeId);
                    OverlapJoinPoint overlapJoinPoint = new OverlapJoinPoint(initDrawableNodeCenter0, nodeId);
                    
                    foreach (ParsedElement bond in bonds)
                    {
                        // Bonds missing any of B, E, Display or Order add no point at this node.
                        if (bond.HasAttribute("B") && bond.HasAttribute("E")
                                && bond.HasAttribute("Display") && bond.HasAttribute("Order"))
                        {
                            string coordsBegin = this.coordinatesByNodeId[bond.GetAttribute("B")];
                            string coordsEnd = this.coordinatesByNodeId[bond.GetAttribute("E")];

                            bool oriented = false;

                            // The far end is chosen by comparing coordinate strings: if the bond's
                            // begin coordinates equal this node's, the far end is E; otherwise
                            // this node is taken as the bond's end and oriented is set, which
                            // decides below which wedge width belongs to this node.
                            if (coordsBegin == coords)
                            {
                                values = coordsEnd.Split(' ');
                            }
                            else
                            {
                                values = coordsBegin.Split(' ');
                                oriented = true;
                            }
                            double endX = Double.Parse(values[0]);
                            double endY = Double.Parse(values[1]);
                            Point p2 = new Point(endX, endY);

                            String display = bond.GetAttribute("Display");
                            bool doMiter = false;
                            // Defaults for displays not matched below: both widths are the
                            // document LineWidth, no mitering, and the overlap widths fall back to
                            // these widths.
                            double width = LineWidth;
                            double width2 = LineWidth;
                            double overlapWidth = -1; //these two lines are used if overlap width are different from width and width2
                            double overlapWidth2 = -1;
                            // The margin is doubled; a document MarginWidth of 2 adds 4 to each
                            // overlap width, and a bond's own MarginWidth replaces the document
                            // value before doubling.
                            double marginWidth = this.MarginWidth * 2; //used for margin joinpoints.

                            if (bond.HasAttribute("MarginWidth"))
                            {
                                marginWidth = Double.Parse(bond.GetAttribute("MarginWidth")) * 2;
                            }
                            // Bold bonds use the bold width for both sides and are mitered, except
                            // order-2 bonds whose computed double position is the center one.
                            if ("Bold" == display)
                            {
                                doMiter = true;
                                if (!bond.HasAttribute("BoldWidth"))
                                {
                                    width = width2 = this.BoldWidth;
                                }
                                else
                                {
                                    width = width2 = Double.Parse(bond.GetAttribute("BoldWidth"));
                                }
                                double lineWidth2 = 0;
                                if (!bond.HasAttribute("LineWidth"))
                                    lineWidth2 = this.LineWidth;
                                else
                                    lineWidth2 = Double.Parse(bond.GetAttribute("LineWidth"));
                                // For order 2 the base passed is half the bold width plus half the
                                // line width, but CalculateOverlapBondWidth replaces any base with
                                // 0 when the order exceeds 1, so the overlap is one bond spacing.
                                if (bond.HasAttribute("Order") && bond.GetAttribute("Order").Equals("2"))
                                {
                                    overlapWidth = overlapWidth2 = CalculateOverlapBondWidth(bond, (width / 2 + lineWidth2 / 2));
                                    if (BondProcessor<Environment>.CalculateDoublePosition(bond) == CENTER_DOUBLE_POSITION)
                                    {
                                        doMiter = false;
                                    }
                                }
                                else
                                    overlapWidth = overlapWidth2 = CalculateOverlapBondWidth(bond, width);
                            }
                            else if ("Hash" == display)
                            {
                                // Hashed bonds take the bold width but are neither mitered nor
                                // given a separate overlap width.
                                if (!bond.HasAttribute("BoldWidth"))
                                {
                                    width = width2 = this.BoldWidth;
                                }
                                else
                                {
                                    width = width2 = Double.Parse(bond.GetAttribute("BoldWidth"));
                                }
                            }
                            else if (bond.Name == "Wavy2Bond")
                            {
                                // Wavy2Bond is tested by element name, and only when the display
                                // is neither Bold nor Hash. It is mitered unless DoublePosition is
                                // exactly Center, in which case the widths stay at the document
                                // LineWidth.
                                if (bond.HasAttribute("DoublePosition"))
                                {
                                    if (bond.GetAttribute("DoublePosition") != CENTER_ALIGNMENT)
                                    {
                                        doMiter = true;
                                        if (!bond.HasAttribute("LineWidth"))
                                        {
                                            width = width2 = this.LineWidth;
                                        }
                                        else
                                            width = width2 = Double.Parse(bond.GetAttribute("LineWidth"));
                                    }
                                }
                                else
                                {
                                    doMiter = true;
                                    if (!bond.HasAttribute("LineWidth"))
                                    {
                                        width = width2 = this.LineWidth;
                                    }
                                    else
                                        width = width2 = Double.Parse(bond.GetAttribute("LineWidth"));
                                }
                                overlapWidth = overlapWidth2 = CalculateOverlapBondWidth(bond, width);
                            }
                            else if ("Wavy" == display)
                            {
                                // A plain Wavy display uses the bold width and is not mitered.
                                width = width2 = this.BoldWidth;
                            }
                            else if ("Dative" == display)
                            {
                                // A dative bond is mitered only at the node where oriented is
                                // false, that is where the begin coordinates match this node.
                                if (!oriented)
                                {
                                    doMiter = true;
                                }
                                width = width2 = bond.HasAttribute("LineWidth") ? Double.Parse(bond.GetAttribute("LineWidth")) : this.LineWidth;
                            }
                            else if ("Solid" == display)
                            {
                                // With both Order and DoublePosition present, the bond is mitered
                                // when the order is 3, or when the order is not 4 and the position
                                // is not Center; so Order 2 with DoublePosition Right is mitered
                                // and Order 4 is not.
                                string order = null;
                                if (bond.HasAttribute("Order") && bond.HasAttribute("DoublePosition"))
                                {
                                    order = bond.GetAttribute("Order");
                                    if (order == "3" || (order != "4" && bond.GetAttribute("DoublePosition") != CENTER_ALIGNMENT))
                                    {
                                        doMiter = true;
                                        if (!bond.HasAttribute("LineWidth"))
                                        {
                                            width = width2 = this.LineWidth;
                                        }
                                        else
                                            width = width2 = Double.Parse(bond.GetAttribute("LineWidth"));
                                    }
                                }
                                else if (bond.HasAttribute("Order"))
                                {
                                    // Without DoublePosition, every order other than 2 is mitered,
                                    // and order 2 is mitered unless CalculateDoublePosition
                                    // reports the center position.
                                    order = bond.GetAttribute("Order");
                                    if (!order.Equals("2") || !(BondProcessor<Environment>.CalculateDoublePosition(bond) == CENTER_DOUBLE_POSITION))
                                    {
                                        doMiter = true;
                                    }
                                    if (!bond.HasAttribute("LineWidth"))
                                    {
                                        width = width2 = this.LineWidth;
                                    }
                                    else
                                        width = width2 = Double.Parse(bond.GetAttribute("LineWidth"));
                                }
                                overlapWidth = overlapWidth2 = CalculateOverlapBondWidth(bond, width);

                            }
                            else if ("WedgedHashBegin" == display || "WedgedHashEnd" == display)
                            {
                                // Wedge widths are swapped by oriented so that width belongs to
                                // this node's end: if GetBeginWidth gives 0 and GetEndWidth gives
                                // 4, the end node gets width 4 and width2 0, the begin node width
                                // 0 and width2 4. Hashed wedges are not mitered.
                                if (oriented)
                                {
                                    width = BondProcessor<CDXMLEnvironment>.GetEndWidth(bond);
                                    width2 = BondProcessor<CDXMLEnvironment>.GetBeginWidth(bond);
                                }
                                else
                                {
                                    width = BondProcessor<CDXMLEnvironment>.GetBeginWidth(bond);
                                    width2 = BondProcessor<CDXMLEnvironment>.GetEndWidth(bond);
                                }
                            }
                            else if ("WedgeBegin" == display || "WedgeEnd" == display || "HollowWedgeBegin" == display || "HollowWedgeEnd"== display)
                            {
                                // Solid and hollow wedges are mitered, with the same width swap as
                                // hashed wedges.
                                doMiter = true;
                                if (oriented)
                                {
                                    width = BondProcessor<CDXMLEnvironment>.GetEndWidth(bond);
                                    width2 = BondProcessor<CDXMLEnvironment>.GetBeginWidth(bond);
                                }
                                else
                                {
                                    width = BondProcessor<CDXMLEnvironment>.GetBeginWidth(bond);
                                    width2 = BondProcessor<CDXMLEnvironment>.GetEndWidth(bond);
                                }
                            }
                            else if ("Dash" == display)
                            {
                                // Dashed bonds are mitered with the line width, and their overlap
                                // width is computed from it.
                                doMiter = true;
                                if (!bond.HasAttribute("LineWidth"))
                                {
                                    width = width2 = this.LineWidth;
                                }
                                else
                                    width = width2 = Double.Parse(bond.GetAttribute("LineWidth"));
                                overlapWidth = overlapWidth2 = CalculateOverlapBondWidth(bond, width);
                            }

                            // Only bonds flagged above contribute to the mitered join; the others
                            // get no stored mitered result at this node.
                            if (doMiter)
                            {
                                joinPoint.AddPoint(bond.Id, p2, width, width2);
                            }

                            // -1 marks an overlap width not set above; it then falls back to the
                            // drawing width.
                            if (overlapWidth == -1)
                            {
                                overlapWidth = width;
                            }
                            if (overlapWidth2 == -1)
                            {
                                overlapWidth2 = width2;
                            }
                            // Every qualifying bond joins the overlap calculation: with LineWidth
                            // 0.6, a single solid bond and a margin of 4, both sides get 4.6, and
                            // the margin itself is passed as the last argument.
                            overlapJoinPoint.AddPoint(bond.Id, p2, overlapWidth + marginWidth, overlapWidth2 + marginWidth,marginWidth);
                        }
                    }
                    foreach (ParsedElement bond in bonds)
                    {
                        // A null result is skipped, leaving that bond end without a stored mitered
                        // result.
                        JoinPointResult joinPointResult = joinPoint.GetResult(bond.Id);
                        if (joinPointResult != null)
                        {
                            String nodeAux = joinPointResult.NodeId;
                            String beginNodeId = bond.GetAttribute("B");
                            String endNodeId = bond.GetAttribute("E");

                            // The result's NodeId says which end of the bond it belongs to: equal
                            // to B stores it as the begin result, anything else as the end result.
                            if (beginNodeId.Equals(nodeAux))
                            {
                                this.SetBondJoinPointBeginResults(bond.Id, joinPointResult);
                            }
                            else
                            {
                                this.SetBondJoinPointEndResults(bond.Id, joinPointResult);
                            }
                        }

                        JoinPointResult overlapJoinPointResult = ((JoinPoint)overlapJoinPoint).GetResult(bond.Id);

                        if (overlapJoinPointResult != null)
                        {
                            Line points = BondProcessor<CDXMLEnvironment>.ParseCoords(bond);
                            String nodeOJR = overlapJoinPointResult.NodeId;
                            String beginNod = bond.GetAttribute("B");
                            String endNod = bond.GetAttribute("E");

                            // Overlap points at the begin node go under the keys ending in 1 and
                            // those at the end node under the keys ending in 2; each key can be
                            // set only once per bond.
                            if (nodeOJR.Equals(beginNod))
                            {
                                    this.SetOverlapJoinPointRight1(bond.Id, overlapJoinPointResult.Right);
                                    this.SetOverlapJoinPointCenter1(bond.Id, overlapJoinPointResult.Center);
                                    this.SetOverlapJoinPointLeft1(bond.Id, overlapJoinPointResult.Left);
                            }
                            else
                            {
                                this.SetOverlapJoinPointRight2(bond.Id, overlapJoinPointResult.Right);
                                this.SetOverlapJoinPointCenter2(bond.Id, overlapJoinPointResult.Center);
                                this.SetOverlapJoinPointLeft2(bond.Id, overlapJoinPointResult.Left);
                          }
                        }
                    }
                }
                catch (FormatException exception)
                {
                    // A number that fails to parse aborts only the current node: the stack trace
                    // goes to standard error and the loop moves on to the next node.
                    translator.utils.ExceptionUtils.WriteStackTrace(exception, System.Console.Error);
                }
            }
        }

        /// <summary>
        /// Calculates bond's overlap (bond's width, overlap and margin width).
        /// </summary>
        /// <param name="bond">Bond to calculate width with overlap.</param>
        /// <param name="bondWidth">Width of the bond.</param>
        /// <returns>Overlap width.</returns>
        public double CalculateOverlapBondWidth(ParsedElement bond, double bondWidth)
        {
            // The bond's own BondSpacing overrides the document value; either one is a percentage
            // of this bond's length.
            double bondSpace = this.BondSpacing;

            if (bond.HasAttribute("BondSpacing"))
            {
                bondSpace = Double.Parse(bond.GetAttribute("BondSpacing"));
            }

            Line line = BondProcessor<Environment>.ParseCoords(bond);

            double length = GeometricOperations.Distance(line.Begin, line.End);

            // For example a bond length of 30 with spacing 18 gives 30 * 18 / 100 = 5.4.
            bondSpace = (length * bondSpace / 100);

            double nOfLines = 1;

            // The Order string is parsed as the number of lines; an Order that does not parse
            // counts as 1.
            if (bond.HasAttribute("Order"))
            {
                try
                {
                    nOfLines = Double.Parse(bond.GetAttribute("Order"));
                }
                catch (System.FormatException)
                {
                    nOfLines = 1;
                }
            }
            // An order equal to WEDGED_WIDTH_BOLD_RATIO, that is 1.5, counts as two lines.
            if (nOfLines == WEDGED_WIDTH_BOLD_RATIO)
            {
                nOfLines = 2;
            }
            // With more than one line the passed width is dropped and only spacing remains: with
            // the 5.4 above, order 1 returns bondWidth, order 2 returns 5.4 and order 3 returns
            // 10.8.
            if (nOfLines > 1)
            {
                bondWidth = 0;
            }

            return bondWidth + bondSpace * (nOfLines - 1);
        }

        /// <summary>
        /// Returns appendants bonds (if any).
        /// </summary>
        /// <param name="bond">Bond to obtain appendants</param>
        /// <param name="begin">True to obtain appendants begins, false to obtain appendants ends.</param>
        /// <returns>The appendants bonds (if any).</returns>
        public ParsedElement[] FindAppendages(ParsedElement bond, bool begin)
        {
            // Returns null when B or E is missing; otherwise a two-slot array whose slots stay
            // null when no joined bond qualifies on that side.
            ParsedElement[] appendages;

            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                // The environment is taken from the bond itself and must be a CDXMLEnvironment, or
                // the cast throws.
                CDXMLEnvironment environment = (CDXMLEnvironment)bond.Environment;

                List<ParsedElement> joinedBonds = new List<ParsedElement>();

                if (begin)
                {
                    joinedBonds = environment.FindBeginJoinedBonds(bond);
                }
                else
                {
                    joinedBonds = environment.FindEndJoinedBonds(bond);
                }



                String joinNode = begin ? bond.GetAttribute("B") : bond.GetAttribute("E");
                Line points = ParseCoords(bond);

                // commonPoint is the chosen end of this bond and otherCommonPoint its opposite
                // end; the cosine is taken with commonPoint as the middle point.
                Point commonPoint = begin ? new Point(points.Begin.X, points.Begin.Y) : new Point(points.End.X, points.End.Y);
                Point otherCommonPoint = begin ? new Point(points.End.X, points.End.Y) : new Point(points.Begin.X, points.Begin.Y);

                // Minimum cosine.
                double threshold1 = COSINE_THRESHOLD_OUT;
                // Each side starts at COSINE_THRESHOLD_OUT and is raised to the best cosine found,
                // so on each side the joined bond with the largest cosine wins;
                // COSINE_THRESHOLD_IN, Math.Cos(PI / 12), is the upper bound a cosine may reach
                // and still qualify.
                double threshold2 = COSINE_THRESHOLD_OUT;

                appendages = new ParsedElement[2]; // 0 - left appendage, 1 - right appendage

                foreach (ParsedElement joinedBond in joinedBonds)
                {
                    // The bond itself is in the joined list and is skipped by reference.
                    if (joinedBond == bond)
                        continue;

                    Line points2 = ParseCoords(joinedBond);

                    // The appendage's far point is its end away from the shared node: E when its B
                    // is the shared node, otherwise B.
                    Point appendagePoint = null;

                    // Fint common point.
                    if (joinedBond.GetAttribute("B") == joinNode)
                    {
                        appendagePoint = new Point(points2.End.X, points2.End.Y);
                    }
                    else
                    {
                        appendagePoint = new Point(points2.Begin.X, points2.Begin.Y);
                    }

                    double cosine = GeometricOperations.Cosine(appendagePoint.X, appendagePoint.Y, commonPoint.X, commonPoint.Y, otherCommonPoint.X, otherCommonPoint.Y);
                    double orientation = GeometricOperations.Orientation(otherCommonPoint.X, otherCommonPoint.Y, commonPoint.X,
                        commonPoint.Y, appendagePoint.X, appendagePoint.Y);

                    // A positive Orientation sends the bond to slot 0, zero or negative to slot 1;
                    // a slot takes a bond only when its cosine beats the slot's current best and
                    // does not exceed COSINE_THRESHOLD_IN.
                    if (orientation > 0)
                    {
                        if (cosine > threshold1 && cosine <= COSINE_THRESHOLD_IN)
                        {
                            appendages[0] = joinedBond;
                            threshold1 = cosine;
                        }
                    }
                    else
                    {
                        if (cosine > threshold2 && cosine <= COSINE_THRESHOLD_IN)
                        {
                            appendages[1] = joinedBond;
                            threshold2 = cosine;
                        }
                    }

                }

            }
            else
            {
                appendages = null;
            }

            return appendages;
        }

        /// <summary>
        /// Return the coordinates at which the bond begins and ends.
        /// </summary>
        /// <param name="bond">Bond whose coordinates are desired.</param>
        /// <returns>An object containing the coordinates at which the bond begins and ends.</returns>
        public static Line ParseCoords(ParsedElement bond)
        {
            // Reads both end nodes' coordinate strings from the bond's own environment and parses
            // the first two values of each. Returns null when B or E is missing; a node without
            // stored coordinates makes GetCoords return null and Split throw.
            Line line;

            if (bond.HasAttribute("B") && bond.HasAttribute("E"))
            {
                String B = bond.GetAttribute("B");
                String E = bond.GetAttribute("E");

                String[] initCoords = ((CDXMLEnvironment)bond.Environment).GetCoords(B).Split(' ');
                String[] endCoords = ((CDXMLEnvironment)bond.Environment).GetCoords(E).Split(' ');

                Point P1 = new Point();
                Point P2 = new Point();

                P1.X = Double.Parse(initCoords[0]);
                P1.Y = Double.Parse(initCoords[1]);
                P2.X = Double.Parse(endCoords[0]);
                P2.Y = Double.Parse(endCoords[1]);

                line = new Line(P1, P2);
            }
            else
            {
                line = null;
            }

            return line;
        }

        /// <summary>
        /// Sets the bondId of a given bond and its joint point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="bondJoinPointALPResult">A bond join point calculation.</param>
        private void SetBondJoinPointBeginResults(String bondId, JoinPointResult bondJoinPointBeginResult)
        {
            // Dictionary.Add makes this a set-once value per bond until CleanUpEnvironment.
            this.bondJoinPointBeginResults.Add(bondId, bondJoinPointBeginResult);
        }

        /// <summary>
        /// Returns a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's join point calculation.</returns>
        public JoinPointResult GetBondJoinPointBeginResults(String bondId)
        {
            // Null when the bond got no mitered join result at its begin node.
            if (this.bondJoinPointBeginResults.ContainsKey(bondId))
            {
                return this.bondJoinPointBeginResults[bondId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the bondId of a given bond and its joint point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="bondJoinPointALPResult">A bond join point calculation.</param>
        private void SetBondJoinPointEndResults(String bondId, JoinPointResult bondJoinPointEndResult)
        {
            this.bondJoinPointEndResults.Add(bondId, bondJoinPointEndResult);
        }

        /// <summary>
        /// Returns a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's join point calculation.</returns>
        public JoinPointResult GetBondJoinPointEndResults(String bondId)
        {
            // Null when the bond got no mitered join result at its end node.
            if (this.bondJoinPointEndResults.ContainsKey(bondId))
            {
                return this.bondJoinPointEndResults[bondId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's right line join point calculation.</returns>
        public Point GetOverlapJoinPointRight1(String bondId)
        {
            // The bond must have been registered by AddParsedElement, or the outer indexer throws
            // KeyNotFoundException; a registered bond without this point gives null. The five
            // getters below work the same way.
            if (this.bondOverlapJoinPoint[bondId].ContainsKey(OVERLAP_JOIN_POINT_RIGHT_1))
            {
                return this.bondOverlapJoinPoint[bondId][OVERLAP_JOIN_POINT_RIGHT_1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="list">A list of ALPResults with the bond's right line join point calculations.</param>
        private void SetOverlapJoinPointRight1(String bondId, Point point)
        {
            // Add throws if this point was already set for the bond, so each overlap point is
            // written once per run; the five setters below follow the same rule.
            this.bondOverlapJoinPoint[bondId].Add(OVERLAP_JOIN_POINT_RIGHT_1, point);
        }

        /// <summary>
        /// Gets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's center line join point calculation.</returns>
        public Point GetOverlapJoinPointCenter1(String bondId)
        {
            if (this.bondOverlapJoinPoint[bondId].ContainsKey(OVERLAP_JOIN_POINT_CENTER_1))
            {
                return this.bondOverlapJoinPoint[bondId][OVERLAP_JOIN_POINT_CENTER_1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="list">A list of ALPResults with the bond's center line join point calculations.</param>
        private void SetOverlapJoinPointCenter1(String bondId, Point point)
        {
            this.bondOverlapJoinPoint[bondId].Add(OVERLAP_JOIN_POINT_CENTER_1, point);
        }

        /// <summary>
        /// Gets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's left line join point calculation.</returns>
        public Point GetOverlapJoinPointLeft1(String bondId)
        {
            if (this.bondOverlapJoinPoint[bondId].ContainsKey(OVERLAP_JOIN_POINT_LEFT_1))
            {
                return this.bondOverlapJoinPoint[bondId][OVERLAP_JOIN_POINT_LEFT_1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="list">A list of ALPResults with the bond's left line join point calculations.</param>
        private void SetOverlapJoinPointLeft1(String bondId, Point point)
        {
            this.bondOverlapJoinPoint[bondId].Add(OVERLAP_JOIN_POINT_LEFT_1, point);
        }

        /// <summary>
        /// Gets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's right line join point calculation.</returns>
        public Point GetOverlapJoinPointRight2(String bondId)
        {
            if (this.bondOverlapJoinPoint[bondId].ContainsKey(OVERLAP_JOIN_POINT_RIGHT_2))
            {
                return this.bondOverlapJoinPoint[bondId][OVERLAP_JOIN_POINT_RIGHT_2];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="list">A list of ALPResults with the bond's right line join point calculations.</param>
        private void SetOverlapJoinPointRight2(String bondId, Point point)
        {
            this.bondOverlapJoinPoint[bondId].Add(OVERLAP_JOIN_POINT_RIGHT_2, point);
        }

        /// <summary>
        /// Gets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's center line join point calculation.</returns>
        public Point GetOverlapJoinPointCenter2(String bondId)
        {
            if (this.bondOverlapJoinPoint[bondId].ContainsKey(OVERLAP_JOIN_POINT_CENTER_2))
            {
                return this.bondOverlapJoinPoint[bondId][OVERLAP_JOIN_POINT_CENTER_2];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="list">A list of ALPResults with the bond's center line join point calculations.</param>
        private void SetOverlapJoinPointCenter2(String bondId, Point point)
        {
            this.bondOverlapJoinPoint[bondId].Add(OVERLAP_JOIN_POINT_CENTER_2, point);
        }

        /// <summary>
        /// Gets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <returns>A ALPResult with the result of the bond's left line join point calculation.</returns>
        public Point GetOverlapJoinPointLeft2(String bondId)
        {
            if (this.bondOverlapJoinPoint[bondId].ContainsKey(OVERLAP_JOIN_POINT_LEFT_2))
            {
                return this.bondOverlapJoinPoint[bondId][OVERLAP_JOIN_POINT_LEFT_2];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets a given bond's join point calculation.
        /// </summary>
        /// <param name="bond">A bond.</param>
        /// <param name="list">A list of ALPResults with the bond's left line join point calculations.</param>
        private void SetOverlapJoinPointLeft2(String bondId, Point point)
        {
            this.bondOverlapJoinPoint[bondId].Add(OVERLAP_JOIN_POINT_LEFT_2, point);
        }

        /// <summary>
        /// Returns the text attached to a given node. 
        /// </summary>
        /// <param name="nodeId">A node.</param>
        /// <returns>Returns null if does not exist a text attached to the node.</returns>
        public ParsedElement GetAttachedText(String nodeId)
        {
            // Returns the relocated copy stored by AddN, whose Value holds all S parts joined, or
            // null when the node was added without text.
            if (attachedText.ContainsKey(nodeId))
            {
                return this.attachedText[nodeId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the coordinates of a given node. These coordinates are in Chemdraw format: 
        /// the x and y coordinates separeted by a space.
        /// </summary>
        /// <param name="nodeId">A node.</param>
        /// <returns>Returns null if does not exist the node.</returns>
        public String GetCoords(String nodeId)
        {
            // Returns the raw string stored by AddN, with the coordinates separated by spaces;
            // null for unknown ids.
            if (this.coordinatesByNodeId.ContainsKey(nodeId))
            {
                return this.coordinatesByNodeId[nodeId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the node's MarginWidth string as given, unparsed, or null when the node had
        /// none.
        /// </summary>
        public String GetNodeMarginWidth(String nodeId)
        {
            if (this.marginWidthsByNodeId.ContainsKey(nodeId))
            {
                return this.marginWidthsByNodeId[nodeId];
            }
            else
            {
                return null;
            }
        }

        public JoinPoint GetJoinPoint(String nodeId)
        {
            // Reads the join point map inherited from Environment; unknown ids give null.
            if (this.myJoinPoints.ContainsKey(nodeId))
            {
                return this.myJoinPoints[nodeId];
            }
            else
            {
                return null;
            }
        }

        public void SetJoinPoint(String nodeId, JoinPoint joinPoint)
        {
            // Add throws for a node id that already has a join point.
            this.myJoinPoints.Add(nodeId, joinPoint);
        }

        /// <summary>
        /// Centre of the path's bounds after truncation to whole units: bounds with X 10.7 and
        /// width 5.6 truncate to 10 and 5, giving the range 10..15 and a middle of 12.5.
        /// </summary>
        public Point CalculateShapeMiddle(GraphicsPath shape)
        {
            double[] shapeXRange = CalculateRangeInX(shape);
            double[] shapeYRange = CalculateRangeInY(shape);
            double middleX = (shapeXRange[1] - shapeXRange[0]) / 2 + shapeXRange[0];
            double middleY = (shapeYRange[1] - shapeYRange[0]) / 2 + shapeYRange[0];

            return new Point(middleX, middleY);
        }

        public double[] CalculateRangeInX(GraphicsPath shape)
        {
            // Rectangle.Truncate cuts X and Width separately, so the range ends at truncated X
            // plus truncated Width rather than at the truncated right edge.
            double min = Rectangle.Truncate(shape.GetBounds()).X;
            double max = Rectangle.Truncate(shape.GetBounds()).X + Rectangle.Truncate(shape.GetBounds()).Width;
            double[] shapeXRange = new double[2] { min, max };

            return shapeXRange;
        }

        public double[] CalculateRangeInY(GraphicsPath shape)
        {
            double min = Rectangle.Truncate(shape.GetBounds()).Y;
            double max = Rectangle.Truncate(shape.GetBounds()).Y + Rectangle.Truncate(shape.GetBounds()).Height;
            double[] shapeYRange = new double[2] { min, max };
            return shapeYRange;
        }

        /// <summary>
        /// Flattens the path in place, so the caller's path loses its curves, then samples each
        /// straight piece through AlgebraicOperations.BezierFunction with 0.1 as its first
        /// argument, appending all samples in path order.
        /// </summary>
        public List<Point> GetPerimeterOfShape(GraphicsPath shape)
        {
            shape.Flatten();

            List<Point> pathPoints = new List<Point>();

            for (int i = 0; i < shape.PointCount; i++)
            {
                PathPointType pathType = (PathPointType)shape.PathTypes[i];
                List<Point> points = new List<Point>();

                // Only points whose type byte equals Line exactly are sampled, together with the
                // point before them; start points serve only as that previous point.
                if (pathType == PathPointType.Line)
                {
                    Point initPointOfBez = new Point(shape.PathPoints[i-1].X, shape.PathPoints[i-1].Y);
                    Point endPointOfBez = new Point(shape.PathPoints[i].X, shape.PathPoints[i].Y);
                    points.Add(initPointOfBez);
                    points.Add(endPointOfBez);
                    //convert this bez to set of points
                    pathPoints.InsertRange(pathPoints.Count, AlgebraicOperations.BezierFunction(0.1, points));
                }
                else if (pathType == PathPointType.Bezier)
                {
                    // A curve point is read together with the two points after it and the one
                    // before it, as a four-point curve.
                    Point initPointOfBez = new Point(shape.PathPoints[i-1].X, shape.PathPoints[i-1].Y);
                    Point initAuxPointOfBez = new Point(shape.PathPoints[i].X, shape.PathPoints[i].Y);
                    Point endAuxPointOfBez = new Point(shape.PathPoints[i + 1].X, shape.PathPoints[i + 1].Y);
                    Point endPointOfBez = new Point(shape.PathPoints[i + 2].X, shape.PathPoints[i + 2].Y);
                    points.Add(initPointOfBez);
                    points.Add(initAuxPointOfBez);
                    points.Add(endAuxPointOfBez);
                    points.Add(endPointOfBez);
                    //convert this bez to set of points
                    pathPoints.InsertRange(pathPoints.Count, AlgebraicOperations.BezierFunction(0.1, points));
                }
            }


            return pathPoints;
        }

        /// <summary>
        /// Returns a path representing the input text.
        /// </summary>
        /// <param name="text">An S element.</param>
        public GraphicsPath CreateAreaFromText(ParsedElement text, int begin, int end)
        {
            // Returns null when the text has no P attribute.
            if (text.HasAttribute("P"))
            {
                Point P = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(text.GetAttribute("P"), text);

                float X = (float)P.X;
                float Y = (float)P.Y;

                // The layout comes from the private CreateTextLayout with rotation enabled, and
                // uses Winding fill so overlapping glyph contours count as filled.
                GraphicsPath textLayout = CreateTextLayout(text, true);
                textLayout.FillMode = FillMode.Winding;
                for (int i = 0; i < textLayout.PointCount - 1; i++)
                {

                    if (textLayout.PathTypes[i].Equals(PathPointType.Start))
                    {
                        textLayout.StartFigure();
                        continue;
                    }

                    if (textLayout.PathTypes[i].Equals(PathPointType.Line) || textLayout.PathTypes[i].Equals(PathPointType.Bezier) || textLayout.PathTypes[i].Equals(PathPointType.Bezier))
                    {
                        textLayout.AddLine(new PointF(textLayout.PathPoints[i].X + X, textLayout.PathPoints[i].Y +
                                                                                      Y),
                                          new PointF(textLayout.PathPoints[i - 1].X+ X, textLayout.PathPoints[i - 1].Y +
                                                                                              Y));
                        continue;
                    }

                    if (textLayout.PathTypes[i].Equals(PathPointType.CloseSubpath))
                    {
                        textLayout.CloseFigure();
                        continue;
                    }
                }
                return textLayout;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a path representing the input text.
        /// </summary>
        /// <param name="text">An S element.</param>
        public GraphicsPath CreateAreaFromText(ParsedElement text)
        {
            // Returns null when the text has no S child; otherwise the length of the first S value
            // is passed as the end index.
            String textValue = null;
            List<ParsedElement> subTextArray = text.GetElements("S");

            if (subTextArray.Count>0)
            {
                textValue = (subTextArray[0]).Value;
            }
            else
            {
                return null; 
            }
            return CreateAreaFromText(text, 0, textValue.Length);
        }

        /// <summary>
        /// Returns a path representing the input text.
        /// </summary>
        /// <param name="text">An S element.</param>
        public GraphicsPath CreateAreaFromText(ParsedElement text, int begin)
        {
            // Same as the overload above but with a caller-given begin index; null when there is
            // no S child.
            String textValue = null;
            List<ParsedElement> subTextArray = text.GetElements("S");
            if (subTextArray.Count>0)
            {
                textValue = (subTextArray[0]).Value;
            }
            else
            {
                return null;
            }
            return CreateAreaFromText(text, begin, textValue.Length);
        }

        private GraphicsPath CreateTextLayout(ParsedElement text, bool rotated)
        {
            // Returns null when the text has no P attribute.
            if (text.HasAttribute("P"))
            {
                GraphicsPath textLayout = new GraphicsPath();
                Point P = CDXMLProcessor<CDXMLEnvironment>.ParseCoords(text.GetAttribute("P"), text);

                float X = (float)P.X;
                float Y = (float)P.Y;

                string value = "";
                string captionFont = "";
                string fontSize = "";
                int styles = 0; //font-style bold, italic or normal
                // Font, size, value and face come from the first S child only; with no S child the
                // size string stays empty and float.Parse throws below.
                List<ParsedElement> subTextArray = text.GetElements("S");
                if (subTextArray.Count > 0)
                {
                    captionFont = (subTextArray[0]).GetAttribute("Font");
                    fontSize = (subTextArray[0]).GetAttribute("Size");
                    value = (subTextArray[0]).Value;


                    StyleElement styleElement = new StyleElement((subTextArray[0]).GetAttribute("Face"));

                    // Bold takes precedence: italic is set only when the face is not bold, so a
                    // bold italic face yields style 1.
                    if (styleElement.IsBold())
                    {
                        styles |= 1; //FontStyle.Bold
                    }
                    else if (styleElement.IsItalic())
                    {
                        styles |= 2; //FontStyle.Italic
                    }
                }

                float size = float.Parse(fontSize);

                float rotationAngle = 0;

                if (rotated)
                {
                    if (text.HasAttribute("RotationAngle"))
                    {
                        // CreateAngle turns the attribute into degrees, and that value is handed
                        // on to the public CreateTextLayout as rotationAngle.
                        rotationAngle = (float)CreateAngle(text.GetAttribute("RotationAngle"));
                        Matrix matrix = new Matrix();
                        matrix.RotateAt(rotationAngle, new PointF(X, Y + size), MatrixOrder.Append);
                        textLayout.Transform(matrix);
                    }
                }

                // Replaces the path created above with the one built by the public overload, which
                // places and rotates the string.
                textLayout = this.CreateTextLayout(value, X, Y, captionFont,
                                                           styles, float.Parse(fontSize), rotationAngle);
                return textLayout;
            }
            else
            {
                return null;
            }
        }

        public GraphicsPath CreateTextLayout(String value, double x, double y,
                                                    String fontName, int styles,
                                                    float fontSize, double rotationAngle)
        {
            GraphicsPath textLayout = new GraphicsPath();
            FontFamily fontFamily;
            // A family name GDI+ cannot find makes the FontFamily constructor throw
            // ArgumentException; the Font constructor then supplies its substitute family instead.
            try
            {
                fontFamily = new FontFamily(fontName);
            }
            catch (ArgumentException)
            {
                Font testFont = new Font(fontName, 10, FontStyle.Regular, GraphicsUnit.Pixel);
                fontFamily = testFont.FontFamily;

            }
            Font appliedFont = new Font(fontName, 10, (FontStyle)styles, GraphicsUnit.Pixel);
            appliedFont = new Font(appliedFont.FontFamily, fontSize);
            // The string's layout origin is fontSize above y, with GenericTypographic so no extra
            // padding is added; y 100 and size 12 start the layout at 88.
            textLayout.AddString(
                value,
                fontFamily,
                styles,
                fontSize,
                new PointF((float)x, (float)y - (float)fontSize),
                StringFormat.GenericTypographic
            );

            // Rotates about (x, y); the angle goes through DegreesToRadians and is then multiplied
            // by 180 / PI before RotateAt, which takes degrees.
            if (rotationAngle != 0)
            {
                Matrix matrix = new Matrix();
                float rotationAngleDegrees = (float)(GeometricOperations.DegreesToRadians(rotationAngle) * 180 / Math.PI);
                PointF relativePoint = new PointF((float)x, (float)y);
                matrix.RotateAt(rotationAngleDegrees, relativePoint);
                textLayout.Transform(matrix);
            }
            return textLayout;
        }

        public Region CreateAreaFromCompositeText(CompositeTextConfiguration text)
        {
            // The region starts empty so every part path is added to it by Union.
            Region compositeText = new Region();
            compositeText.MakeEmpty();

            double longestTextLength = 0;
            double textLength = 0;
            foreach (TextConfiguration textLine in text.Lines)
            {
                double x = textLine.X;
                double y = textLine.Y;
                double relativeY = 0;
                
                // Right-justified lines are built from the last part backwards: x starts at the
                // line point and each part moves left by its advance before being placed, so the
                // line ends at X. Parts 10 and 6 wide at X 50 land at 34 and 44.
                if (text.Justification == TextConfiguration.theRightJustification)
                {
                    for (int i = textLine.Parts.Count - 1; i >= 0; i--)
                    {
                        String part = textLine.Parts[i];

                        // Empty parts are skipped; fonts and colours are looked up by the part's
                        // index as a string, so lookups stay aligned with Parts even when parts
                        // are skipped.
                        if (part.Equals(""))
                        {
                            continue;
                        }
                        translator.graphics.Font font = textLine.GetFont(i.ToString());
                        translator.graphics.Color color = textLine.GetColor(i.ToString());

                        textLength = GetAdvance(font, part);
                        GraphicsPath path = CreatePlatformFontFromFont(font, part, text.LineHeight);

                        x = x - textLength;
                        // Each part's top is derived from the line's Y by GetRelativeYWithOffset,
                        // which places superscripts higher and subscripts lower than regular
                        // parts.
                        relativeY = GetRelativeYWithOffset(font, y);

                        Matrix translation = new Matrix();

                        translation.Translate((float)x, (float)relativeY);

                        path.Transform(translation);
                        compositeText.Union(path);
                    }
                }
                else if (text.Justification == TextConfiguration.theLeftJustification ||
                         text.Justification == TextConfiguration.theCenterJustification)
                    {
                        // Left and center lines are built forwards from the line point, advancing
                        // x by each part's width; the longest line total is kept for centring.
                        double totalTextLength = 0;
                        for (int i = 0; i < textLine.Parts.Count; i++)
                        {
                            String part = textLine.Parts[i];
                            if (part.Equals(""))
                            {
                                continue;
                            }
                            
                            translator.graphics.Font font = textLine.GetFont(i.ToString());
                            translator.graphics.Color color = textLine.GetColor(i.ToString());
                        
                            textLength = GetAdvance(font, part);
                        
                            GraphicsPath path = CreatePlatformFontFromFont(font, part, text.LineHeight);
                        
                            relativeY = GetRelativeYWithOffset(font, y);
                        
                            Matrix translation = new Matrix();
                        
                            translation.Translate((float)x, (float)relativeY);
                        
                            path.Transform(translation);
                        
                            compositeText.Union(path);

                            x += textLength;
                            totalTextLength += textLength;
                        }
                        if (totalTextLength > longestTextLength)
                        {
                            longestTextLength = totalTextLength;
                        }
                    }
                
            }
            // Matrix.Translate prepends by default, so the center shift is applied before the
            // rotation about the first line's point: a longest line of 40 moves all text 20 units
            // left along the unrotated text direction, then everything is rotated.
            Matrix matrix = new Matrix();
            // about the first line's point, as TextConverter writes the rotation (not about 0,0)
            if (text.Lines.Count > 0) matrix.RotateAt((float)text.RotationAngle, new PointF((float)text.Lines[0].X, (float)text.Lines[0].Y));
            if (text.Justification == TextConfiguration.theCenterJustification)
            {
                matrix.Translate((float)(-longestTextLength/2), 0);
            }
            compositeText.Transform(matrix);
            
            return compositeText;
        }

        public double GetAdvance(translator.graphics.Font font, String part)
        {
            // Bold and italic map to the GDI+ FontStyle flags 1 and 2 and may both be set.
            double advance = 0;
            translator.graphics.StyleElement style = font.Style;
            int styles = 0;
            if (style.IsBold())
            {
                styles |= 1;
            }
            if (style.IsItalic())
            {
                styles |= 2;
            }

            // Size is parsed from the font's string and interpreted in pixels.
            Font platformFont = new Font(font.Name, Single.Parse(font.Size), (FontStyle)styles,
                                         GraphicsUnit.Pixel);
            // A temporary control supplies a Graphics for measuring; both are disposed before
            // returning.
            System.Windows.Forms.Control control1 = new System.Windows.Forms.Control();
            Graphics test = control1.CreateGraphics();
            test.PageUnit = GraphicsUnit.Pixel;
            StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
            // Trailing spaces are measured, so a part ending in a space still pushes the next part
            // to the right.
            stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            advance = test.MeasureString(part, platformFont, new PointF(0, 0), stringFormat).Width;
            test.Dispose();
            control1.Dispose();
            // Sub- and superscript widths are scaled by FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT,
            // matching the 0.75 scale CreatePlatformFontFromFont applies to their outlines.
            if (style.IsSuperscript() || style.IsSubscript())
            {
                advance = advance * FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT;
            }
            return advance;
        }

        /// <summary>
        /// Gets the Diference between the base line and the initial point of the substring inside superscript or subscript.
        /// </summary>
        /// <param name="font">The text font where the line is set.</param>
        /// <param name="relativeY">The base line height.</param>
        /// <returns>The Diference between the base line and the initial point of the substring inside superscript or subscript.</returns>
        public double GetRelativeYWithOffset(translator.graphics.Font font, double relativeY)
        {
            translator.graphics.StyleElement style = font.Style;
            // Metrics always come from the regular style of the family, whatever the part's own
            // face.
            Font platformFont = new Font(font.Name, Single.Parse(font.Size), FontStyle.Regular, GraphicsUnit.Pixel);
            double platformFontAscent = platformFont.FontFamily.GetCellAscent(FontStyle.Regular);
            // The ascent in pixels is size times cell ascent over em height: size 10 with ascent
            // 1800 and em height 2000 gives 9. A regular part then starts at y - 9, a superscript
            // at y - 11.25 and a subscript at y - 4.95.
            double textSizeInPixels = double.Parse(font.Size) * platformFontAscent / platformFont.FontFamily.GetEmHeight(FontStyle.Regular);
            float offset = 0;
            if (style.IsSuperscript())
            {
                offset = (float)relativeY - (float)(textSizeInPixels * LINE_HEIGHT_PERCENT_FOR_SUPERSCRIPT);
            }
            else if (style.IsSubscript())
            {
                offset = (float)relativeY - (float)(textSizeInPixels * LINE_HEIGHT_PERCENT_FOR_SUBSCRIPT);
            }
            else
            {
                offset = (float)relativeY - (float)textSizeInPixels;
            }
            return offset;
        }

        /// <summary>
        /// Gets the sub or superscript text middle-top point (the initial point) Y-value.
        /// </summary>
        /// <param name="font">The text font where the sub or superscript text is contained.</param>
        /// <param name="baseLineY">The baseLine's Y-value.</param>
        /// <returns>The sub or superscript text middle-top point (the initial point) Y-value.</returns>
        public double GetSubOrSuperScriptMiddleY(translator.graphics.Font font, double baseLineY)
        {
            double middlePointY = 0;
            double offsetToMove = 0;
            translator.graphics.StyleElement style = font.Style;
            double textSize = double.Parse(font.Size);
            Font platformFont = new Font(font.Name, (float)textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            double platformFontAscent = platformFont.FontFamily.GetCellAscent(FontStyle.Regular);
            double textSizeInPixels = textSize * platformFontAscent / platformFont.FontFamily.GetEmHeight(FontStyle.Regular);
            // Ascent and descent are scaled by FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT to match
            // the reduced size of the part.
            double textSizeInPixelsUsed = textSize * FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT *
                                          platformFontAscent / platformFont.FontFamily.GetEmHeight(FontStyle.Regular);
            double platformFontDescent = platformFont.FontFamily.GetCellDescent(FontStyle.Regular);
            double textSizeInPixelsDescentUsed = textSize * FONT_SIZE_PERCENT_FOR_SUB_OR_SUPERSCRIPT *
                                                 platformFontDescent / platformFont.FontFamily.GetEmHeight(FontStyle.Regular);

            // With size 10, ascent 1800, descent 400 and em height 2000: full ascent 9, reduced
            // ascent 6.75, reduced descent 1.5, and a difference of 5.25, half of which, 2.625, is
            // subtracted at the end.
            double yDiferenceTextSizes = textSizeInPixelsUsed - textSizeInPixelsDescentUsed;

            //Set the superscript or subscript text relative to the base line.
            if (style.IsSubscript())
            {
                // A subscript's middle sits a quarter ascent below the baseline, 2.25 in the
                // example, so the result is baseLineY + 2.25 - 2.625.
                middlePointY = baseLineY + textSizeInPixels * 0.25;
            }
            else if (style.IsSuperscript())
            {
                // A superscript's middle sits 0.45 ascent above the baseline, so the example gives
                // baseLineY - 4.05 - 2.625.
                middlePointY = baseLineY - textSizeInPixels * 0.45;
            }

            // For a part that is neither, middlePointY stays 0 and the result is -2.625 in the
            // example, whatever the baseline.
            offsetToMove = middlePointY - yDiferenceTextSizes / 2;
            return offsetToMove;
        }

        /// <summary>
        /// Creates a platform font in pixels for the text of a given bond display.
        /// </summary>
        /// <param name="font"> the text font properties.</param>
        /// <param name="stringPart"> the text part to draw.</param>
        /// <param name="lineHeight"> the line height.</param>
        /// <returns> a platform font.</returns>
        public GraphicsPath CreatePlatformFontFromFont(translator.graphics.Font font, String stringPart, double lineHeight)
        {
            GraphicsPath text = new GraphicsPath();

            translator.graphics.StyleElement style = font.Style;
            int styles = 0;

            if (style.IsBold())
            {
                styles |= 1;
            }
            if (style.IsItalic())
            {
                styles |= 2;
            }

            Font platformFont = new Font(font.Name, Single.Parse(font.Size), (FontStyle)styles, GraphicsUnit.Pixel);
            // The outline is placed at the origin with an empty layout rectangle, and callers move
            // it afterwards, as CreateAreaFromCompositeText does with a translation; the pixel
            // size is passed as the em size.
            text.AddString(stringPart, platformFont.FontFamily, styles, platformFont.Size, new Rectangle(), StringFormat.GenericTypographic);

            // Sub- and superscripts are scaled by 0.75 about the origin, so their top-left corner
            // stays where the later translation puts it.
            if (style.IsSubscript() || style.IsSuperscript())
            {
                Matrix matrix = new Matrix();
                matrix.Scale(0.75f, 0.75f);
                text.Transform(matrix);
            }

            return text;
        }

        public double GetLineHeight(ParsedElement text)
        {
            double height = 0;
            // An explicit LineHeight wins unless it is empty or equals Auto, compared ignoring
            // case.
            if (text.HasAttribute("LineHeight")
                && !translator.utils.StringUtils.EqualsIgnoreCase("Auto", text.GetAttribute("LineHeight"))
                && text.GetAttribute("LineHeight").Length != 0)
            {
                height = double.Parse(text.GetAttribute("LineHeight"));
            }
            else
            {
                // Otherwise the shared partTextFonts list is rebuilt from this text's S children,
                // replacing fonts left by any earlier call.
                this.partTextFonts.Clear();
                foreach (ParsedElement part in text.Elements)
                {
                    if (part.Name.Equals("S"))
                    {
                        this.partTextFonts.Add(translator.graphics.Font.CreateFromElement(part));
                    }
                }

                if (this.partTextFonts.Count > 0)
                {
                    for (int i = 0; i <= this.partTextFonts.Count - 1; i++)
                    {
                        // The tallest part wins; for sub- and superscripts
                        // LineHeightSubSuperscript minus 0.45 of the ascent is added first, and
                        // the enlarged value is written back into that font object.
                        double height2 = this.partTextFonts[i].LineHeightNormal;
                        if (this.partTextFonts[i].Style.IsSubscript() || this.partTextFonts[i].Style.IsSuperscript())
                        {
                            height2 += this.partTextFonts[i].LineHeightSubSuperscript -
                                       this.partTextFonts[i].AscentPixel * 0.45;
                            this.partTextFonts[i].LineHeightNormal = height2;
                        }
                        if (height2 > height)
                        {
                            height = height2;
                        }
                    }
                }
            }
            // Gives 0 when there is neither a usable LineHeight nor any S child.
            return height;
        }

        private Point RelocateText(String justification, double x, double y, double[] shapeXRange,
            double[] lastCharacterXRange, double[] firstCharacterXRange)
        {
            // Only Right moves the point: x shifts left by the text width, so x 100 with a shape
            // spanning 40..58 gives 82. Any other justification keeps x, and y never changes.
            if (justification.Equals(RIGHT_ALIGNMENT))
            {
                x = x - (shapeXRange[1] - shapeXRange[0]);
            }
            return new Point(x, y);
        }

        public Point RelocateText(ParsedElement text)
        {
            // Returns null without Justification or P. The text needs at least one S child,
            // because the ranges are computed from the paths CreateAreaFromText returns.
            if (text.HasAttribute("Justification") && text.HasAttribute("P"))
            {
                String justification = text.GetAttribute("Justification");
                String value = "";
                List<ParsedElement> subTextArray = text.GetElements("S");
                if (subTextArray.Count>0)
                {
                    value = (subTextArray[0]).Value;
                }

                GraphicsPath textShape = CreateAreaFromText(text);

                double[] xRangeTextShape = this.CalculateRangeInX(textShape);

                GraphicsPath lastCharacterTextShape = CreateAreaFromText(text, value.Length);

                double[] xRangeLastCharacterTextShape = this.CalculateRangeInX(lastCharacterTextShape);

                GraphicsPath firstCharacterTextShape = CreateAreaFromText(text, 0, 1);

                double[] xRangeFirstCharacterTextShape = this.CalculateRangeInX(firstCharacterTextShape);

                String[] coordinates = text.GetAttribute("P").Split(' ');

                double x = Double.Parse(coordinates[0]);
                double y = Double.Parse(coordinates[1]);

                return this.RelocateText(justification, x, y, xRangeTextShape, xRangeLastCharacterTextShape,
                    xRangeFirstCharacterTextShape);
            }
            return null;
        }

        public double CreateAngle(String angle)
        {
            // Divides the parsed integer by 65536, so "5898240" gives 90; the callers in this
            // class use the result as degrees, and a non-integer string throws FormatException.
            return ((int)Int64.Parse(angle) / 65536d);
        }

        /// <summary>
        /// Adjust the value of !! With distance scale factor !!
        /// </summary>
        /// <param name="NewPoint"> the Argument point (end point)</param>
        /// <param name="OriginalPoint"> the Origin point (begin point)</param>
        /// <param name="distance"> is the ESCALE * bond.getlength()</param>
        /// <returns></returns>
        public static Point FixedScale2D(Point newPoint, Point originalPoint, double distance)
        {
            // x1,y1 optimum bond --> P1 ESCALE bond-->left or right
            double x = newPoint.X - originalPoint.X;
            double y = newPoint.Y - originalPoint.Y;

            // Keeps the direction from originalPoint to newPoint and sets its length to distance:
            // (3,4) from (0,0) with distance 10 has length 5 and becomes (6,8). Axis-aligned
            // directions skip the distance computation.
            if (x != 0) //not vertical bond
            {
                if (y != 0) //not horizontal bond
                {
                    double length = GeometricOperations.Distance(newPoint, originalPoint);
                    if (length == 0)
                    {
                        x = distance;
                    }
                    else
                    {
                        x = (x * distance / length);
                        y = (y * distance / length);
                    }
                }
                else // horizontal bond
                {
                    x = x > 0 ? (distance) : (-distance);
                }
            }
            else //vertical bond
            {
                // When x is 0 the direction is taken as vertical; a zero y also lands here and
                // moves the point by -distance in y.
                y = y > 0 ? (distance) : (-distance);
            }

            Point result = new Point(originalPoint.X + x, originalPoint.Y + y);

            return result;
        }

        public List<SegmentConfiguration> CreateConfigurationFromRegion(GraphicsPath areaSegments)
        {
            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            Point initPoint = null;

            Point currentPoint = null;
            Point destinationPoint;
            Point trashPoint;
            Point otherTrashPoint;

            // These integers are the GDI+ PathPointType values for Start, Line, Bezier,
            // CloseSubpath and a line point flagged as closing.
            int start = 0;
            int line = 1;
            int bezier = 3;
            int closeSub = 128;
            int closeSubLine = 129;

            if (areaSegments.PointCount > 0)
            {
                PointF[] areaPoints = areaSegments.PathPoints;
                int areaSegmentsLength = areaSegments.PathPoints.Length;
                
                for (int i=0;i<= areaSegmentsLength - 1 ; i++)
                {
                    // A start point begins a figure and is remembered so the closing step can
                    // return to it.
                    if (areaSegments.PathTypes[i] == start)
                    {
                        currentPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        initPoint = currentPoint;
                        continue;
                    }
                    // Each line point adds a straight segment from the current point to it and
                    // becomes the current point.
                    if (areaSegments.PathTypes[i] == line)
                    {
                        destinationPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        segments.Add(new SegmentConfiguration(currentPoint, destinationPoint));
                        currentPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        continue;
                    }
                    // Curve points add no segment; they only move currentPoint forward.
                    if (areaSegments.PathTypes[i] == bezier)
                    {
                        destinationPoint = new Point(areaPoints[(i + 4)].X, areaPoints[(i + 4)].Y);

                        trashPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        otherTrashPoint = new Point(areaPoints[(i + 2)].X, areaPoints[(i + 2)].Y);

                        currentPoint = new Point(areaPoints[(i + 4)].X, areaPoints[(i + 4)].Y);

                        continue;
                    }
                    // A closing point adds the segment from the current point back to the figure's
                    // start point.
                    if (areaSegments.PathTypes[i] == closeSub || areaSegments.PathTypes[i] == closeSubLine)
                    {
                        segments.Add(new SegmentConfiguration(currentPoint, initPoint));
                        continue;
                    }
                }
            }
            return segments;
        }

        public List<SegmentConfiguration> CreateConfigurationFromRegion(Region area)
        {
            // Same walk as the GraphicsPath overload, applied to the path RegionToGraphicsPath
            // produces from the region.
            RegionToGraphicsPath convertor = new RegionToGraphicsPath(area);
            GraphicsPath areaSegments = convertor.GetGraphicsPath();
            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            Point initialPoint = null;
            Point currentPoint = null;
            Point destinationPoint;
            Point trashPoint;
            Point otherTrashPoint;

            int start = 0;
            int line = 1;
            int bezier = 3;
            int closeSub = 128;
            int closeSubLine = 129;

            if (areaSegments.PointCount > 0)
            {
                PointF[] areaPoints = areaSegments.PathPoints;
                int areaSegmentsLength = areaSegments.PathPoints.Length;

                for (int i = 0; i <= areaSegmentsLength - 1; i++)
                {
                    if (areaSegments.PathTypes[i] == start)
                    {
                        currentPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        initialPoint = currentPoint;
                        continue;
                    }

                    if (areaSegments.PathTypes[i] == line)
                    {
                        destinationPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        segments.Add(new SegmentConfiguration(currentPoint, destinationPoint));
                        currentPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        continue;
                    }

                    if (areaSegments.PathTypes[i] == bezier)
                    {
                        destinationPoint = new Point(areaPoints[i + 4].X, areaPoints[i + 4].Y);

                        trashPoint = new Point(areaPoints[i].X, areaPoints[i].Y);
                        otherTrashPoint = new Point(areaPoints[i + 2].X, areaPoints[i + 2].Y);

                        currentPoint = new Point(areaPoints[i + 4].X, areaPoints[i + 4].Y);

                        continue;
                    }

                    if (areaSegments.PathTypes[i] == closeSub || areaSegments.PathTypes[i] == closeSubLine)
                    {
                        segments.Add(new SegmentConfiguration(currentPoint, initialPoint));
                        continue;
                    }
                }
            }
            return segments;
        }

        public List<SegmentConfiguration> CreateConfigurationFromRegionObtainingCubicCurves(Region region)
        {
            // Turns straight pieces of the region's outline into CubicCurveConfiguration segments
            // whose two control points are both the middle point.
            RegionToGraphicsPath convertor = new RegionToGraphicsPath(region);
            GraphicsPath path = convertor.GetGraphicsPath();

            int start = 0;
            int line = 1;
            int closeSub = 128;
            int closeSubLine = 129;

            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();
            
            List<PathPointType> pointsTypes = new List<PathPointType>();
            
            List<Point> Points = new List<Point>();
            
            if (path.PointCount > 0)
            {
                PointF[] pathPoints = path.PathPoints;
                int pathLength = path.PathPoints.Length;

                for (int i = 0; i <= pathLength - 1; i++)
                {
                    var pathPoint = pathPoints[i];
                    // Start, line and closing points are recorded with their types; other types,
                    // such as curve points, are not recorded.
                    if (path.PathTypes[i] == start)
                    {
                        pointsTypes.Add(PathPointType.Start);
                        Points.Add(new Point(pathPoint.X, pathPoint.Y));
                    }

                    if (path.PathTypes[i] == line)
                    {
                        pointsTypes.Add(PathPointType.Line);
                        Points.Add(new Point(pathPoint.X, pathPoint.Y));
                    }
                    else if (path.PathTypes[i] == closeSub || path.PathTypes[i] == closeSubLine)
                    {
                        pointsTypes.Add(PathPointType.CloseSubpath);
                        Points.Add(new Point(pathPoint.X, pathPoint.Y));
                    }
                }
            }

            if(path.PointCount > 0)
            {
                // Steps through the recorded points three at a time from index 1, using points i -
                // 1, i and i + 1; with 10 points the loop visits i = 1 and 4, and emits a curve
                // only where the point at i is a Line point.
                for (int i = 1; i + 3 < path.PointCount - 1; i = i + 3)
                {
                    PathPointType pointType = pointsTypes[i];
                    if (pointType != PathPointType.Line) continue;

                    segments.Add(new CubicCurveConfiguration(Points[i - 1],
                                                                    Points[i],
                                                                    Points[i],
                                                                    Points[i + 1])
                                        );
                }

            }
            return segments;
        }


        public List<SegmentConfiguration> GetWavySegments(Point beginPoint, Point endPoint, double lineWidth)
        {
            List<SegmentConfiguration> segments = new List<SegmentConfiguration>();

            double x1 = beginPoint.X, y1 = beginPoint.Y, x2 = endPoint.X, y2 = endPoint.Y;
            double updX, updY, dx, dy;
            // delta is perpendicular to the segment with length lineWidth / 2, as built by
            // LineDelta; it is the sideways offset of each wave peak.
            Point delta = LineDelta(beginPoint, endPoint, lineWidth);

            // The step (dx, dy) is delta turned back along the segment, signed to point from begin
            // to end: begin (0,0), end (10,0) and lineWidth 1 give delta (0,0.5) and step (0.5,0).
            if (delta.Y == 0)
            {
                // A zero delta.Y means a vertical segment, so the step runs purely along y.
                dx = 0;
                if (delta.X < 0 == y2 < y1)
                    dy = delta.X;
                else
                    dy = -delta.X;
            }
            else
            {
                if (delta.Y < 0 == x2 < x1)
                {
                    dx = delta.Y;
                    dy = -delta.X;
                }
                else
                {
                    dx = -delta.Y;
                    dy = delta.X;
                }
            }


            double totalLength = GeometricOperations.Distance(x1, y1, x2, y2);

            // length is the step size; tell and tellLength are the total length and one full wave
            // of two steps in hundredths, rounded.
            double length = Math.Sqrt(dy * dy + dx * dx);
            int tellLength;
            if (length > 0)
            {
                tellLength = (int)(2 * length * 100 + 0.5);
            }
            else
            {
                tellLength = 0;
            }

            int tell = (int)(totalLength * 100 + 0.5);

            // When the length is not a whole number of waves the step is shrunk: total 10 with
            // step 1.5 gives 1000 % 300 = 100, so O = 10 / (11.5 / 3) / 2, about 1.304, and dx, dy
            // are rescaled to that length.
            if (tellLength > 0 && tell % tellLength != 0)
            {
                double O = totalLength / ((totalLength + length) / (2 * length)) / 2;
                dy = (dy * O) / length;
                dx = (dx * O) / length;
                length = O;
            }

            updX = x1;
            updY = y1;

            // init is the sideways offset of the next peak; it flips sign after each wave so peaks
            // alternate sides.
            Point init = delta;
            double theta = GeometricOperations.Angle(x1, y1, x2, y2);
            theta = GeometricOperations.RadiansToDegrees(theta);
            Point prevPoint = null;
            bool up = true;
            // Each pass adds, once there is a previous peak, an arc from that peak to the current
            // on-line point, then steps forward and, if still before the end, adds an arc up to a
            // peak offset by init and steps again. Both arcs use the step length as radii and the
            // segment angle in degrees, and up alternates from one arc to the next.
            do
            {
                ArcConfiguration firstArc = null;
                ArcConfiguration nextArc = null;
                Point startingPoint = new Point(updX, updY);
                if (prevPoint != null)
                {
                    firstArc = new ArcConfiguration(prevPoint, startingPoint, length,
                                                    length, theta, false, up);
                    // Arcs are stroked with the document LineWidth, not with the lineWidth
                    // argument.
                    firstArc.StrokeWidth = this.LineWidth;
                    segments.Add(firstArc);
                }

                up = !up;
                updX += dx;
                updY += dy;

                // Progress is tested on the axis where the step is larger, against the end point's
                // coordinate on that axis; with step (0.5,0) the wave continues while updX <= x2.
                if (!(Math.Abs(dy) > Math.Abs(dx)
                          ? (dy < 0 ? updY >= y2 : updY <= y2)
                          : (dx < 0 ? updX >= x2 : updX <= x2)))
                {
                    break;
                }
                else
                {
                    Point nextPoint = new Point(updX + init.X, updY + init.Y);
                    nextArc = new ArcConfiguration(startingPoint, nextPoint, length, length, theta, false, up);
                    nextArc.StrokeWidth = this.LineWidth;
                    segments.Add(nextArc);
                    prevPoint = nextPoint;
                    updX += dx;
                    updY += dy;
                    init = init.ByScalar(-1);
                }
            } while (Math.Abs(dy) > Math.Abs(dx) ? (dy < 0 ? updY >= y2 : updY <= y2) : (dx < 0 ? updX >= x2 : updX <= x2));

            return segments;
        }
        /// <summary>
        /// Generates the delta coordinates with respect to the perpendicular line to the one connecting beginPoint to endPoint. This delta is reduced by lineWidth.
        /// </summary>
        /// <param name="beginPoint">Beginning point of segment.</param>
        /// <param name="endPoint">Ending point of segment.</param>
        /// <param name="lineWidth">Width of the line.</param>
        /// <returns>Delta with respect to the perpendicular line to </returns>
        private Point LineDelta(Point beginPoint, Point endPoint, double lineWidth)
        {
            double beginPointX = beginPoint.X, beginPointY = beginPoint.Y;
            double endPointX = endPoint.X, endPointY = endPoint.Y;

            // (y1 - y2, x2 - x1) is the segment direction turned 90 degrees and as long as the
            // segment: (0,0) to (10,0) gives (0,10).
            Point delta = new Point(beginPointY - endPointY, endPointX - beginPointX);

            if (delta.X == 0 && delta.Y == 0) //Avoids a zero-length delta
                delta.X = 50;

            // With a width, the perpendicular is rescaled to half of it through FixedScale2D, so
            // the example becomes (0,0.5) for width 1.
            if (lineWidth != 0)
            {
                Point p = FixedScale2D(beginPoint.Add(delta), beginPoint, lineWidth / 2);
                double updDx = p.X - beginPointX;
                double updDy = p.Y - beginPointY;
                // Tiny positive components left by rounding are snapped to zero; negative ones are
                // kept as they are.
                if (updDx > 0 && updDx < COMPARISON_PRECISION)
                    updDx = 0;

                if (updDy > 0 && updDy < COMPARISON_PRECISION)
                    updDy = 0;

                delta.X = updDx;
                delta.Y = updDy;
            }
            else
            {
                // Without a width, the perpendicular is divided by 2 * CD_KBONDSCALE, so (0,10)
                // becomes about (0,0.417).
                delta.X = delta.X / CD_KBONDSCALE / 2;
                delta.Y = delta.Y / CD_KBONDSCALE / 2;
            }

            return delta;
        }

        public bool HasNodeAttachedBonds(String nodeId)
        {
            bool hasAttachedBonds = false;

            // The node must have a joined-bond list, since GetJoinedBonds returns null for unknown
            // ids.
            if (GetJoinedBonds(nodeId).Count > 0)
            {
                hasAttachedBonds = true;
            }
            return hasAttachedBonds;
        }

        public translator.graphics.shapes.builders.configurations.CompositeTextConfiguration getCompositeTextConfiguration(String id)
        {
            CompositeTextConfiguration compositeTextConfiguration = null; 
            if (this.compositeTextConfigurations.ContainsKey(id))
            {
                // Null for an id that was never stored.
                compositeTextConfiguration = (CompositeTextConfiguration)this.compositeTextConfigurations[id];
            }

            return compositeTextConfiguration;
        }

        public void putCompositeTextConfiguration(String id, CompositeTextConfiguration compositeTextConfiguration)
        {
            // Add throws when the id already has a configuration.
            this.compositeTextConfigurations.Add(id, compositeTextConfiguration);
        }

        /// <summary>
        /// <c>NodeZOrderComparator</c> is a comparator for the nodes according to their ZOrder.
        /// </summary>
        private class NodeZOrderComparator : IComparer<ParsedElement>
        {
            /// <summary>
            /// Compares two given nodes according to their zOrder.
            /// </summary>
            /// <param name="node1">First node.</param>
            /// <param name="node2">Second node.</param>
            /// <returns>0 = same, positive = node1 > node2, negative = node1 &lt; node2.</returns>
            public int Compare(ParsedElement node1, ParsedElement node2)
            {
                // Orders by ascending ZOrder for the attachment-point lists; equal ZOrders compare
                // as 0, and List.Sort is not stable, so such nodes may end in either order.
                return this.GetZOrder(node1) - this.GetZOrder(node2);
            }

            private int GetZOrder(ParsedElement node)
            {
                ParsedElement nodeParsedElement = (ParsedElement)node;
                return nodeParsedElement.ZOrder;
            }
        }

        /// <summary>
        /// <c>NodeIdComparator</c> is a comparator for the nodes according to their Id.
        /// </summary>
        private class NodeIdComparator : IComparer<ParsedElement>
        {
            /// <summary>
            /// Compares to given nodes according to their Id.
            /// </summary>
            /// <param name="node1">First node.</param>
            /// <param name="node2">Second node.</param>
            /// <returns>0 = same, positive = node1 > node2, negative = node1 &lt; node2.</returns>
            public int Compare(ParsedElement node1, ParsedElement node2)
            {
                // Id string comparison decides key equality for fragmentIdsByNode, so distinct
                // elements sharing an Id map to the same entry.
                return node1.Id.CompareTo(node2.Id);
            }
        }

    }
}
