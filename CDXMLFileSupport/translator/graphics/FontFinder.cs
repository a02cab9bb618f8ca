/*
 * Answers two questions about installed fonts: whether a font family with a given name is
 * installed, and where a TrueType file for that name lies, given as a file URI. A single shared
 * instance is exposed through Instance, and it holds no state besides the static list of folders
 * to search.
 */
using System;
using System.Drawing.Text;
using System.IO;

namespace translator.graphics
{
    /// <summary>
    /// Finds the fonts installed on this machine and their files.
    /// </summary>
    public class FontFinder
    {
        private static readonly FontFinder myInstance = new FontFinder();

        /// <summary>
        /// The folders are searched in this order, and the first matching file wins. On some
        /// platforms the special Fonts folder can come back empty, which GetFontFileURI skips.
        /// </summary>
        private static readonly string[] FONT_FOLDERS = {
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts),
            "/usr/share/fonts", "/usr/local/share/fonts" };

        public static FontFinder Instance
        {
            get { return myInstance; }
        }

        public bool FontIsInstalled(string name)
        {
            // The collection is disposed once the search ends, even on an early return. Names
            // match without regard to case.
            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                foreach (System.Drawing.FontFamily family in fonts.Families)
                {
                    if (string.Equals(family.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The file URI of the font file whose name starts with the font's name (spaces left out), or an empty string.
        /// </summary>
        public string GetFontFileURI(string name)
        {
            // A name such as "Times New Roman" becomes "TimesNewRoman". Because this is a prefix
            // match, a file named "TimesNewRomanBold.ttf" also matches, and the first one listed
            // is returned.
            string fileName = name.Replace(" ", string.Empty);
            foreach (string folder in FONT_FOLDERS)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    continue;
                }
                // Only .ttf files are checked, including those in subfolders.
                foreach (string file in Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories))
                {
                    if (Path.GetFileNameWithoutExtension(file).StartsWith(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return new Uri(file).AbsoluteUri;
                    }
                }
            }
            return string.Empty;
        }
    }
}
