/*
 * Holds a drive's free space alongside the drive, identified by root letter and directory type.
 */
namespace GarsaTec.Models;

public class DiskFreeSpace
{
    public required Drive Drive;
    public long FreeSpace;
}


public class Drive
{
    /// <summary>
    /// Example: "C:\"
    /// </summary>
    public required string DriveLetter;

    public DirectoryType DirectoryType;
}
