// Stand-in for CoreChemistry's ChemPropStd engine (outside code, not to be had). Formula, masses,
// charge, H-bond donors (N/O with H) and acceptors (N/O) come exact from the graph. The Connolly values
// sample points on the atoms' spheres (Bondi van der Waals radii) at the atoms drawn in the molfile:
// accessible area = uncovered points of the spheres grown by the probe radius (Shrake-Rupley);
// solvent-excluded volume = grid points inside that surface that no probe centre reaches; molecular
// area = its growth per probe-radius step (central difference). Implicit hydrogens are not placed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LanveTec.EvneRex.Serialization;
using LanveTec.EvneRex.Structure;
using LanveTec.EvneRex.Structures;

namespace LanveTec.EvneRex
{
    public interface IChemPropStd
    {
        void InitMol(string structure);
        double ConnollyProbeRadius { get; set; }
        double ConnollyAccessibleArea { get; }
        double ConnollyMolecularArea { get; }
        double ConnollySolventExcludedVolume { get; }
        double Mass { get; }
        double ExactMass { get; }
        double MolWeight { get; }
        string MolFormula { get; }
        string MolFormulaHTML { get; }
        string ElementalAnalysis { get; }
        string MOverZ { get; }
        int FormalCharge { get; }
        double Ovality { get; }
        string PrincipalMoment { get; }
        int NumHBondDonors { get; }
        int NumHBondAcceptors { get; }
    }

    public interface CChemPropStd : IChemPropStd { }

    public class CChemPropStdClass : CChemPropStd
    {
        const int Points = 300;
        const double Step = 0.25;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly double[][] sphere = Enumerable.Range(0, Points).Select(k =>
        {
            double z = 1 - (2 * k + 1.0) / Points, r = Math.Sqrt(1 - z * z), phi = k * Math.PI * (3 - Math.Sqrt(5));
            return new[] { r * Math.Cos(phi), r * Math.Sin(phi), z };
        }).ToArray();

        Molecule mol;
        public void InitMol(string structure) { mol = Molfile.Read(structure); }
        public double ConnollyProbeRadius { get; set; } = 1.4;

        static double Dist2(double x, double y, double z, Atom a) { return (x - a.X) * (x - a.X) + (y - a.Y) * (y - a.Y) + (z - a.Z) * (z - a.Z); }
        static double Sq(double v) { return v * v; }

        /// <summary>Per atom, the points of its sphere of radius r + probe that lie in no other such sphere.</summary>
        List<double[]>[] Exposed()
        {
            double p = ConnollyProbeRadius;
            List<Atom> atoms = mol.Atoms;
            List<double[]>[] exposed = new List<double[]>[atoms.Count];
            for (int i = 0; i < atoms.Count; i++)
            {
                exposed[i] = new List<double[]>();
                double r = atoms[i].Element.VdwRadius + p;
                foreach (double[] u in sphere)
                {
                    double x = atoms[i].X + r * u[0], y = atoms[i].Y + r * u[1], z = atoms[i].Z + r * u[2];
                    bool covered = false;
                    for (int j = 0; j < atoms.Count && !covered; j++)
                        covered = j != i && Dist2(x, y, z, atoms[j]) < Sq(atoms[j].Element.VdwRadius + p);
                    if (!covered) exposed[i].Add(new[] { x, y, z });
                }
            }
            return exposed;
        }

        /// <summary>Grid points no probe centre reaches, for probe radius - Step, probe radius, + Step.</summary>
        int[] Excluded()
        {
            double p = ConnollyProbeRadius;
            List<Atom> atoms = mol.Atoms;
            List<double[]>[] exposed = Exposed();
            int[] count = new int[3];
            double pad = atoms.Max(a => a.Element.VdwRadius) + p;
            List<int> near = new List<int>();
            double x0 = atoms.Min(a => a.X) - pad, y0 = atoms.Min(a => a.Y) - pad, z0 = atoms.Min(a => a.Z) - pad;
            double x1 = atoms.Max(a => a.X) + pad, y1 = atoms.Max(a => a.Y) + pad, z1 = atoms.Max(a => a.Z) + pad;
            for (double x = x0; x <= x1; x += Step)
                for (double y = y0; y <= y1; y += Step)
                    for (double z = z0; z <= z1; z += Step)
                    {
                        bool inside = false;
                        near.Clear();
                        for (int j = 0; j < atoms.Count; j++)
                        {
                            double d2 = Dist2(x, y, z, atoms[j]), r = atoms[j].Element.VdwRadius;
                            if (d2 < Sq(r + 2 * p + Step)) near.Add(j);
                            inside |= d2 < Sq(r + p);
                        }
                        if (!inside) continue;
                        double min = double.MaxValue, reached = p > Step ? Sq(p - Step) : 0;
                        for (int n = 0; n < near.Count && min >= reached; n++)
                            foreach (double[] c in exposed[near[n]])
                                if ((min = Math.Min(min, Sq(x - c[0]) + Sq(y - c[1]) + Sq(z - c[2]))) < reached) break;
                        min = Math.Sqrt(min);
                        for (int k = 0; k < 3; k++) if (min >= p + (k - 1) * Step) count[k]++;
                    }
            return count;
        }

