/*
 * Runs the DriverHost assembly's entry point in-process on a molfile written to a temporary file
 * and captures what it prints to the console. The two tests then read the captured listing: one
 * reads the Connolly accessible area line with and without a probe-radius argument, and one checks
 * that an empty molfile leaves every property without a value.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class DriverHostTests
{
    // runs the example host as its command line does and returns what it lists
    static string[] Run(string molfile, params string[] settings)
    {
        // Console.Out is swapped for a StringWriter so that everything the entry point prints is
        // captured. The finally block puts the old writer back and deletes the temporary file even
        // when the assertion fails.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, molfile);
        TextWriter output = Console.Out;
        StringWriter listing = new StringWriter();
        Console.SetOut(listing);
        try
        {
            // Invoke takes the parameters of Main as an object array, so the whole string[] is its
            // single element: first the file path, then each setting as its own argument.
            object[] args = { new[] { file }.Concat(settings).ToArray() };
            // The boxed return value must equal 0, so a nonzero exit code fails the run before any
            // of the listing is looked at.
            Assert.Equal(0, Assembly.Load("DriverHost").EntryPoint.Invoke(null, args));
        }
        finally { Console.SetOut(output); File.Delete(file); }
        // Empty entries are dropped, so blank lines in the output do not appear in the returned
        // listing.
        return listing.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
    }

    static string Area(string[] listing)
    {
        // Single throws unless exactly one line names the area.
        return listing.Single(l => l.TrimStart().StartsWith("Connolly Accessible Area"));
    }

    [Fact]
    public void ProbeRadiusArgumentSetsTheParameter()
    {
        string standard = Area(Run(DriversTests.Ethanol)), wider = Area(Run(DriversTests.Ethanol, "Probe Radius=2.0"));
        Assert.Contains("Probe Radius = 1.4", standard);
        Assert.Contains("Probe Radius = 2.0", wider);
        // The number is taken from the text after the last ": " and parsed with the invariant
        // culture.
        Func<string, double> value = l => double.Parse(l.Substring(l.LastIndexOf(": ") + 2), System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(value(wider) > value(standard));
    }

    [Fact]
    public void EmptyMolfileListsEveryPropertyWithNoValue()
    {
        // Property lines are the ones indented by two spaces, and each must end with ": " and
        // nothing after it.
        string[] properties = Run("").Where(l => l.StartsWith("  ")).ToArray();
        Assert.NotEmpty(properties);
        Assert.All(properties, l => Assert.EndsWith(": ", l));
    }
}
