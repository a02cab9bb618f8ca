// Stand-in for CoreChemistry's logP model (outside code, not to be had), shared by CLogP and CMolNet:
// atom contributions to logP and molar refractivity after Wildman & Crippen, J. Chem. Inf. Comput.
// Sci. 39 (1999) 868, with the atom types reduced to element, charge, bond orders, aromaticity
// (molfile bond type 4) and hydrogen count.
using System;
using System.Linq;
using LanveTec.EvneRex.Structure;

namespace LanveTec.EvneRex.CoreChemistry
{
    public static class Crippen
    {
        static readonly string[] Hetero = { "N", "O", "P", "S", "F", "Cl", "Br", "I" };

        /// <summary>{ logP, molar refractivity } summed over heavy atoms and their hydrogens.</summary>
        public static double[] Estimate(Molecule mol)
        {
            double[] sum = new double[2];
            foreach (Atom a in mol.Heavy)
            {
                double[] heavy = Type(a), h = Hydrogen(a);
                for (int k = 0; k < 2; k++) sum[k] += heavy[k] + a.HCount * h[k];
            }
            return sum;
        }

        static double[] T(double logP, double mr) { return new[] { logP, mr }; }

        static double[] Type(Atom a)
        {
            var nb = a.HeavyBonds;
            int h = a.HCount;
            Bond dbl = nb.Find(b => b.Order == 2);
            bool triple = nb.Exists(b => b.Order == 3), arNeighbour = nb.Exists(b => b.Other(a).Aromatic);
            switch (a.Symbol)
            {
                case "C":
                    if (a.Aromatic)
                    {
                        if (h > 0) return T(0.1581, 3.35);
                        Bond s = nb.Find(b => b.Order != 4);
                        if (s == null) return T(0.2955, 4.346);
                        if (s.Order == 2) return T(-0.8186, 3.135);
                        Atom x = s.Other(a);
                        if (x.Aromatic) return T(0.2713, 3.904);
                        switch (x.Symbol)
                        {
                            case "C": return T(0.136, 3.509);
                            case "N": return T(0.4619, 4.067);
                            case "O": return T(0.5437, 3.853);
                            case "S": return T(0.1893, 2.673);
                            case "F": return T(0, 3.257);
                            case "Cl": return T(0.245, 3.564);
                            case "Br": return T(0.198, 3.18);
                            case "I": return T(0, 3.104);
                            default: return T(-0.5443, 4.041);
                        }
                    }
                    if (triple) return T(0.0017, 3.888);
                    if (dbl != null) return dbl.Other(a).Symbol != "C" ? T(-0.2783, 5.007) : arNeighbour ? T(0.264, 4.305) : T(0.1551, 3.513);
                    if (arNeighbour)
                        return h == 3 ? (nb[0].Other(a).Symbol == "C" ? T(0.08452, 2.464) : T(-0.1444, 2.412))
                            : h == 2 ? T(-0.0516, 2.488) : h == 1 ? T(0.1193, 2.582) : T(-0.0967, 2.576);
                    if (nb.Exists(b => Hetero.Contains(b.Other(a).Symbol))) return h >= 2 ? T(-0.2035, 2.753) : T(-0.2051, 2.731);
                    if (nb.Exists(b => b.Other(a).Symbol != "C")) return T(0.2148, 2.693);
                    return h >= 2 ? T(0.1441, 2.503) : T(0, 2.433);
                case "N":
                    if (a.Charge > 0) return a.Aromatic ? T(-1.119, 0) : h > 0 ? T(-1.95, 0) : T(-0.3396, 0.2604);
                    if (a.Charge < 0) return T(0.2887, 3.359);
                    if (a.Aromatic) return T(-0.3239, 2.202);
                    if (triple) return T(0.01508, 1.725);
                    if (dbl != null) return h > 0 ? T(0.08387, 1.757) : T(0.1836, 2.428);
                    switch (h)
                    {
                        case 2: return arNeighbour ? T(-1.027, 2.827) : T(-1.019, 2.262);
                        case 1: return arNeighbour ? T(-0.5188, 3) : T(-0.7096, 2.173);
                        case 0: return arNeighbour ? T(-0.4458, 2.819) : T(-0.3187, 1.839);
                        default: return T(-0.4806, 2.134);
                    }
                case "O":
                    if (a.Aromatic) return T(0.1552, 1.08);
                    if (a.Charge < 0)
                    {
                        Atom x = nb.Count > 0 ? nb[0].Other(a) : null;
                        if (x == null) return T(-0.1188, 0.6865);
                        if (x.Symbol == "N") return T(0.0335, 3.367);
                        if (x.Symbol == "S") return T(-0.3339, 0.7774);
                        return x.HeavyBonds.Exists(b => b.Order == 2 && b.Other(x).Symbol == "O") ? T(-1.326, 0) : T(-1.189, 0);
                    }
                    if (h > 0) return T(-0.2893, 0.8238);
                    if (dbl != null)
                    {
                        Atom x = dbl.Other(a);
                        if (x.Symbol == "N" || x.Symbol == "O") return T(0.0335, 3.367);
                        if (x.Symbol == "S") return T(-0.3339, 0.7774);
                        if (x.Symbol != "C") return T(-0.1188, 0.6865);
                        if (x.Aromatic) return T(0.1788, 3.135);
                        var others = x.HeavyBonds.FindAll(b => b != dbl);
                        if (others.Exists(b => b.Other(x).Aromatic)) return T(0.1129, 0.2215);
                        if (others.Count == 2 && others.TrueForAll(b => b.Other(x).Symbol != "C")) return T(0.4833, 0.389);
                        return T(-0.1526, 0);
                    }
                    if (nb.Count == 2) return arNeighbour ? T(-0.4195, 1.182) : T(-0.0684, 1.085);
                    return T(-0.1188, 0.6865);
                case "F": return a.Charge != 0 ? T(-2.996, 0) : T(0.4202, 1.108);
                case "Cl": return a.Charge != 0 ? T(-2.996, 0) : T(0.6895, 5.853);
                case "Br": return a.Charge != 0 ? T(-2.996, 0) : T(0.8456, 8.927);
                case "I": return a.Charge != 0 ? T(-2.996, 0) : T(0.8857, 14.02);
                case "P": return T(0.8612, 6.92);
                case "S":
                    if (a.Aromatic) return T(0.6237, 6.691);
                    if (a.Charge != 0 || (dbl != null && new[] { "N", "O", "P", "S" }.Contains(dbl.Other(a).Symbol))) return T(-0.0024, 7.365);
                    return T(0.6482, 7.591);
                default:
                    return a.Charge > 0 && a.Element.ValenceElectrons == 1 ? T(-2.996, 0) : T(-0.3808, 5.754);
            }
        }

        /// <summary>Contribution of one hydrogen on atom a.</summary>
        static double[] Hydrogen(Atom a)
        {
            switch (a.Symbol)
            {
                case "C": return T(0.123, 1.057);
                case "N": return T(0.2142, 0.9627);
                case "O":
                    Atom x = a.HeavyBonds.Count > 0 ? a.HeavyBonds[0].Other(a) : null;
                    if (x == null) return T(-0.2677, 1.395);
                    if (x.Symbol == "N") return T(0.2142, 0.9627);
                    if (x.Symbol == "O" || x.Symbol == "S" || (x.Symbol == "C" && x.Bonds.Exists(b => b.Order == 2)))
                        return T(0.298, 1.805);
                    return T(-0.2677, 1.395);
                default: return T(-0.2677, 1.395);
            }
        }
    }
}
