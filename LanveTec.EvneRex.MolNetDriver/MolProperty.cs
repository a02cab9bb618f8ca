/*
 * Describes one molecular property and computes it for the structure supplied by an application
 * agent. The property name, fixed at construction, picks the unit, the numeric kind and which
 * CMolNet value ComputeValue reads. ComputeValue gets the structure from the owning Driver, loads
 * it into the driver's shared CMolNet with InitMol, then returns the chosen value as a string.
 */
using LanveTec.EvneRex.COEA;
using LanveTec.EvneRex.DriverShared;
using LanveTec.EvneRex.Structures;
using LanveTec.EvneRex.Serialization;
using MoleculeNetwork = LanveTec.EvneRex.CoreChemistry;

namespace LanveTec.EvneRex.MolNetDriver
{
	internal class MolProperty : IProperty
	{
		private string name;
		private string description;
		private Driver driver = null;

		public MolProperty(Driver _driver, string _name, string _description)
		{
			driver = _driver;
			name = _name;
			description = _description;
            // All three names the Driver passes get "Log Units"; any other name leaves the unit
            // null.
            switch (name)
            {
                case "PKa":
                case "LogP":
                case "LogS":
                    unit = "Log Units";
                    break;
                default:
                    unit = null;
                    break;
            }
		}
		#region IProperty Members

		private string unit;
		public PropertyClass Class
		{
			get
			{
				return PropertyClass.pcMSFunction;
			}
		}

		public string Unit
		{
			get
			{
				return unit;
			}
		}

		public IParameters Parameters
		{
			get
			{
				return parameters;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string HelpString
		{
			get
			{
				return description;
			}
		}

		public PropertyNumeric Numeric
		{
			get
			{
				// For example, "LogS" reports pnReal, "PKa" reports pnInteger, and an unlisted
				// name falls back to pnString.
				switch (name)
				{
					case "PKa":
						return PropertyNumeric.pnInteger;
					case "LogP":
					case "LogS":
						return PropertyNumeric.pnReal;
					default:
						return PropertyNumeric.pnString;
				}
			}
		}

		/// <summary>
		/// A fresh, empty collection per property; nothing in this class adds parameters to it.
		/// </summary>
		protected LanveTec.EvneRex.COEA.Parameters parameters = new LanveTec.EvneRex.COEA.Parameters();
		
		public object ComputeValue(IAppAgent appAgent)
		{
			if (driver != null)
			{
				string structure = driver.GetStructure(appAgent);
				// A null structure, like a null driver, skips computation and leads to the null
				// return at the end.
				if (structure != null)
				{
                    CMolNet mn = driver.MolNet;
                    // The CMolNet object is shared with the other properties, so each call loads
                    // its own structure before reading a value.
                    mn.InitMol(structure);
					// Every value is returned as a string via ToString, PKa included; a name
					// outside these cases falls through to null.
					switch (name)
					{
						case "PKa":
							return mn.PKa.ToString();
						case "LogP":
                            return mn.LogP.ToString();
						case "LogS":
                            return mn.LogS.ToString();	
					}
				}
			}
			return null;
		}

		#endregion
	}
}
