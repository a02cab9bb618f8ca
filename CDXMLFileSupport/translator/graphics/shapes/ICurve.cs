namespace translator.graphics.shapes
{
    /// <summary>
    /// Marks the shapes drawn as curves.
    /// </summary>
    public interface ICurve
    {
    }
}
