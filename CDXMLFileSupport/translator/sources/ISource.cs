namespace translator.sources
{
    /// <summary>
    /// Something a parser can read a drawing from.
    /// </summary>
    public interface ISource
    {
    }

    /// <summary>
    /// A source that is identified by a file name.
    /// </summary>
    public interface IFile : ISource
    {
        string Name { get; }
    }

    /// <summary>
    /// A source read from a stream that can be set after creation.
    /// </summary>
    public interface IStream : ISource
    {
        System.IO.Stream InputStream { get; set; }
    }
}
