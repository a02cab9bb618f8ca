/*
 * Computes CLogP molecular properties for a host program through the COEA driver interface. The
 * Driver constructor creates one CLogP object and registers one MolProperty for each supported
 * value. Each explicit IDriver member just forwards to the matching TPropertyDriver base member.
 * When a property is evaluated, it asks its driver for the structure, loads that structure into
 * the driver's shared CLogP object, and reads the requested value back.
 */
using System;
using LanveTec.EvneRex.COEA;
using LanveTec.EvneRex.DriverShared;
using LanveTec.EvneRex.Structure;

namespace LanveTec.EvneRex.CLogPDriver
{
    /// <summary>Driver object for CLogP</summary> 
    public class Driver : TPropertyDriver, COEA.IDriver
    {

        /// <summary>CLogP object to use</summary>
        public CLogP LogP;

        /// <summary>Create a CLogP driver</summary>
        public Driver() { try { LogP = new CLogPClass(); if (!LogP.Available()) throw new Exception("CLogP is not installed."); } catch { throw new Exception("CoreChemistry is not installed!"); }


            // Each string is the property's name, which must exactly match a case in ComputeValue,
            // and it is also used in the help text; for example, "Mol Refractivity" gets the help
            // text "CLogP: Mol Refractivity".
            foreach (string _item in new string[] { "Partition Coefficient", "Mol Refractivity" })
                properties.Add(new MolProperty(this, _item, "CLogP: " + _item));
        }

        /// <summary>Driver Name</summary>
        public string Name { get { return "CLogP Driver"; } }
        /// <summary>Driver Help</summary>
        public string HelpString { get { return "LanveTec CLogP"; } }
        /// <summary>About</summary>
        void COEA.IDriver.About() { base.About(); }
        /// <summary>About with Agent</summary>
        void COEA.IDriver.About(IAppAgent appAgent) { base.About(appAgent); }
        /// <summary>Driver Properties</summary> 
        IProperties COEA.IDriver.Properties() { return base.Properties(); }
        /// <summary>Driver available commands</summary>
        string COEA.IDriver.Commands() { return base.Commands(); }
        /// <summary>Update a command</summary>
        void COEA.IDriver.UpdateCommand(IAppAgent appAgent, string command, ref bool enabled, ref bool isChecked) { base.UpdateCommand(appAgent, command, ref enabled, ref isChecked); }

        /// <summary>OnComputePrepare</summary>
        bool COEA.IDriver.OnComputePrepare(string computeName, IAppAgent appAgent, Messager messager) { return base.OnComputePrepare(computeName, appAgent, messager); }
        /// <summary>OnCompute</summary>
        bool COEA.IDriver.OnCompute() { return base.OnCompute(); }
        /// <summary>OnComputeResults</summary>
        bool COEA.IDriver.OnComputeResults(ref CEXML results) { return base.OnComputeResults(ref results); }
        /// <summary>OnComputeStop</summary>
        bool COEA.IDriver.OnComputeStop() { return base.OnComputeStop(); }
        /// <summary>CanCompute</summary>
        bool COEA.IDriver.CanCompute { get { return base.CanCompute; } }
    }

    /// <summary>Molecular Property</summary>
    class MolProperty : IProperty
    {

        /// <summary>
        /// The name chooses which CLogP value ComputeValue returns, while the description is only
        /// exposed through HelpString.
        /// </summary>
        private string name, description;
        /// <summary>
        /// The owning driver supplies both the structure text and the CLogP instance that all of
        /// its properties share.
        /// </summary>
        private Driver driver;

        /// <summary>Create a molecular property with a driver, name, and description</summary>
        /// <param name="_driver">driver</param>
        /// <param name="_name">name</param>
        /// <param name="_description">description</param>
        public MolProperty(Driver _driver, string _name, string _description) { driver = _driver; name = _name; description = _description; }

        /// <summary>Property class enum</summary>
        public PropertyClass Class { get { return PropertyClass.MOLECULE; } }
        /// <summary>Unit - n/a</summary>
        public string Unit { get { return null; } }
        /// <summary>Parameters - n/a</summary>
        public IParameters Parameters { get { return null; } }
        /// <summary>Name</summary>
        public string Name { get { return name; } }
        /// <summary>Help string</summary>
        public string HelpString { get { return description; } }
        /// <summary>Numeric value for property</summary>
        public PropertyNumeric Numeric { get { return PropertyNumeric.DOUBLE; } }


        /// <summary>Compute propert with app agent</summary>
        /// <returns>property value</returns>
        public object ComputeValue(IAppAgent appAgent)
        {

            // Without a driver there is nothing to compute from, so the method falls through and
            // returns null.
            if (driver != null)
            {
                string structure = driver.GetStructure(appAgent);

                // A null structure also leads to a null result rather than an exception.
                if (structure != null)
                {
                    // This is the driver's single CLogP object, so every property of that driver
                    // loads its molecule into, and reads from, the same object.
                    CLogP LogP = driver.LogP;
                    {
                        try
                        {


                            // InitMol has to run before either value is read, because the values
                            // come from the molecule most recently loaded into the shared object.
                            LogP.InitMol(structure);
                            // A name that matches neither case leaves the switch and reaches the
                            // null return below.
                            switch (name)
                            {

                                case ("Partition Coefficient"): return LogP.PartitionCoefficient;
                                case ("Mol Refractivity"): return LogP.MolRefractivity;

                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            // This is reached for a null driver, a null structure, or an unrecognised property
            // name.
            return null;

        }
    }
}
