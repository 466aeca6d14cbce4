using System;
using System.Security.Cryptography;

namespace GarsaTec.Services.AppSettings;

/// <summary>
/// Two hex characters per byte, so 16 bytes give 32 characters.
/// </summary>
public class GenerateRandomString
{
    // Hex, not base64: hex characters need no escaping in a query string.
    public static string Generate(int bytes = 16) => Convert.ToHexString(
        RandomNumberGenerator.GetBytes(bytes));
}
