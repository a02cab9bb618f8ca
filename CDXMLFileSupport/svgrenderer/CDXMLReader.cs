/*
 * Feeds a CDXML file or stream through the translator. Both public Read overloads wrap their input
 * as a source and share one path: load the parser factory's domain configuration into the CDXML
 * environment, get a parser for the source, then translate. One Translator serves every Read, so
 * Document reflects the latest one.
 */
using System;
using System.IO;
using translator;
using translator.cdxml;
using translator.domains;
using translator.sources;
using translator.sources.impl;
using translator.utils;
using translator.cddom;

namespace svgrenderer
{
    public class CDXMLReader
    {
        private Translator translator;

        public Document Document
        {
            get { return translator.Document; }
        }

        public CDXMLReader()
        {
            translator = new Translator();
        }

        public void Read(Stream input)
        {
            IStream source = new StreamImpl(input);
            Read(source);
        }

        public void Read(String path)
        {
            FileImpl source = new FileImpl(path);
            Read(source);
        }

        private void Read(ISource source)
        {
            ParserFactory parserFactory = ParserFactory.Instance;
            // The cast throws InvalidCastException unless the factory's configuration is an
            // XMLDomainConfiguration.
            CDXMLEnvironment.Instance.SetPreferences((XMLDomainConfiguration)parserFactory.DomainConfiguration);
            IParser parser = parserFactory.GetParser(source);

            translator.Parser = parser;
            translator.Source = source;
            translator.Translate();
        }

    }
}
