namespace translator.graphics.shapes.builders.configurations
{
    /// <summary>
    /// Shape rendering values
    /// </summary>
    public enum ShapeRendering
    {
        /// <summary>
        /// Names match SVG shape-rendering keywords exactly; keep their spelling and case
        /// unchanged.
        /// </summary>
        auto,
        optimizeSpeed,
        crispEdges,
        geometricPrecision,
        inherit
    }
}
