// Stand-in for CoreChemistry's Topological engine (outside code, not to be had): graph indices of the
// hydrogen-suppressed graph, exact; polar surface area from Ertl's N/O fragment contributions
// (J. Med. Chem. 43 (2000) 3714), reduced to element, charge, bond orders and hydrogen count.
using System;
using System.Linq;
using LanveTec.EvneRex.Serialization;
using LanveTec.EvneRex.Structure;

namespace LanveTec.EvneRex
{
    public interface ITopological
    {
        void InitMol(string structure);
        int WienerIndex { get; }
        double BalabanIndex { get; }
        int MolecularTopologicalIndex { get; }
        int Diameter { get; }
        int Radius { get; }
        double ShapeCoefficient { get; }
        int SumOfDegrees { get; }
        double SumOfValenceDegrees { get; }
        double TotalConnectivity { get; }
        double TotalValenceConnectivity { get; }
        int ClusterCount { get; }
        double ShapeAttribute { get; }
        double PolarSurfaceArea { get; }
        int NumRotatableBonds { get; }
    }

    public interface Topological : ITopological { }

    public class TopologicalClass : Topological
    {
        Molecule mol;
        public void InitMol(string structure) { mol = Molfile.Read(structure); }

        int N { get { return mol.Heavy.Count; } }
        int Bonds { get { return mol.HeavyBonds.Count(); } }
        int D(int i, int j) { return Math.Max(0, mol.Distances[i, j]); }
        int Degree(int i) { return mol.Heavy[i].HeavyBonds.Count; }
        int DistanceSum(int i) { return Enumerable.Range(0, N).Sum(j => D(i, j)); }
        int Eccentricity(int i) { return Enumerable.Range(0, N).Max(j => D(i, j)); }
        /// <summary>Kier-Hall valence delta (Zv - h) / (Z - Zv - 1).</summary>
        double ValenceDelta(int i)
        {
            var e = mol.Heavy[i].Element;
            return (double)(e.ValenceElectrons - mol.Heavy[i].HCount) / (e.Number - e.ValenceElectrons - 1);
        }

        public int WienerIndex { get { return Enumerable.Range(0, N).Sum(i => DistanceSum(i)) / 2; } }
        public double BalabanIndex
        {
            get
            {
                int m = Bonds, cycles = m - N + mol.Components;
                return m == 0 ? 0 : m / (cycles + 1.0) * mol.HeavyBonds.Sum(b => 1 / Math.Sqrt((double)DistanceSum(b.A.Index) * DistanceSum(b.B.Index)));
            }
        }
        /// <summary>Schultz index: sum of (A + D) times the degree vector.</summary>
        public int MolecularTopologicalIndex
        {
            get { return Enumerable.Range(0, N).Sum(i => Enumerable.Range(0, N).Sum(j => ((D(i, j) == 1 ? 1 : 0) + D(i, j)) * Degree(j))); }
        }
        public int Diameter { get { return N == 0 ? 0 : Enumerable.Range(0, N).Max(i => Eccentricity(i)); } }
        public int Radius { get { return N == 0 ? 0 : Enumerable.Range(0, N).Min(i => Eccentricity(i)); } }
        public double ShapeCoefficient { get { return Radius == 0 ? 0 : (double)(Diameter - Radius) / Radius; } }
        public int SumOfDegrees { get { return Enumerable.Range(0, N).Sum(i => Degree(i)); } }
        public double SumOfValenceDegrees { get { return Enumerable.Range(0, N).Sum(i => ValenceDelta(i)); } }
        /// <summary>Kier-Hall total connectivity (product of the degrees)^-1/2, over atoms with degree > 0.</summary>
        public double TotalConnectivity { get { return Math.Pow(Enumerable.Range(0, N).Where(i => Degree(i) > 0).Aggregate(1.0, (p, i) => p * Degree(i)), -0.5); } }
        public double TotalValenceConnectivity { get { return Math.Pow(Enumerable.Range(0, N).Where(i => ValenceDelta(i) > 0).Aggregate(1.0, (p, i) => p * ValenceDelta(i)), -0.5); } }
        public int ClusterCount { get { return mol.Components; } }
        /// <summary>Kier's first-order shape index kappa1 = n (n - 1)^2 / P1^2.</summary>
        public double ShapeAttribute { get { return Bonds == 0 ? 0 : N * (N - 1.0) * (N - 1.0) / ((double)Bonds * Bonds); } }
        public double PolarSurfaceArea { get { return mol.Heavy.Sum(a => Polar(a)); } }
        public int NumRotatableBonds { get { return mol.RotatableBonds; } }

        static double Polar(Atom a)
        {
            int h = a.HCount, q = a.Charge;
            var nb = a.HeavyBonds;
            int single = nb.Count(b => b.Order == 1), dbl = nb.Count(b => b.Order == 2), triple = nb.Count(b => b.Order == 3), ar = nb.Count(b => b.Order == 4);
            if (a.Symbol == "O")
            {
                if (q == -1) return single == 1 ? 23.06 : 0;
                if (q != 0) return 0;
                return ar > 0 ? 13.14 : dbl == 1 ? 17.07 : h > 0 ? 20.23 : 9.23;
            }
            if (a.Symbol != "N") return 0;
            if (q == 1) return h == 0 ? (dbl == 1 ? 3.01 : triple == 1 ? 4.36 : 0) : h == 1 ? (dbl == 1 ? 13.97 : 4.44) : h == 2 ? (dbl == 1 ? 25.59 : 16.61) : 27.64;
            if (q != 0) return 0;
            if (ar > 0) return h > 0 ? 15.79 : ar == 3 ? 4.41 : single == 1 ? 4.93 : 12.89;
            if (triple == 1) return 23.79;
            if (dbl == 1) return h > 0 ? 23.85 : 12.36;
            return h == 0 ? 3.24 : h == 1 ? 12.03 : 26.02;
        }
    }
}
