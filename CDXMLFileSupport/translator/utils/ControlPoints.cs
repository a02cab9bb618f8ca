namespace translator.utils
{
    /// <summary>
    /// Indexes of the control points of a Bezier segment.
    /// </summary>
    public enum ControlPoints
    {
        /// <summary>
        /// These values serve as zero-based indexes, so they must stay 0 and 1.
        /// </summary>
        FIRST_CONTROLPOINT = 0,
        SECOND_CONTROLPOINT = 1
    }
}
