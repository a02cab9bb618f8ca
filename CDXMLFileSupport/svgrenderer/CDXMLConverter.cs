/*
 * Converts CDXML files to SVG. A directory path is walked recursively. Each file ending in .cdxml
 * or .CDXML is read by the reader into a document, rendered by the writer, and saved to standard
 * output, to OutputPath, or next to the input. Files found in a directory are handed to a fresh
 * converter whose OutputPath is null, so their SVG always lands next to them.
 */
using System;
using System.IO;
using translator;
using translator.graphics.shapes;
using translator.utils;

namespace svgrenderer
{
    public class CDXMLConverter
    {
        private CDXMLReader reader = new CDXMLReader();
        private SVGWriter writer = new SVGWriter();

        /// <summary>Where a file's SVG goes: null beside the input, "" standard output, else that path.</summary>
        public String OutputPath;

        public CDXMLConverter()
        {

        }


        public void Convert(String path)
        {
            try
            {
                FileInfo inputFile = new FileInfo(path);
                if (Directory.Exists(path))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(path);
                    foreach (FileInfo file in dirInfo.GetFiles())
                    {
                        new CDXMLConverter().Convert(file.FullName);
                    }
                    foreach (DirectoryInfo dirc in dirInfo.GetDirectories())
                    {

                        Convert(dirc.FullName);
                    }
                }
                else
                {
                    // The test is case-sensitive and accepts only these two spellings, so a file
                    // named x.Cdxml is skipped without any message.
                    if (path.EndsWith(".cdxml") || path.EndsWith(".CDXML"))
                    {
                        // When the SVG goes to standard output, log lines go to standard error so
                        // they don't mix into the SVG data.
                        TextWriter log = OutputPath == "" ? Console.Error : Console.Out;
                        log.WriteLine("Reading: " + path);
                        try
                        {
                            reader.Read(path);
                            writer.CreateDocument(reader.Document);
                            if (OutputPath == "")
                            {
                                writer.Write();
                                Console.Out.Write(writer.Data);
                                return;
                            }
                            // With OutputPath null, the extension is swapped: "a/b.cdxml" becomes
                            // "a/b.svg". LastIndexOf finds the extension's dot because the suffix
                            // was already checked.
                            String svgPath = OutputPath ?? String.Format("{0}.svg", path.Substring(0, path.LastIndexOf(".")));
                            writer.Write(new FileInfo(svgPath));
                            log.WriteLine("The file has been generated: " + svgPath);
                        }
                        catch (TranslatorException e)
                        {
                            // The failure is reported and swallowed, so a directory walk continues
                            // with the next file.
                            log.WriteLine("Translation fail \"" + path + "\":\n");
                            ExceptionUtils.WriteStackTrace(e, Console.Error);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // An IOException, for example while listing a directory, ends this call's walk.
                ExceptionUtils.WriteStackTrace(ex, Console.Error);
            }
        }
    }
}
