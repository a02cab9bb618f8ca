/*
 * Exposes a fixed set of molecular properties through the COEA driver interface, each computed by
 * one shared CChemPropStd engine instance. The Driver constructor builds that engine and registers
 * one MolProperty per property name. Its explicit IDriver members forward straight to
 * TPropertyDriver. When a property is asked for a value, it fetches the current structure through
 * its driver, loads it into the engine, applies any probe radius, and reads the matching engine
 * result, so the name strings must match exactly across both classes.
 */
using System;
using LanveTec.EvneRex.COEA;
using LanveTec.EvneRex.DriverShared;

namespace LanveTec.EvneRex.ChemPropStd
{
	public class Driver : TPropertyDriver, LanveTec.EvneRex.COEA.IDriver
	{
		public CChemPropStd PropStd;
		public Driver()
		{
			// Any failure while creating the engine is replaced by a generic exception, so the
			// original error detail is lost.
			try 
			{
				PropStd = new CChemPropStdClass ();
			} 
			catch 
			{
				throw new Exception ("CoreChemistry is not installed!");
			}
			// Each name must also appear in the MolProperty switches, or that property gets no
			// parameters or unit and computes null.
			string[] names = new string[] 
			{
				"Connolly Accessible Area", 
				"Connolly Molecular Area", 
				"Connolly Solvent Excluded Volume", 
				"Mass", 
				"Exact Mass", 
				"Mol Weight", 
				"Mol Formula", 
				"Mol Formula HTML", 
				"Elemental Analysis",
				"m/z",
				"Formal Charge",
				"Ovality",
				"Principal Moment",
				"Number of HBond Donors",
				"Number of HBond Acceptors"
			};

			// The classes array pairs with names by index, so both need the same 15 entries in the
			// same order; a shorter classes array throws IndexOutOfRangeException in the loop
			// below.
			PropertyClass[] classes = new PropertyClass[] 
			{
				PropertyClass.pcMolecule, 
				PropertyClass.pcMolecule, 
				PropertyClass.pcMolecule, 
				PropertyClass.pcMolecule, 
				PropertyClass.pcMolecule, 
				PropertyClass.pcMolecule, 
				PropertyClass.pcString, 
				PropertyClass.pcString, 
				PropertyClass.pcString,
				PropertyClass.pcString,
				default(PropertyClass),
				PropertyClass.pcMolecule,
				PropertyClass.pcMolecule,
				PropertyClass.pcMolecule,
				PropertyClass.pcMolecule
			};

			for (int i = 0; i < names.Length; i++) 
			{
				// Each property's help text is its name with "Molecular " in front, for example
				// "Molecular Mass".
				properties.Add (new MolProperty (this, names [i], "Molecular " + names [i], classes [i]));
			}
		}

		public string Name { get { return "ChemPropStd"; } }

		public string HelpString { get { return "LanveTec ChemPropStd"; } }

		/// <summary>
		/// Each explicit IDriver member only delegates to the TPropertyDriver implementation of the
		/// same name.
		/// </summary>
		void LanveTec.EvneRex.COEA.IDriver.About()
		{
			base.About ();
		}

		void LanveTec.EvneRex.COEA.IDriver.About(IAppAgent appAgent)
		{
			base.About (appAgent);
		}

		IProperties LanveTec.EvneRex.COEA.IDriver.Properties()
		{
			return base.Properties ();
		}

		string LanveTec.EvneRex.COEA.IDriver.Commands()
		{
			return base.Commands ();
		}

		void LanveTec.EvneRex.COEA.IDriver.UpdateCommand(IAppAgent appAgent, string command, ref bool IsEnabled, ref bool IsChecked)
		{
			base.UpdateCommand (appAgent, command, ref IsEnabled, ref IsChecked);
		}

		bool LanveTec.EvneRex.COEA.IDriver.OnComputePrepare(string propertyName, IAppAgent appAgent, Messager messager)
		{
			return base.OnComputePrepare (propertyName, appAgent, messager);
		}

		bool LanveTec.EvneRex.COEA.IDriver.OnCompute()
		{
			return base.OnCompute ();
		}

		bool LanveTec.EvneRex.COEA.IDriver.OnComputeResults(ref CEXML results)
		{
			return base.OnComputeResults (ref results);
		}

		bool LanveTec.EvneRex.COEA.IDriver.OnComputeStop()
		{
			return base.OnComputeStop ();
		}

