// Example host: does the EvneRex host's part for the property drivers. It loads every
// LanveTec.EvneRex.*.dll beside the exe, creates each public IDriver class by reflection, lists its
// properties and computes each one for the molfile named on the command line, with the property
// parameters set as the Name=value arguments after it say. An empty molfile is no structure.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LanveTec.EvneRex.COEA;

namespace DriverHost
{
    class Agent : IAppAgent
    {
        public string Structure { get; set; }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            string[][] settings = args.Skip(1).Select(a => a.Split(new[] { '=' }, 2)).ToArray();
            if (args.Length < 1 || settings.Any(setting => setting.Length < 2))
            {
                Console.Error.WriteLine("usage: mono DriverHost.exe molecule.mol [\"Parameter Name=value\" ...]");
                return 2;
            }
            string molfile = File.ReadAllText(args[0]);
            Agent agent = new Agent { Structure = string.IsNullOrWhiteSpace(molfile) ? null : molfile };
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            foreach (string dll in Directory.GetFiles(dir, "LanveTec.EvneRex.*.dll").OrderBy(f => f))
                foreach (Type type in Assembly.LoadFrom(dll).GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IDriver).IsAssignableFrom(t)))
                {
                    IDriver driver;
                    try { driver = (IDriver)Activator.CreateInstance(type); }
                    catch (TargetInvocationException e) { Console.WriteLine("{0}: {1}", type.FullName, e.InnerException.Message); continue; }
                    Console.WriteLine("{0} ({1})", driver.Name, driver.HelpString);
                    foreach (IProperty p in driver.Properties())
                    {
                        foreach (IParameter q in p.Parameters ?? Enumerable.Empty<IParameter>())
                            foreach (string[] setting in settings.Where(pair => pair[0] == q.Name))
                                q.Value = setting[1];
                        string parameters = p.Parameters == null ? "" : string.Join(", ", p.Parameters.Select(q => q.Name + " = " + q.Value));
                        Console.WriteLine("  {0} [{1}] {2}/{3} {4}: {5}", p.Name, p.Unit, p.Class, p.Numeric, parameters,
                            Convert.ToString(p.ComputeValue(agent), CultureInfo.InvariantCulture));
                    }
                }
            return 0;
        }
    }
}
