/*
 * Answers whether a string is a chemical element symbol by looking it up in a fixed list of
 * symbols from hydrogen to roentgenium. GetTable creates one shared table on its first call and
 * returns that table afterwards. The constructor is public, so new PeriodicTable() also works and
 * builds its own copy of the list.
 */
using System.Collections.Generic;

namespace translator.chemistry
{
    /// <summary>
    /// Singleton design pattern
    /// </summary>
    public class PeriodicTable
    {
        /// <summary>
        /// Symbols in atomic-number order, 111 entries. Only membership is used, so the order has
        /// no effect on IsElement.
        /// </summary>
        private List<string> myElements;
        /// <summary>
        /// Shared instance for GetTable; null until the first GetTable call.
        /// </summary>
        private static PeriodicTable thePeriodicTable;

        public PeriodicTable()
        {
            myElements = new List<string>();
            // Symbols are stored with their usual capitalisation, one capital letter followed by
            // at most one lower-case letter, and IsElement matches them exactly.
            myElements.Add("H");
            myElements.Add("He");
            myElements.Add("Li");
            myElements.Add("Be");
            myElements.Add("B");
            myElements.Add("C");
            myElements.Add("N");
            myElements.Add("O");
            myElements.Add("F");
            myElements.Add("Ne");
            myElements.Add("Na");
            myElements.Add("Mg");
            myElements.Add("Al");
            myElements.Add("Si");
            myElements.Add("P");
            myElements.Add("S");
            myElements.Add("Cl");
            myElements.Add("Ar");
            myElements.Add("K");
            myElements.Add("Ca");
            myElements.Add("Sc");
            myElements.Add("Ti");
            myElements.Add("V");
            myElements.Add("Cr");
            myElements.Add("Mn");
            myElements.Add("Fe");
            myElements.Add("Co");
            myElements.Add("Ni");
            myElements.Add("Cu");
            myElements.Add("Zn");
            myElements.Add("Ga");
            myElements.Add("Ge");
            myElements.Add("As");
            myElements.Add("Se");
            myElements.Add("Br");
            myElements.Add("Kr");
            myElements.Add("Rb");
            myElements.Add("Sr");
            myElements.Add("Y");
            myElements.Add("Zr");
            myElements.Add("Nb");
            myElements.Add("Mo");
            myElements.Add("Tc");
            myElements.Add("Ru");
            myElements.Add("Rh");
            myElements.Add("Pd");
            myElements.Add("Ag");
            myElements.Add("Cd");
            myElements.Add("In");
            myElements.Add("Sn");
            myElements.Add("Sb");
            myElements.Add("Te");
            myElements.Add("I");
            myElements.Add("Xe");
            myElements.Add("Cs");
            myElements.Add("Ba");
            // La through Lu are listed in full, so lanthanide symbols are recognised like any
            // other.
            myElements.Add("La");
            myElements.Add("Ce");
            myElements.Add("Pr");
            myElements.Add("Nd");
            myElements.Add("Pm");
            myElements.Add("Sm");
            myElements.Add("Eu");
            myElements.Add("Gd");
            myElements.Add("Tb");
            myElements.Add("Dy");
            myElements.Add("Ho");
            myElements.Add("Er");
            myElements.Add("Tm");
            myElements.Add("Yb");
            myElements.Add("Lu");
            myElements.Add("Hf");
            myElements.Add("Ta");
            myElements.Add("W");
            myElements.Add("Re");
            myElements.Add("Os");
            myElements.Add("Ir");
            myElements.Add("Pt");
            myElements.Add("Au");
            myElements.Add("Hg");
            myElements.Add("Tl");
            myElements.Add("Pb");
            myElements.Add("Bi");
            myElements.Add("Po");
            myElements.Add("At");
            myElements.Add("Rn");
            myElements.Add("Fr");
            myElements.Add("Ra");
            // Ac through Lr are likewise listed in full for the actinides.
            myElements.Add("Ac");
            myElements.Add("Th");
            myElements.Add("Pa");
            myElements.Add("U");
            myElements.Add("Np");
            myElements.Add("Pu");
            myElements.Add("Am");
            myElements.Add("Cm");
            myElements.Add("Bk");
            myElements.Add("Cf");
            myElements.Add("Es");
            myElements.Add("Fm");
            myElements.Add("Md");
            myElements.Add("No");
            myElements.Add("Lr");
            myElements.Add("Rf");
            myElements.Add("Db");
            myElements.Add("Sg");
            myElements.Add("Bh");
            myElements.Add("Hs");
            myElements.Add("Mt");
            myElements.Add("Ds");
            // The list ends at Rg, so later symbols such as Cn are not recognised.
            myElements.Add("Rg");
        }

        /// <summary>
        /// The first call builds the table; every later call returns that same object.
        /// </summary>
        public static PeriodicTable GetTable()
        {
            if (thePeriodicTable == null)
            {
                thePeriodicTable = new PeriodicTable();
            }
            return thePeriodicTable;
        }

        /// <summary>
        /// List.Contains compares strings by exact, case-sensitive value, so "Cl" is an element but
        /// "CL", "cl" and " Cl" are not. A null or empty argument returns false. The search runs
        /// linearly over the 111 entries.
        /// </summary>
        public bool IsElement(string element)
        {
            return myElements.Contains(element);
        }
    }
}
