/*
 * Ways an update stops short; a checksum mismatch has its own value apart from Error.
 */
namespace GarsaTec.Constants;

public enum UpdateIncompleteEnum
{
    Canceled,
    Error,
    ChecksumMismatchError
}
