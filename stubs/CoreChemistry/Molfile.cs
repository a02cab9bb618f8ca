// Stand-in for CoreChemistry's structure reader (outside code, not to be had): reads an MDL molfile
// (V2000 ctab: atoms with x y z, element and charge; bonds with type; "M  CHG" lines) into a Molecule.
using System;
using System.Globalization;
using LanveTec.EvneRex.Structure;
using LanveTec.EvneRex.Structures;

namespace LanveTec.EvneRex.Serialization
{
    public static class Molfile
    {
        public static Molecule Read(string text)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            if (lines.Length < 4 || !lines[3].Contains("V2000")) throw new FormatException("Not an MDL V2000 molfile.");
            int atoms = Int(lines[3], 0), bonds = Int(lines[3], 3);
            Molecule mol = new Molecule();
            for (int i = 0; i < atoms; i++)
            {
                string l = lines[4 + i];
                int code = Int(l, 36);   // 1..7 = +3, +2, +1, radical, -1, -2, -3
                mol.Atoms.Add(new Atom
                {
                    X = Num(l, 0), Y = Num(l, 10), Z = Num(l, 20),
                    Element = Element.Get(Col(l, 31, 3)),
                    Charge = code == 0 || code == 4 ? 0 : 4 - code
                });
            }
            for (int i = 0; i < bonds; i++)
            {
                string l = lines[4 + atoms + i];
                mol.AddBond(Int(l, 0) - 1, Int(l, 3) - 1, Int(l, 6));
            }
            bool charges = false;   // any "M  CHG" line replaces all charges of the atom block
            for (int i = 4 + atoms + bonds; i < lines.Length && !lines[i].StartsWith("M  END"); i++)
            {
                if (!lines[i].StartsWith("M  CHG")) continue;
                if (!charges) foreach (Atom a in mol.Atoms) a.Charge = 0;
                charges = true;
                string[] t = lines[i].Substring(6).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (int k = 1; k + 1 < t.Length; k += 2) mol.Atoms[int.Parse(t[k]) - 1].Charge = int.Parse(t[k + 1]);
            }
            mol.Complete();
            return mol;
        }

        static string Col(string line, int start, int length)
        {
            return line.Length <= start ? "" : line.Substring(start, Math.Min(length, line.Length - start)).Trim();
        }

        static int Int(string line, int start)
        {
            string s = Col(line, start, 3);
            return s.Length == 0 ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
        }

        static double Num(string line, int start) { return double.Parse(Col(line, start, 10), CultureInfo.InvariantCulture); }
    }
}
