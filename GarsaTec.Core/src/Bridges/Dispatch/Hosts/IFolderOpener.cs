namespace GarsaTec.Bridges.Dispatch.Hosts;

// Opens a directory in the platform file manager.
public interface IFolderOpener
{
    /// <summary>
    /// This expects a full path, not one relative to the working directory.
    /// </summary>
    void Open(string fullPath);
}
