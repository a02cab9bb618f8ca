// Stand-in for CoreChemistry's CLogP engine (outside code, not to be had): logP and molar
// refractivity of the structure from the shared atom-contribution estimator (Crippen.cs).
using LanveTec.EvneRex.CoreChemistry;
using LanveTec.EvneRex.Serialization;

namespace LanveTec.EvneRex
{
    public interface CLogP
    {
        bool Available();
        void InitMol(string structure);
        double PartitionCoefficient { get; }
        double MolRefractivity { get; }
    }

    public class CLogPClass : CLogP
    {
        double[] estimate;
        /// <summary>The stand-in needs nothing installed.</summary>
        public bool Available() { return true; }
        public void InitMol(string structure) { estimate = Crippen.Estimate(Molfile.Read(structure)); }
        public double PartitionCoefficient { get { return estimate[0]; } }
        public double MolRefractivity { get { return estimate[1]; } }
    }
}
