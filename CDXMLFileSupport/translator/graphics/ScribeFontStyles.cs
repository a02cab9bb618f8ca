namespace translator.graphics
{
    /// <summary>
    /// Indexes of the styles a StyleElement holds; the values match the constants of Font.
    /// </summary>
    public enum ScribeFontStyles
    {
        /// <summary>
        /// Each value indexes StyleElement's flag array of nine entries.
        /// </summary>
        PLAIN = 0,
        BOLD = 1,
        ITALIC = 2,
        UNDERLINED = 3,
        OUTLINED = 4,
        SHADOWED = 5,
        SUBSCRIPT = 6,
        SUPERSCRIPT = 7,
        FORMULA = 8
    }
}
