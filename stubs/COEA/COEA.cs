// Stand-in for COEA, the interface assembly of the EvneRex host program (the maker's, not to be had):
// only the members the property drivers (004, 005, 006, 008) use, plus what a host needs to list
// and run them. Enum members that the drivers spell differently are aliases of one value.
using System.Collections.Generic;

namespace LanveTec.EvneRex.COEA
{
    /// <summary>What a plug-in driver offers the host.</summary>
    public interface IDriver
    {
        string Name { get; }
        string HelpString { get; }
        void About();
        void About(IAppAgent appAgent);
        IProperties Properties();
        string Commands();
        void UpdateCommand(IAppAgent appAgent, string command, ref bool enabled, ref bool isChecked);
        bool OnComputePrepare(string computeName, IAppAgent appAgent, Messager messager);
        bool OnCompute();
        bool OnComputeResults(ref CEXML results);
        bool OnComputeStop();
        bool CanCompute { get; }
    }

    /// <summary>The host's side: hands the driver the current structure (an MDL molfile text, or null).</summary>
    public interface IAppAgent
    {
        string Structure { get; }
    }

    /// <summary>One property a driver computes.</summary>
    public interface IProperty
    {
        PropertyClass Class { get; }
        string Unit { get; }
        IParameters Parameters { get; }
        string Name { get; }
        string HelpString { get; }
        PropertyNumeric Numeric { get; }
        object ComputeValue(IAppAgent appAgent);
    }

    public interface IProperties : IEnumerable<IProperty> { }

    public interface IParameter
    {
        string Name { get; }
        object Value { get; set; }
    }

    public interface IParameters : IEnumerable<IParameter> { }

    public enum PropertyClass { pcMolecule, MOLECULE = pcMolecule, MOLECULAR = pcMolecule, pcString, pcMSFunction }

    public enum PropertyNumeric { pnNone, pnInteger, INTEGER = pnInteger, pnFloat, FLOAT = pnFloat, DOUBLE = pnFloat, pnReal = pnFloat, pnString }

    public enum ParameterType { ptString }

    /// <summary>A property parameter the user may set; Value starts at the default.</summary>
    public class Parameter : IParameter
    {
        public Parameter(string name, string defaultValue, ParameterType type, string helpString)
        {
            Name = name; Value = defaultValue; Type = type; HelpString = helpString;
        }
        public string Name { get; private set; }
        public object Value { get; set; }
        public ParameterType Type { get; private set; }
        public string HelpString { get; private set; }
        public int Decimals { get; private set; }
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
        public Parameter SetDecimal(int decimals) { Decimals = decimals; return this; }
        public Parameter SetRange(double minimum, double maximum) { Minimum = minimum; Maximum = maximum; return this; }
    }

    public class Parameters : List<IParameter>, IParameters
    {
        /// <summary>The parameter of that name, or null.</summary>
        public IParameter Which(string name) { return Find(p => p.Name == name); }
    }

    /// <summary>Host message channel; the drivers only pass it on.</summary>
    public class Messager { }

    /// <summary>Host result document; the drivers only pass it on.</summary>
    public class CEXML { }
}
