using System;
using System.Collections.Generic;
using System.Globalization;
using LanveTec.EvneRex.COEA;

namespace LanveTec.EvneRex.DriverShared
{
    /// <summary>The property collection a driver fills and hands to the host.</summary>
    public class TProperties : List<IProperty>, IProperties { }

    /// <summary>
    /// Base of the property drivers: holds their properties, fetches the structure from the host, and
    /// answers the host's calls a property driver has no use for (no commands, no batch compute: the
    /// host asks each property's ComputeValue instead).
    /// </summary>
    public class TPropertyDriver
    {
        /// <summary>The driver's properties.</summary>
        protected TProperties properties = new TProperties();

        /// <summary>The structure the host holds now, null when it has none.</summary>
        public string GetStructure(IAppAgent appAgent)
        {
            return appAgent == null ? null : appAgent.Structure;
        }

        protected IProperties Properties() { return properties; }

        /// <summary>Writes the driver's name, help string and version.</summary>
        protected void About()
        {
            IDriver driver = this as IDriver;
            Console.WriteLine("{0} - {1}, version {2}", driver != null ? driver.Name : GetType().FullName,
                driver != null ? driver.HelpString : "", GetType().Assembly.GetName().Version);
        }

        protected void About(IAppAgent appAgent) { About(); }

        /// <summary>The commands the driver adds to the host: none.</summary>
        protected string Commands() { return ""; }

        /// <summary>No command belongs to a property driver, so none is enabled or checked.</summary>
        protected void UpdateCommand(IAppAgent appAgent, string command, ref bool enabled, ref bool isChecked)
        {
            enabled = false;
            isChecked = false;
        }

        protected bool CanCompute { get { return false; } }

        protected bool OnComputePrepare(string computeName, IAppAgent appAgent, Messager messager) { return CanCompute; }

        protected bool OnCompute() { return CanCompute; }

        protected bool OnComputeResults(ref CEXML results) { return CanCompute; }

        /// <summary>Nothing runs, so stopping always succeeds.</summary>
        protected bool OnComputeStop() { return true; }
    }

    public static class TextParser
    {
        /// <summary>The number the text holds (invariant culture), NaN when it holds none.</summary>
        public static double ToDouble(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }
    }
}
