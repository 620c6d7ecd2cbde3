namespace Resource
{
    /// <summary>
    /// Data saved to a file by FileManager: its path under the persistent data folder and whether
    /// it is written as indented JSON.
    /// </summary>
    public interface IFile
    {
        string FileName { get; }

        bool FormatAsJson { get; }
    }
}
