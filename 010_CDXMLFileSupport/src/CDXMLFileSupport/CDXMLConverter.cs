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
                    foreach (DirectoryInfo dirc in dirInfo.GetDirectories())
                    {

                        Convert(path + Path.DirectorySeparatorChar + dirc);
                    }
                }
                else
                {
                    if (path.EndsWith(".cdxml") || path.EndsWith(".CDXML"))
                    {
                        Console.Out.WriteLine("Reading: " + path);
                        try
                        {
                            reader.Read(path);
                            writer.CreateDocument(reader.Document);
                            writer.Write(new FileInfo(String.Format("{0}.svg", path.Substring(0, path.LastIndexOf(".")))));
                            Console.Out.WriteLine("The file has been generated: " + String.Format("{0}.svg", path.Substring(0, path.LastIndexOf("."))));
                        }
                        catch (TranslatorException e)
                        {
                            Console.Out.WriteLine("Translation fail \"" + path + "\":\n");
                            ExceptionUtils.WriteStackTrace(e, Console.Error);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                ExceptionUtils.WriteStackTrace(ex, Console.Error);
            }
        }
    }
}
