/*
 * Computes whole-stream hashes as lowercase hex strings. Each method rewinds to position 0 first,
 * so the stream must be seekable, and any earlier read position is discarded.
 */
using System.Security.Cryptography;

namespace GarsaTec.Services.Update;

public class ChecksumService
{
    /// <summary>
    /// SHA256のハッシュ値算出
    /// </summary>
    public static string GenerateSha256(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        return Convert.ToHexString(SHA256.HashData(stream)).ToLowerInvariant();
    }

    /// <summary>
    /// MD5のハッシュ値算出
    /// </summary>
    public static string GenerateMd5(Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        return Convert.ToHexString(MD5.HashData(stream)).ToLowerInvariant();
    }

}
