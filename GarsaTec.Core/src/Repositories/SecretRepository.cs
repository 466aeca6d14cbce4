/*
 * Stores credentials through the secret store, which is fetched from a factory on each call. Every
 * failure is logged and reported as false or null rather than thrown. A CryptographicException on
 * write gets its own log message, and the write then reports false.
 */
using System.Security.Cryptography;
using GarsaTec.Utilities;

namespace GarsaTec.Repositories;

/// <summary>
/// 秘密値(認証情報)専用の保管層。暗号化できない場合は保存しない。
/// </summary>
public class SecretRepository : IKeyValueRepository
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    private readonly Func<SecretStore> _getStore;

    public SecretRepository() : this(() => SecretStore.Instance)
    {
    }

    /// <summary>テスト用: 依存先 Store を差し替える</summary>
    internal SecretRepository(Func<SecretStore> getStore)
    {
        _getStore = getStore;
    }

    public bool TryGetValue(string key, out string? value)
    {
        try
        {
            // A read that returns null from the store still reports true; only an exception yields
            // false.
            value = _getStore().Get(key);
            return true;
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"秘密値の読込に失敗しました: {key}");
            value = null;
            return false;
        }
    }

    public bool SetValue(string key, string? value)
    {
        try
        {
            _getStore().Set(key, value);
            return true;
        }
        catch (CryptographicException e)
        {
            // 暗号(或いは保護キー)が利用不可。平文で保存しない
            Logger.Warn(e, $"秘密値を暗号化できないため保存しませんでした: {key}");
            return false;
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"秘密値の保存に失敗しました: {key}");
            return false;
        }
    }

    /// <summary>秘密値は耐久化優先のため遅延書込みにしない(即時同等)</summary>
    public void SetValueDeferred(string key, string? value)
    {
        // Delegates to the immediate write and drops its success flag, so callers of this path
        // never learn whether the secret was stored.
        SetValue(key, value);
    }

    public void DeleteValue(string key)
    {
        try
        {
            _getStore().Delete(key);
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"秘密値の削除に失敗しました: {key}");
        }
    }
}