        public double ConnollyAccessibleArea
        {
            get
            {
                List<double[]>[] exposed = Exposed();
                return Enumerable.Range(0, exposed.Length).Sum(i => 4 * Math.PI * Sq(mol.Atoms[i].Element.VdwRadius + ConnollyProbeRadius) * exposed[i].Count / Points);
            }
        }
        public double ConnollyMolecularArea { get { int[] c = Excluded(); return (c[0] - c[2]) * Step * Step / 2; } }
        public double ConnollySolventExcludedVolume { get { return Excluded()[1] * Step * Step * Step; } }
        /// <summary>Molecular area over the area of the sphere of the same volume.</summary>
        public double Ovality
        {
            get
            {
                int[] c = Excluded();
                double area = (c[0] - c[2]) * Step * Step / 2, volume = c[1] * Step * Step * Step;
                return area / (4 * Math.PI * Math.Pow(3 * volume / (4 * Math.PI), 2.0 / 3));
            }
        }

        /// <summary>Nominal mass: integer masses of the most abundant isotopes.</summary>
        public double Mass { get { return mol.Sum(e => Math.Round(e.ExactMass)); } }
        public double ExactMass { get { return mol.Sum(e => e.ExactMass); } }
        public double MolWeight { get { return mol.Sum(e => e.Mass); } }
        public int FormalCharge { get { return mol.Charge; } }
        public string MOverZ { get { return (ExactMass / Math.Max(1, Math.Abs(mol.Charge))).ToString("F4", Inv); } }

        /// <summary>Hill order: C, H, then the rest alphabetically; without carbon all alphabetically.</summary>
        IEnumerable<string> Hill(Dictionary<string, int> counts)
        {
            bool carbon = counts.ContainsKey("C");
            return counts.Keys.OrderBy(s => !carbon ? 0 : s == "C" ? 0 : s == "H" ? 1 : 2).ThenBy(s => s, StringComparer.Ordinal);
        }
        string Formula(string sub, string subEnd, string sup, string supEnd)
        {
            Dictionary<string, int> counts = mol.Counts;
            StringBuilder sb = new StringBuilder();
            foreach (string s in Hill(counts))
                sb.Append(s).Append(counts[s] > 1 ? sub + counts[s] + subEnd : "");
            int q = mol.Charge;
            if (q != 0) sb.Append(sup + (Math.Abs(q) > 1 ? Math.Abs(q).ToString() : "") + (q > 0 ? "+" : "-") + supEnd);
            return sb.ToString();
        }
        public string MolFormula { get { return Formula("", "", "", ""); } }
        public string MolFormulaHTML { get { return Formula("<sub>", "</sub>", "<sup>", "</sup>"); } }
        public string ElementalAnalysis
        {
            get
            {
                Dictionary<string, int> counts = mol.Counts;
                double weight = MolWeight;
                return string.Join("; ", Hill(counts).Select(s => s + ", " + (100 * counts[s] * Element.Get(s).Mass / weight).ToString("F2", Inv)));
            }
        }

        /// <summary>Principal moments of inertia (amu A^2) of the atoms drawn, ascending.</summary>
        public string PrincipalMoment
        {
            get
            {
                List<Atom> atoms = mol.Atoms;
                double m = atoms.Sum(a => a.Element.Mass);
                double cx = atoms.Sum(a => a.Element.Mass * a.X) / m, cy = atoms.Sum(a => a.Element.Mass * a.Y) / m, cz = atoms.Sum(a => a.Element.Mass * a.Z) / m;
                double xx = 0, yy = 0, zz = 0, xy = 0, xz = 0, yz = 0;
                foreach (Atom a in atoms)
                {
                    double w = a.Element.Mass, x = a.X - cx, y = a.Y - cy, z = a.Z - cz;
                    xx += w * (y * y + z * z); yy += w * (x * x + z * z); zz += w * (x * x + y * y);
                    xy -= w * x * y; xz -= w * x * z; yz -= w * y * z;
                }
                // eigenvalues of the symmetric 3x3 tensor (trigonometric solution)
                double q = (xx + yy + zz) / 3, p = Math.Sqrt((Sq(xx - q) + Sq(yy - q) + Sq(zz - q) + 2 * (xy * xy + xz * xz + yz * yz)) / 6);
                double[] moments = { q, q, q };
                if (p > 1e-12)
                {
                    double a = (xx - q) / p, b = (yy - q) / p, c = (zz - q) / p, d = xy / p, e = xz / p, f = yz / p;
                    double det = a * (b * c - f * f) - d * (d * c - f * e) + e * (d * f - b * e);
                    double phi = Math.Acos(Math.Max(-1, Math.Min(1, det / 2))) / 3;
                    moments[0] = q + 2 * p * Math.Cos(phi);
                    moments[2] = q + 2 * p * Math.Cos(phi + 2 * Math.PI / 3);
                    moments[1] = 3 * q - moments[0] - moments[2];
                }
                return string.Join(", ", moments.OrderBy(v => v).Select(v => v.ToString("F4", Inv)));
            }
        }

        public int NumHBondDonors { get { return mol.Heavy.Count(a => (a.Symbol == "N" || a.Symbol == "O") && a.HCount > 0); } }
        public int NumHBondAcceptors { get { return mol.Heavy.Count(a => a.Symbol == "N" || a.Symbol == "O"); } }
    }
}
