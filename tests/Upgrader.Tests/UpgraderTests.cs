/*
 * Runs Upgrader.exe on small Python scripts and checks the upgraded in_16.py it writes. Each run
 * uses its own temporary folder and application domain. A test passes either no maps, so the
 * shipped maps are used, or one map per version step. Those maps are built from Method entries,
 * all under class C.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Upgrader.Tests
{
    public class UpgraderTests
    {
        // the folder of this test assembly, where Upgrader.exe and its shipped maps are copied
        static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(UpgraderTests).Assembly.CodeBase).LocalPath) + Path.DirectorySeparatorChar;

        // Runs Upgrader.exe (Program.Main) on the script in a fresh domain whose own folder holds
        // the maps (12to13 .. 15to16, each the methods of one class), or the shipped maps when none are given.
        static string Upgrade(string script, params string[] maps)
        {
            // A fresh random folder per call keeps the scripts and maps of different tests apart.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            for (int i = 0; i < maps.Length; i++)
                File.WriteAllText(dir + $"Upgrade{12 + i}to{13 + i}.xml", "<classes><class value='C'>" + maps[i] + "</class></classes>");
            File.WriteAllText(dir + "in.py", script);
            // The domain's ApplicationBase is the folder the maps are looked up in, so it points
            // at the test maps when there are any.
            AppDomain domain = AppDomain.CreateDomain("Upgrader", null, new AppDomainSetup { ApplicationBase = maps.Length == 0 ? Bin : dir });
            // Unloading in finally frees the domain even when Upgrader throws.
            try { domain.ExecuteAssembly(Bin + "Upgrader.exe", new[] { dir + "in.py" }); }
            finally { AppDomain.Unload(domain); }
            // Line endings are normalised so the expected strings can use "\n" alone.
            return File.ReadAllText(dir + "in_16.py").Replace("\r\n", "\n");
        }

        /// <summary>
        /// Builds one map entry with args int arguments named a0, a1 and so on. A newType of 2
        /// turns a call into a property, and a process of 0 leaves the call to be commented.
        /// </summary>
        static string Method(string oldName, string newName, int args, int newType = 1, int process = 1, string extra = "") =>
            $"<method><OldMethodName value='{oldName}'/><NewMethodName value='{newName}'/><OldMethodType value='1'/>" +
            $"<NewMethodType value='{newType}'/><BMethodTobeProcced value='{process}'/>{extra}<OldMethodArgsForPython>" +
            string.Concat(Enumerable.Range(0, args).Select(i => $"<x name='a{i}' type='int'/>")) + "</OldMethodArgsForPython></method>";

        [Fact]
        public void UpgradesAScriptWithTheShippedMaps()
        {
            string text = Upgrade("from ChemScript12 import *\nm = StructureData.LoadData('C,O', \"smiles\")\nif m:\n    m.Clean()\n    print(m.Formula(1,\n        2)) # (unclosed");
            Assert.StartsWith("print('The program has been upgraded", text);
            Assert.Contains("def wait():", text);
            // A call split over two lines is joined onto one, and the trailing comment is kept.
            Assert.EndsWith("\nfrom ChemScript16 import *\nm = StructureData.LoadData('C,O', \"smiles\")\nif m:\n    m.Clean()\n    print(m.Formula(1, 2)) # (unclosed\n", text);
        }

        [Fact]
        public void RenamesThroughTheMapsFromTheScriptsVersionUp()
        {
            // The script imports version 13, so the 12to13 map (A to B) is skipped, and m.B() goes
            // to C, then D, then E. m.B(1) stays as it is, because it has one argument and every
            // map entry takes none.
            string text = Upgrade("import ChemScript13\nprint(m.B())\nx = m.A()\ny = m.B(1)",
                Method("A", "B", 0), Method("B", "C", 0), Method("C", "D", 0), Method("D", "E", 0));
            Assert.EndsWith("\nimport ChemScript16\nprint(m.E())\nx = m.A()\ny = m.B(1)\n", text);
        }

        [Fact]
        public void TurnsAMethodIntoAProperty()
        {
            string map = Method("Get", "Atoms", 0, 2) + Method("Get", "Atoms", 1, 2) + Method("Get", "Atoms", 2, 2);
            // The three empty maps leave 12 to 15 unchanged. In the last step, a call with no
            // argument becomes a read, one argument becomes an assignment, and a call with two
            // arguments gets a failure note.
            string text = Upgrade("import ChemScript15\nn = m.Get()\nm.Get(5)\nz = m.Get(1, 2)", "", "", "", map);
            Assert.EndsWith("\nn = m.Atoms\nm.Atoms = 5\nz = m.Atoms(1, 2) \n#Method to property change FAILED.\n", text);
        }

        [Fact]
        public void CommentsAMethodNotProcessed()
        {
            string map = Method("Clean", "Clean", 0, 1, 0, "<MethodNotProcessReason value='removed'/><MethodNotProcessComment value='see docs'/>");
            string text = Upgrade("import ChemScript15\nm.Clean()", "", "", "", map);
            // The reason and the comment are added after the call as a Python comment.
            Assert.EndsWith("\nm.Clean() #removed see docs\n", text);
        }
    }
}
