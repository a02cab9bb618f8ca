// Stand-in for CoreChemistry's CMolNet engine (outside code, not to be had). LogP: the shared
// atom-contribution estimator (Crippen.cs). LogS: ESOL, Delaney, J. Chem. Inf. Comput. Sci. 44 (2004)
// 1000: 0.16 - 0.63 logP - 0.0062 MW + 0.066 rotatable bonds - 0.74 aromatic proportion. PKa: the
// most acidic site found in a small table of textbook group values (NaN when there is none).
using System;
using System.Linq;
using LanveTec.EvneRex.CoreChemistry;
using LanveTec.EvneRex.Serialization;
using LanveTec.EvneRex.Structure;

namespace LanveTec.EvneRex
{
    public interface CMolNet
    {
        bool Available();
        void InitMol(string structure);
        double PKa { get; }
        double LogP { get; }
        double LogS { get; }
    }

    public class CMolNetClass : CMolNet
    {
        Molecule mol;
        /// <summary>The stand-in needs nothing installed.</summary>
        public bool Available() { return true; }
        public void InitMol(string structure) { mol = Molfile.Read(structure); }
        public double LogP { get { return Crippen.Estimate(mol)[0]; } }
        public double LogS
        {
            get
            {
                double aromatic = mol.Heavy.Count == 0 ? 0 : (double)mol.Heavy.Count(a => a.Aromatic) / mol.Heavy.Count;
                return 0.16 - 0.63 * LogP - 0.0062 * mol.Sum(e => e.Mass) + 0.066 * mol.RotatableBonds - 0.74 * aromatic;
            }
        }
        public double PKa
        {
            get
            {
                double[] sites = mol.Heavy.Select(Site).Where(v => !double.IsNaN(v)).ToArray();
                return sites.Length == 0 ? double.NaN : sites.Min();
            }
        }

        static bool Carbonyl(Atom c) { return c.Symbol == "C" && c.HeavyBonds.Exists(b => b.Order == 2 && b.Other(c).Symbol == "O"); }

        /// <summary>pKa of the acid at this atom (for an amine, of its conjugate acid), NaN if none.</summary>
        static double Site(Atom a)
        {
            var nb = a.HeavyBonds;
            if (a.Charge != 0) return double.NaN;
            if (a.Symbol == "O" && a.HCount > 0 && nb.Count == 1 && nb[0].Order == 1)
            {
                Atom c = nb[0].Other(a);
                if (c.Symbol != "C") return double.NaN;
                if (Carbonyl(c)) return c.HeavyBonds.Exists(b => b.Other(c).Aromatic) ? 4.2 : 4.8;   // carboxylic acid
                if (c.Aromatic) return 10.0;                                                         // phenol
                return c.Bonds.TrueForAll(b => b.Order == 1) ? 16.0 : double.NaN;                    // alcohol
            }
            if (a.Symbol == "S" && a.HCount > 0 && nb.TrueForAll(b => b.Order == 1)) return 10.5;  // thiol
            if (a.Symbol != "N") return double.NaN;
            if (a.Aromatic) return a.HCount == 0 && nb.Count == 2 ? 5.2 : double.NaN;              // pyridine
            if (nb.Exists(b => b.Order != 1 || Carbonyl(b.Other(a)))) return double.NaN;          // imine, nitrile, amide
            return nb.Exists(b => b.Other(a).Aromatic) ? 4.6 : 10.6;                                // aniline, amine
        }
    }
}