		bool LanveTec.EvneRex.COEA.IDriver.CanCompute { get { return base.CanCompute; } }
	}

	class MolProperty : IProperty
	{
		/// <summary>
		/// The parameter key is shared by the constructor, which creates the parameter, and by
		/// ComputeValue, which looks it up.
		/// </summary>
		const string kProbeRadius = "Probe Radius";
		private string name;
		private string description;
		private PropertyClass category = PropertyClass.pcMolecule;
		private Driver driver;
		private string unit;
		
		public MolProperty(Driver _driver, string _name, string _description, PropertyClass pc)
		{
			driver = _driver;
			name = _name;
			description = _description;
			category = pc;
			switch (name) 
			{
			case "Connolly Accessible Area":
			case "Connolly Molecular Area":
			case "Connolly Solvent Excluded Volume":
			case "Ovality":
			{
				// Only the three Connolly measures and Ovality get a probe radius, defaulting to
				// "1.4", with two decimals and a range of 0.001 to 100.
				Parameter probeRadius = new Parameter (kProbeRadius, "1.4", ParameterType.ptString, "Set the probe radius for connolly computation");
				probeRadius.SetDecimal (2).SetRange (0.001, 100);
				parameters.Add (probeRadius);
				break;
			}
			default:
				break;
			}
			// Names outside these cases keep a null unit.
			switch (name) 
			{
			case "Connolly Accessible Area":
			case "Connolly Molecular Area":
			{
				unit = "Angstroms Squared";
				break;
			}
			case "Connolly Solvent Excluded Volume":
			{
				unit = "Angstroms Cubed";
				break;
			}
			case "Exact Mass":
			{
				unit = "g/Mol";
				break;
			}
			default:
				break;
			}
		}

		public PropertyClass Class { get { return category; } }

		public string Unit { get { return unit; } }

		public IParameters Parameters { get { return parameters; } }

		public string Name { get { return name; } }

		public string HelpString { get { return description; } }

		public PropertyNumeric Numeric
		{
			get
			{
				// Formal Charge is an integer, the text-valued properties and Principal Moment
				// have no numeric kind, and every other name is a float.
				switch (name)
				{
				case "Formal Charge": return PropertyNumeric.pnInteger;
				case "Mol Formula":
				case "Mol Formula HTML":
				case "Elemental Analysis":
				case "m/z":
				case "Principal Moment": return PropertyNumeric.pnNone;
				}

				return PropertyNumeric.pnFloat;
			}
		}

		public object ComputeValue(IAppAgent appAgent)
		{
			if (driver == null) return null;
			string structure = driver.GetStructure (appAgent);
			if (structure == null) return null;
			CChemPropStd ps = driver.PropStd;
			// The engine is shared by all properties, so the structure is reloaded on every call
			// before any result is read.
			ps.InitMol (structure);
			IParameter pr = parameters.Which (kProbeRadius);
			if (pr != null) 
			{
				// For example, a value of "1.4" parses to 1.4 and becomes the engine's probe
				// radius. A non-positive value, or a property without this parameter, leaves
				// whatever radius the shared engine already holds.
				double radius = TextParser.ToDouble ((pr.Value).ToString());
				if (radius > 0) ps.ConnollyProbeRadius = radius;
			}
			switch (name) 
			{
			case "Connolly Accessible Area": return ps.ConnollyAccessibleArea;
			case "Connolly Molecular Area": return ps.ConnollyMolecularArea;
			case "Connolly Solvent Excluded Volume": return ps.ConnollySolventExcludedVolume;
			case "Exact Mass": return ps.ExactMass;
			case "Mass": return ps.Mass;
			case "Mol Weight": return ps.MolWeight;
			case "Mol Formula": return ps.MolFormula;
			case "Mol Formula HTML": return ps.MolFormulaHTML;
			case "Elemental Analysis": return ps.ElementalAnalysis;
			case "m/z": return ps.MOverZ;
			case "Formal Charge": return ps.FormalCharge;
			case "Ovality": return ps.Ovality;
			case "Principal Moment": return ps.PrincipalMoment;
			case "Number of HBond Donors": return ps.NumHBondDonors;
			case "Number of HBond Acceptors": return ps.NumHBondAcceptors;
			default: break;
			}
			return null;
		}
		/// <summary>
		/// Field initializers run before the constructor body, so this collection already exists
		/// when the constructor adds the probe radius.
		/// </summary>
		protected Parameters parameters = new Parameters();
	}
}
