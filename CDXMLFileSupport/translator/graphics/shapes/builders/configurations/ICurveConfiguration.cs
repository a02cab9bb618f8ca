namespace translator.graphics.shapes.builders.configurations
{
    /// <summary>
    /// Marks the configurations of curve builders.
    /// </summary>
    public interface ICurveConfiguration
    {
    }
}
