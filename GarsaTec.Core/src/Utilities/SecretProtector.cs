/*
 * Wraps Windows DPAPI with the current-user scope and one fixed entropy, so only the same Windows
 * account can decrypt what this class writes. String values go through Protect and Unprotect,
 * which add and strip Prefix around Base64 ciphertext. The byte pair skips both layers and is
 * meant for whole files.
 */
using System;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using NLog;

namespace GarsaTec.Utilities;

/// <summary>
/// DPAPI(CurrentUser)によるセキュアストレージの暗号化ヘルパー。
/// 保存値には識別用の接頭辞<see cref="Prefix"/>を付け、接頭辞のない値は旧バージョンの
/// 平文として扱う(既存利用者の再ログインを不要にする後方互換)。
/// 平文(EvneLin の sid / loginId / customerId)はディスクに保存しない方針。
/// </summary>
[SupportedOSPlatform("windows")]
public static class SecretProtector
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private const string Prefix = "dpapi1:";
    /// <summary>
    /// All four methods share this entropy; a value protected with different entropy fails to
    /// decrypt, and Unprotect then returns null.
    /// </summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("EvneLinNest.settings.v1");

    /// <summary>平文を DPAPI で保護し、保存用の文字列(接頭辞付き Base64)を返す。空文字はそのまま返す。</summary>
    public static string Protect(string plain)
    {
        // No prefix is added, so Unprotect later returns the empty string unchanged as if it were
        // plaintext.
        if (plain.Length == 0)
            return plain;
        var encrypted = ProtectedData.Protect(Encoding.UTF8.GetBytes(plain), Entropy, DataProtectionScope.CurrentUser);
        return Prefix + Convert.ToBase64String(encrypted);
    }

    /// <summary>
    /// 保存値を平文に戻す。接頭辞のない値は旧形式の平文としてそのまま返す。
    /// 復号できない値(別ユーザー・改竄など)は null を返し、保存は書き戻さない
    /// (設定全体が消えないよう、他の値の読み込みは継続する)。
    /// </summary>
    public static string? Unprotect(string? stored)
    {
        if (stored is null || !IsProtected(stored))
            return stored;
        try
        {
            // The ciphertext starts right after Prefix; a damaged Base64 tail throws
            // FormatException, which is caught below along with the DPAPI error.
            var bytes = Convert.FromBase64String(stored[Prefix.Length..]);
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(bytes, Entropy, DataProtectionScope.CurrentUser));
        }
        catch (Exception ex) when (ex is CryptographicException or FormatException)
        {
            Logger.Warn(ex, "保護された設定値を復号できませんでした");
            return null;
        }
    }

    /// <summary>保存値が DPAPI で保護済みの形式か。</summary>
    public static bool IsProtected(string stored) => stored.StartsWith(Prefix, StringComparison.Ordinal);

    /// <summary>
    /// 破損した設定ファイルを退避する際の暗号化用。
    /// 通常の秘密値の取扱いは <see cref="SecretStore"/> を使う。
    /// </summary>
    public static byte[] ProtectBytes(byte[] plain) => ProtectedData.Protect(plain, Entropy, DataProtectionScope.CurrentUser);

    /// <summary><see cref="ProtectBytes"/> の中身がこの利用者で復号できない場合に CryptographicException を投げる。</summary>
    public static byte[] UnprotectBytes(byte[] enc) => ProtectedData.Unprotect(enc, Entropy, DataProtectionScope.CurrentUser);
}
