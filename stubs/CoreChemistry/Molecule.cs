// Stand-in for CoreChemistry's structure model (the engine is outside code, not to be had): the
// element table and the molecule graph that the stand-in engines compute from. Hydrogens not drawn
// in the molfile are added by standard valence; the graph values use the hydrogen-suppressed graph.
using System;
using System.Collections.Generic;
using System.Linq;
using LanveTec.EvneRex.Structures;

namespace LanveTec.EvneRex.Structures
{
    public class Element
    {
        public string Symbol; public int Number, ValenceElectrons, Valence;
        /// <summary>Average mass, mass of the most abundant isotope, Bondi van der Waals radius (A).</summary>
        public double Mass, ExactMass, VdwRadius;

        static readonly Dictionary<string, Element> table = new Dictionary<string, Element>();
        static void Add(string s, int z, int ve, int v, double m, double em, double r)
        {
            table[s] = new Element { Symbol = s, Number = z, ValenceElectrons = ve, Valence = v, Mass = m, ExactMass = em, VdwRadius = r };
        }
        static Element()
        {
            Add("H", 1, 1, 1, 1.008, 1.007825, 1.20); Add("Li", 3, 1, 1, 6.94, 7.016004, 1.82);
            Add("B", 5, 3, 3, 10.81, 11.009305, 1.92); Add("C", 6, 4, 4, 12.011, 12.0, 1.70);
            Add("N", 7, 5, 3, 14.007, 14.003074, 1.55); Add("O", 8, 6, 2, 15.999, 15.994915, 1.52);
            Add("F", 9, 7, 1, 18.998, 18.998403, 1.47); Add("Na", 11, 1, 1, 22.990, 22.989770, 2.27);
            Add("Si", 14, 4, 4, 28.085, 27.976927, 2.10); Add("P", 15, 5, 3, 30.974, 30.973762, 1.80);
            Add("S", 16, 6, 2, 32.06, 31.972071, 1.80); Add("Cl", 17, 7, 1, 35.45, 34.968853, 1.75);
            Add("K", 19, 1, 1, 39.098, 38.963707, 2.75); Add("Br", 35, 7, 1, 79.904, 78.918338, 1.85);
            Add("I", 53, 7, 1, 126.904, 126.904468, 1.98);
        }
        public static Element Get(string symbol)
        {
            Element e;
            if (!table.TryGetValue(symbol, out e)) throw new ArgumentException("Unknown element: " + symbol);
            return e;
        }
    }
}

namespace LanveTec.EvneRex.Structure
{
    public class Atom
    {
        public Element Element; public double X, Y, Z; public int Charge;
        public int ImplicitH;
        /// <summary>Position in Molecule.Heavy, -1 for a hydrogen.</summary>
        public int Index = -1;
        public readonly List<Bond> Bonds = new List<Bond>();
        public string Symbol { get { return Element.Symbol; } }
        public bool IsHydrogen { get { return Element.Number == 1; } }
        public bool Aromatic { get { return Bonds.Exists(b => b.Order == 4); } }
        /// <summary>Hydrogens on this atom, drawn or implicit.</summary>
        public int HCount { get { return ImplicitH + Bonds.Count(b => b.Other(this).IsHydrogen); } }
        /// <summary>Bonds to non-hydrogen atoms.</summary>
        public List<Bond> HeavyBonds { get { return Bonds.FindAll(b => !b.Other(this).IsHydrogen); } }
    }

    /// <summary>A bond; Order is the molfile type (1, 2, 3, 4 = aromatic).</summary>
    public class Bond
    {
        public Atom A, B; public int Order;
        public Atom Other(Atom x) { return x == A ? B : A; }
    }

    public class Molecule
    {
        public readonly List<Atom> Atoms = new List<Atom>();
        public readonly List<Bond> Bonds = new List<Bond>();
        public readonly List<Atom> Heavy = new List<Atom>();
        /// <summary>Bond counts of the shortest paths between heavy atoms, -1 where unconnected.</summary>
        public int[,] Distances;

        public void AddBond(int a, int b, int order)
        {
            Bond bond = new Bond { A = Atoms[a], B = Atoms[b], Order = order };
            Bonds.Add(bond); bond.A.Bonds.Add(bond); bond.B.Bonds.Add(bond);
        }

        /// <summary>Adds implicit hydrogens by standard valence and builds the heavy-atom graph.</summary>
        public void Complete()
        {
            foreach (Atom a in Atoms)
            {
                if (a.IsHydrogen) continue;
                double used = a.Bonds.Sum(b => b.Order == 4 ? 1.5 : b.Order);
                int valence = a.Element.Valence + (a.Element.ValenceElectrons >= 5 ? a.Charge : -Math.Abs(a.Charge));
                a.ImplicitH = Math.Max(0, (int)Math.Floor(valence - used + 1e-9));
                a.Index = Heavy.Count; Heavy.Add(a);
            }
            int n = Heavy.Count;
            Distances = new int[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++) Distances[i, j] = -1;
                Distances[i, i] = 0;
                Queue<Atom> queue = new Queue<Atom>(new[] { Heavy[i] });
                while (queue.Count > 0)
                {
                    Atom a = queue.Dequeue();
                    foreach (Bond b in a.HeavyBonds)
                    {
                        Atom o = b.Other(a);
                        if (Distances[i, o.Index] >= 0) continue;
                        Distances[i, o.Index] = Distances[i, a.Index] + 1;
                        queue.Enqueue(o);
                    }
                }
            }
        }

        public IEnumerable<Bond> HeavyBonds { get { return Bonds.Where(b => !b.A.IsHydrogen && !b.B.IsHydrogen); } }

        /// <summary>Connected fragments of the heavy-atom graph.</summary>
        public int Components { get { return Enumerable.Range(0, Heavy.Count).Count(i => Enumerable.Range(0, i).All(j => Distances[i, j] < 0)); } }

        /// <summary>True when the two ends stay joined without this bond.</summary>
        public bool InRing(Bond bond)
        {
            HashSet<Atom> seen = new HashSet<Atom> { bond.A };
            Stack<Atom> todo = new Stack<Atom>(seen);
            while (todo.Count > 0)
            {
                Atom a = todo.Pop();
                foreach (Bond b in a.Bonds)
                    if (b != bond && seen.Add(b.Other(a))) todo.Push(b.Other(a));
            }
            return seen.Contains(bond.B);
        }

        /// <summary>Single, acyclic bonds between two non-terminal heavy atoms.</summary>
        public int RotatableBonds
        {
            get { return HeavyBonds.Count(b => b.Order == 1 && b.A.HeavyBonds.Count > 1 && b.B.HeavyBonds.Count > 1 && !InRing(b)); }
        }

        /// <summary>Atoms of each element, implicit hydrogens included.</summary>
        public Dictionary<string, int> Counts
        {
            get
            {
                Dictionary<string, int> counts = new Dictionary<string, int>();
                foreach (Atom a in Atoms)
                {
                    counts[a.Symbol] = (counts.ContainsKey(a.Symbol) ? counts[a.Symbol] : 0) + 1;
                    if (a.ImplicitH > 0) counts["H"] = (counts.ContainsKey("H") ? counts["H"] : 0) + a.ImplicitH;
                }
                return counts;
            }
        }

        /// <summary>Sum of the given per-element value over all atoms.</summary>
        public double Sum(Func<Element, double> of) { return Counts.Sum(c => c.Value * of(Element.Get(c.Key))); }

        public int Charge { get { return Atoms.Sum(a => a.Charge); } }
    }
}
