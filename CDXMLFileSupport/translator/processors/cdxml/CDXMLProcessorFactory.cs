/*
 * Builds the table that maps CDXML element and type names to the processor that turns them into
 * shape configurations. The constructor registers one new processor instance per key through
 * AddProcessor, inherited from ProcessorFactory. Several keys share a processor class, each key
 * getting its own instance. All registrations run inside one try block. A ProcessorException from
 * any call skips every registration after it and is only written to standard error, so the
 * constructor does not throw it.
 */
using System;
using translator;
using translator.processors;
using translator.utils;

namespace translator.processors.cdxml
{
	/// <summary>
	/// Factory class who obtains and initializes the processors needed to handle special CDXML format tags.
	/// </summary>
	public class CDXMLProcessorFactory: ProcessorFactory
	{
		/// <summary>
		/// Method who obtains and initializes all the processors needed to handle CDXML format tags.
		/// </summary>
		public CDXMLProcessorFactory()
		{
			// Order of calls matters: any key after a failing AddProcessor is never registered.
			try
			{
				AddProcessor("SolidBond", new SolidBondProcessor<Environment>());
				AddProcessor("WedgedHashBeginBond", new WedgeHashBeginBondProcessor<Environment>());
				AddProcessor("WedgedHashEndBond", new WedgeHashEndBondProcessor<Environment>());
				AddProcessor("HollowWedgeBond", new HollowBondProcessor<Environment>());
				AddProcessor("HashBond", new HashBondProcessor<Environment>());
				AddProcessor("DashBond", new DashBondProcessor<Environment>());
				AddProcessor("DativeBond", new DativeBondProcessor<Environment>());
				AddProcessor("WavyBond", new WavyBondProcessor<Environment>());
				// Wavy2Bond and DoubleEitherBond both get a DoubleEitherBondProcessor, as separate
				// instances.
				AddProcessor("Wavy2Bond", new DoubleEitherBondProcessor<Environment>());
				// T and RLogic are both handled by TextProcessor, each with its own instance.
				AddProcessor("T", new TextProcessor<Environment>());
                AddProcessor("RLogic", new TextProcessor<Environment>());
				AddProcessor("TLCPlate", new TLCPlateProcessor<Environment>());
				AddProcessor("DoubleEitherBond", new DoubleEitherBondProcessor<Environment>());
				AddProcessor("Spline", new SplineProcessor<Environment>());
				AddProcessor("Arrow", new ArrowProcessor<Environment>());
				AddProcessor("Rectangle", new RectangleProcessor<Environment>());
                AddProcessor("RoundedRectangle", new RoundedRectangleProcess<Environment>());
				AddProcessor("Circle", new CircleProcessor<Environment>());
                AddProcessor("Oval", new OvalProcessor<Environment>());
				// ArrowHeadless is routed to ArcProcessor, not to ArrowProcessor.
				AddProcessor("ArrowHeadless", new ArcProcessor<Environment>());
				AddProcessor("Hollow", new HollowArrowProcessor<Environment>());
				// Key under which BracketsProcessor is reached; its composite result is also named
				// Bracket.
				AddProcessor("Bracket", new BracketsProcessor<Environment>());
				AddProcessor("Wavy", new WavyLineProcessor<Environment>());
				AddProcessor("Table", new TableProcessor<Environment>());
				AddProcessor("SymbolRadical", new RadicalProcessor<Environment>());
				// SymbolRadical, SymbolCharge and SymbolDagger each get their own SymbolProcessor
				// subclass.
				AddProcessor("SymbolCharge", new ChargeProcessor<Environment>());
				AddProcessor("SymbolDagger", new DaggerProcessor<Environment>());
				AddProcessor("N", new NodeProcessor<Environment>());
                // Orbital keys lobe, p, hybrid, dz2 and dxy each map to a separate processor
                // class.
                AddProcessor("lobe", new OrbitalProcessor<Environment>());
                AddProcessor("p", new POrbitalProcessor<Environment>());
                AddProcessor("hybrid", new HybridOrbitalProcessor<Environment>());
                AddProcessor("dz2", new DZ2OrbitalProcessor<Environment>());
                AddProcessor("dxy", new DXYOrbitalProcessor<Environment>());
                AddProcessor("EmbeddedObject", new EmbeddedObjectProcessor<Environment>());
				AddProcessor("StoichiometryGrid", new StoichiometryGridProcessor<Environment>());
                AddProcessor("Spectrum", new SpectrumProcessor<Environment>());
                AddProcessor("AlternativeGroup", new AlternativeGroupProcessor<Environment>());
                AddProcessor("Symbol", new QuerySymbolsProcessor<Environment>());
                AddProcessor("Constraint", new ConstraintProcessor<Environment>());
                AddProcessor("Geometry", new GeometryProcessor<Environment>());
                // Several keys differ in spelling from their class names, e.g. Immunoglobin maps
                // to InmunoglobinProcessor and GProteinGamma to GProteinGamaProcessor.
                AddProcessor("1SubstrateEnzyme", new SubstrateEnzyme1Processor<Environment>());
                AddProcessor("2SubstrateEnzyme", new SubstrateEnzyme2Processor<Environment>());
                AddProcessor("Receptor", new ReceptorProcessor<Environment>());
                AddProcessor("IonChannel", new IonChannelProcessor<Environment>());
                AddProcessor("Immunoglobin", new InmunoglobinProcessor<Environment>());
                AddProcessor("GProteinAlpha", new GProteinAlphaProcessor<Environment>());
                AddProcessor("GProteinBeta", new GProteinBetaProcessor<Environment>());
                AddProcessor("GProteinGamma", new GProteinGamaProcessor<Environment>());
                AddProcessor("Golgi", new GolgiProcessor<Environment>());
                AddProcessor("EndoplasmicReticulum", new EndoplasmicReticulumProcessor<Environment>());
                AddProcessor("Cloud", new CloudProcessor<Environment>());
                AddProcessor("RibosomeA", new RibosomeAProcessor<Environment>());
                AddProcessor("RibosomeB", new RibosomeBProcessor<Environment>());
                AddProcessor("tRNA", new TRNAProcessor<Environment>());
                AddProcessor("Mitochondrion", new MitochondrionProcessor<Environment>());
                AddProcessor("HelixProtein", new HelixProteinProcessor<Environment>());
                AddProcessor("DNA", new DNAProcessor<Environment>());
				AddProcessor("OrnamentedBioShape", new OrnamentedShapeProcessor<Environment>());
                AddProcessor("Plasmidmap", new PlasmidMapProcessor<Environment>());
                AddProcessor("PlasmidRegion", new PlasmidRegionProcessor<Environment>());
                AddProcessor("ObjectTag", new ObjectTagProcessor<Environment>());
			}
			catch (ProcessorException pe)
			{
				// Only the trace is written; the factory keeps whatever was registered before the
				// failure.
				ExceptionUtils.WriteStackTrace(pe, Console.Error);
			}
		}
	}
}
