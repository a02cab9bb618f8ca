/*
 * Registers fourteen molecular descriptors with a property-driver host and computes each one from
 * a structure fetched through the driver. Driver creates one Topological object. Its constructor
 * wraps each descriptor name in a MolProperty and adds it to the inherited properties collection.
 * When a MolProperty is asked for its value, it gets the structure string through the owning
 * driver and loads it into that driver's shared Topological object with InitMol. It then reads the
 * matching result member, so every computation reloads the structure before reading.
 */
using System;
using LanveTec.EvneRex.COEA;
using LanveTec.EvneRex.DriverShared;

namespace LanveTec.EvneRex.MolTopology
{
    public class Driver : TPropertyDriver, IDriver
    {
        /// <summary>
        /// Single Topological instance shared by every MolProperty this driver creates; it holds
        /// whichever structure was most recently passed to InitMol.
        /// </summary>
        public Topological Topo;
        public Driver()
        {
            // Any failure while constructing the component is reported as the component being
            // absent, and the original exception is replaced.
            try
            {
                Topo = new TopologicalClass();
            }
            catch
            {
                throw (new Exception("CoreChemistry is not installed!"));
            }

            // These names must match the case labels in MolProperty exactly, because unit, numeric
            // type and computed value are all chosen by string comparison on the name. A name
            // without a matching label gets a null unit, an INTEGER type and a null value.
            string[] propertyArray = new string[] {"Wiener Index", 
                "Balaban Index", 
                "Molecular Topological Index", 
                "Topological Diameter", 
                "Radius", 
                "Shape Coefficient", 
                "Sum Of Degrees", 
                "Sum Of Valence Degrees", 
                "Total Connectivity", 
                "Total Valence Connectivity",
				"Cluster Count", 
                "Shape Attribute",
				"Polar Surface Area",
				"Num Rotatable Bonds"
            };
            foreach (string propName in propertyArray)
            {
                // Help text is the name with "Molecular " prefixed, so "Radius" becomes "Molecular
                // Radius".
                properties.Add(new MolProperty(this, propName, "Molecular " + propName));
            }

        }
        public string Name
        {
            get
            {
                return "Molecular Topology";
            }
        }
        public string HelpString
        {
            get
            {
                return "LanveTec Molecular Topology";
            }
        }

        /// <summary>
        /// Each explicit IDriver member below adds no behaviour of its own and delegates to the
        /// same-named base member.
        /// </summary>
        void IDriver.About()
        {
            base.About();
        }

        void IDriver.About(IAppAgent appAgent)
        {
            base.About(appAgent);
        }

        IProperties IDriver.Properties()
        {
            return base.Properties();
        }

        string IDriver.Commands()
        {
            return base.Commands();
        }

        void IDriver.UpdateCommand(IAppAgent appAgent, string commandName, ref bool commandEnabled, ref bool commandChecked)
        {
            base.UpdateCommand(appAgent, commandName, ref commandEnabled, ref commandChecked);
        }

        bool IDriver.OnComputePrepare(string computeName, IAppAgent appAgent, LanveTec.EvneRex.COEA.Messager messager)
        {
            return base.OnComputePrepare(computeName, appAgent, messager);
        }

        bool IDriver.OnCompute()
        {
            return base.OnCompute();
        }

        bool IDriver.OnComputeResults(ref CEXML cexml)
        {
            return base.OnComputeResults(ref cexml);
        }

        bool IDriver.OnComputeStop()
        {
            return base.OnComputeStop();
        }

        bool IDriver.CanCompute
        {
            get
            { return base.CanCompute; }
        }

			}
	// MolProperty defines a single property that this driver computes
	class MolProperty : IProperty
	{
		
		private string name;
		private string description;
		/// <summary>
		/// Owning driver, used both to fetch the structure and to reach its shared Topological
		/// object.
		/// </summary>
		private Driver driver;
		private string unit;
		
		public MolProperty(Driver _driver, string _name, string _description)
		{
			driver = _driver;
			name = _name;
			description = _description;

		    // Only four descriptors carry a unit, and two of them share "Bond(s)"; every other
		    // name leaves Unit null.
		    switch (name)
		    {
                case "Num Rotatable Bonds":
                    unit = "Bond(s)";
		            break;
                case "Topological Diameter":
                    unit = "Bond(s)";
                    break;
                case "Polar Surface Area":
                    unit = "Angstroms Squared";
                    break;
                case "Radius":
                    unit = "Atom(s)";
                    break;
		        default:
                    unit = null;
                    break;
		    }

		}

		public PropertyClass Class
		{
			get { return PropertyClass.MOLECULAR; }
		}

        public string Unit
        {
            get
            { return unit; }
        }

		public IParameters Parameters
		{
			get { return null; }
		}

		public string Name
		{
			get { return name; }
		}

		public string HelpString
		{
			get{ return description; }
		}

		public PropertyNumeric Numeric
		{
			get
			{
			    // Names listed here are reported as FLOAT; all others, including Cluster Count and
			    // Wiener Index, fall through to INTEGER.
			    switch (name)
			    {
                    case "Balaban Index":
                    case "Shape Coefficient":
                    case "Polar Surface Area":
                    case "Shape Attribute":
                    case "Sum Of Valence Degrees":
                    case "Total Connectivity":
                    case "Total Valence Connectivity":
                        return PropertyNumeric.FLOAT;
                    default:
			            return PropertyNumeric.INTEGER;
			    }
			}
		}
		// compute and return the value for this property
		public object ComputeValue(IAppAgent appAgent)
		{
			// Returned as null when there is no driver, when GetStructure yields null, or when the
			// name matches no case.
			object propValue = null;
			if(driver != null)
			{
				string molStructure = driver.GetStructure(appAgent);
				if(molStructure != null)
				{
					Topological Topo = driver.Topo;
					// Loading must come before any member read, because the Topological object is
					// shared and may still hold a structure from an earlier call for another
					// property.
					Topo.InitMol(molStructure);
					switch (name)
					{
					    case "Balaban Index":
					        propValue = Topo.BalabanIndex;
					        break;
                        case "Cluster Count":
                            propValue = Topo.ClusterCount;
                            break;
                        case "Molecular Topological Index":
                            propValue = Topo.MolecularTopologicalIndex;
					        break;
                        case "Num Rotatable Bonds":
                            propValue = Topo.NumRotatableBonds;
					        break;
                        case "Polar Surface Area":
                            propValue = Topo.PolarSurfaceArea;
					        break;
                        case "Radius":
					        propValue = Topo.Radius;
					        break;
                        case "Shape Attribute":
					        propValue = Topo.ShapeAttribute;
					        break;
                        case "Shape Coefficient":
					        propValue = Topo.ShapeCoefficient;
					        break;
                        case "Sum Of Degrees":
					        propValue = Topo.SumOfDegrees;
					        break;
                        case "Sum Of Valence Degrees":
					        propValue = Topo.SumOfValenceDegrees;
					        break;
                        case "Topological Diameter":
					        // The property registered as "Topological Diameter" reads the
					        // component's Diameter member, so the registered name and the member
					        // name differ here.
					        propValue = Topo.Diameter;
					        break;
                        case "Total Connectivity":
					        propValue = Topo.TotalConnectivity;
					        break;
                        case "Total Valence Connectivity":
					        propValue = Topo.TotalValenceConnectivity;
					        break;
                        case "Wiener Index":
					        propValue = Topo.WienerIndex;
					        break;
					}
				}
			}
			return propValue;
		}
	}
}
