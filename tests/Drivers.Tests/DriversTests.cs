/*
 * Creates each driver type by reflection, looks up its properties by name and computes them for a
 * small agent that carries only a molfile string. The results for ethanol and methane are checked
 * against hand-worked numbers, the probe-radius parameter is checked to take effect, and a null
 * structure must give null for every property of all four drivers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanveTec.EvneRex.COEA;
using Xunit;

public class DriversTests
{
    // Heavy atoms only: the engines add the hydrogens by valence.
    internal const string Ethanol = "ethanol\n\n\n  3  2  0  0  0  0  0  0  0  0999 V2000\n"
        + "    0.0000    0.0000    0.0000 C   0  0\n    1.5200    0.0000    0.0000 C   0  0\n"
        + "    2.0000    1.3500    0.0000 O   0  0\n  1  2  1  0\n  2  3  1  0\nM  END\n";
    /// <summary>
    /// One carbon with no bonds: with hydrogens added by valence this is CH4, a single isolated
    /// sphere for the area test.
    /// </summary>
    const string Methane = "methane\n\n\n  1  0  0  0  0  0  0  0  0  0999 V2000\n"
        + "    0.0000    0.0000    0.0000 C   0  0\nM  END\n";

    /// <summary>
    /// The smallest agent that compiles: the properties tested here read only Structure.
    /// </summary>
    class Agent : IAppAgent { public string Structure { get; set; } }

    // as the host makes a driver: by reflection, seen as IDriver
    static IDriver Create(Type type) { return (IDriver)Activator.CreateInstance(type); }

    /// <summary>
    /// Single fails the test if the name is missing or appears twice.
    /// </summary>
    static IProperty Property(IDriver driver, string name) { return driver.Properties().Single(p => p.Name == name); }

    /// <summary>
    /// Each call sends the molfile through a fresh agent. Ethanol is the default, so most tests
    /// pass only the property name.
    /// </summary>
    static object Value(IDriver driver, string name, string structure = Ethanol)
    {
        return Property(driver, name).ComputeValue(new Agent { Structure = structure });
    }

    [Fact]
    public void CLogPGivesCrippenValuesOfEthanol()
    {
        IDriver driver = Create(typeof(LanveTec.EvneRex.CLogPDriver.Driver));
        // C 0.1441, CH2-O -0.2035, OH -0.2893, 5 H on C 0.123, H on O -0.2677 (and the MR column)
        Assert.Equal(-0.0014, (double)Value(driver, "Partition Coefficient"), 4);
        Assert.Equal(12.7598, (double)Value(driver, "Mol Refractivity"), 4);
    }

    [Fact]
    public void MolTopologyGivesGraphValuesOfEthanol()
    {
        IDriver driver = Create(typeof(LanveTec.EvneRex.MolTopology.Driver));
        // Ethanol's heavy-atom graph is the path C-C-O with degrees 1, 2, 1 and distances 1, 1, 2,
        // giving Wiener 4. The distance sums are 3, 2, 3 and there are no cycles, so Balaban is 2
        // x 2/sqrt(6). Deltas 1, 2, 5 sum to 8, connectivity is 2^-1/2 and valence connectivity is
        // 10^-1/2. The one C-C bond has a terminal end, so it is not rotatable.
        var expected = new Dictionary<string, double>
        {
            { "Wiener Index", 4 }, { "Balaban Index", 4 / Math.Sqrt(6) }, { "Molecular Topological Index", 16 },
            { "Topological Diameter", 2 }, { "Radius", 1 }, { "Shape Coefficient", 1 }, { "Sum Of Degrees", 4 },
            { "Sum Of Valence Degrees", 8 }, { "Total Connectivity", Math.Sqrt(0.5) },
            { "Total Valence Connectivity", Math.Sqrt(0.1) }, { "Cluster Count", 1 }, { "Shape Attribute", 3 },
            { "Polar Surface Area", 20.23 }, { "Num Rotatable Bonds", 0 }
        };
        // The sorted name lists must match exactly, so an extra or a missing property fails the
        // test, whatever the order.
        Assert.Equal(expected.Keys.OrderBy(k => k), driver.Properties().Select(p => p.Name).OrderBy(k => k));
        foreach (var e in expected)
            Assert.True(Math.Abs(Convert.ToDouble(Value(driver, e.Key)) - e.Value) < 1e-6, e.Key);
    }

    [Fact]
    public void ChemPropStdGivesFormulaAndMassesOfEthanol()
    {
        IDriver driver = Create(typeof(LanveTec.EvneRex.ChemPropStd.Driver));
        Assert.Equal("C2H6O", Value(driver, "Mol Formula"));
        Assert.Equal("C<sub>2</sub>H<sub>6</sub>O", Value(driver, "Mol Formula HTML"));
        // Each percentage is the element's mass share of 46.069, for example C = 2 x 12.011 /
        // 46.069 = 52.14 %.
        Assert.Equal("C, 52.14; H, 13.13; O, 34.73", Value(driver, "Elemental Analysis"));
        Assert.Equal(46.069, (double)Value(driver, "Mol Weight"), 3);
        // 2 x 12 + 6 x 1.007825 + 15.994915 = 46.041865, which rounds to 46.0419.
        Assert.Equal(46.0419, (double)Value(driver, "Exact Mass"), 4);
        Assert.Equal(0, Value(driver, "Formal Charge"));
        Assert.Equal(1, Value(driver, "Number of HBond Donors"));
        Assert.Equal(1, Value(driver, "Number of HBond Acceptors"));
    }

    [Fact]
    public void ProbeRadiusParameterReachesTheEngine()
    {
        IDriver driver = Create(typeof(LanveTec.EvneRex.ChemPropStd.Driver));
        IProperty area = Property(driver, "Connolly Accessible Area");
        IParameter probe = area.Parameters.Single(p => p.Name == "Probe Radius");
        // one carbon (r 1.7): the accessible area is the whole sphere of radius 1.7 + probe
        Assert.Equal(4 * Math.PI * 3.1 * 3.1, (double)Value(driver, area.Name, Methane), 6);
        // Parameter values are set as strings. Here the sphere radius becomes 1.7 + 2.0 = 3.7,
        // where the default gave 1.7 + 1.4 = 3.1.
        probe.Value = "2";
        Assert.Equal(4 * Math.PI * 3.7 * 3.7, (double)Value(driver, area.Name, Methane), 6);
        probe.Value = "0";   // not a radius: the engine keeps the last one
        Assert.Equal(4 * Math.PI * 3.7 * 3.7, (double)Value(driver, area.Name, Methane), 6);
    }

    [Fact]
    public void MolNetReturnsItsValuesAsStrings()
    {
        IDriver driver = Create(typeof(LanveTec.EvneRex.MolNetDriver.Driver));
        // Both sides are formatted with the current culture, so the expected string is whatever
        // 16.0.ToString() gives in that culture.
        Assert.Equal(16.0.ToString(), Value(driver, "PKa"));   // alcohol
        // This is the same Crippen sum as the CLogP test, returned as a string.
        Assert.Equal(-0.0014, double.Parse((string)Value(driver, "LogP")), 4);
        // ESOL: 0.16 - 0.63 logP - 0.0062 MW
        Assert.Equal(0.16 + 0.63 * 0.0014 - 0.0062 * 46.069, double.Parse((string)Value(driver, "LogS")), 4);
    }

    [Fact]
    public void NoStructureGivesNoValue()
    {
        // Every property of all four drivers must return null, not throw, when the agent has no
        // structure.
        foreach (Type type in new[] { typeof(LanveTec.EvneRex.CLogPDriver.Driver), typeof(LanveTec.EvneRex.MolTopology.Driver),
            typeof(LanveTec.EvneRex.ChemPropStd.Driver), typeof(LanveTec.EvneRex.MolNetDriver.Driver) })
            foreach (IProperty p in Create(type).Properties())
                Assert.Null(p.ComputeValue(new Agent { Structure = null }));
    }
}
