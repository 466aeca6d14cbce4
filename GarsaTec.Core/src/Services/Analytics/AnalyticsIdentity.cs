/*
 * Maps a customer id to the analytics client id. In Raw mode (any letter case) it is returned
 * unchanged. For any other or null mode it becomes the salted SHA-256 hash as lowercase hex, cut
 * to its first 32 characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace GarsaTec.Services.Analytics;

public static class AnalyticsIdentity
{
    public const string ModeHashed = "Hashed";
    public const string ModeRaw = "Raw";

    private const string Salt = "garsatec-analytics:v1:";

    public static string ToAnalyticsId(string customerId, string? mode)
    {
        if (string.Equals(mode, ModeRaw, StringComparison.OrdinalIgnoreCase))
        {
            return customerId;
        }

        var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(Salt + customerId));
        return Convert.ToHexString(bytes).ToLowerInvariant()[..32];
    }
}
