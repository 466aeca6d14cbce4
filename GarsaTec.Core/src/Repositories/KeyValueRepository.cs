/*
 * Reads and writes plain settings through a store fetched from a factory on each call. Any store
 * exception is logged as a warning and turned into a false or null result instead of being thrown.
 * Both write paths refuse any key listed in the secret store's key set.
 */
using GarsaTec.Utilities;

namespace GarsaTec.Repositories;

/// <summary>
/// settings.xml の直接読み書き
/// </summary>
public class KeyValueRepository : IKeyValueRepository
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Invoked on each operation rather than cached, so the default constructor reaches whatever
    /// SettingsStore.Instance returns at that moment.
    /// </summary>
    private readonly Func<SettingsStore> _getStore;

    public KeyValueRepository() : this(() => SettingsStore.Instance)
    {
    }

    /// <summary>テスト用: 依存先 Store を差し替える</summary>
    internal KeyValueRepository(Func<SettingsStore> getStore)
    {
        _getStore = getStore;
    }

    /// <summary>
    /// Collapses a read failure into null, so callers cannot tell it apart from a null stored
    /// value.
    /// </summary>
    public string? GetValue(string key)
    {
        TryGetValue(key, out var value);
        return value;
    }

    public bool TryGetValue(string key, out string? value)
    {
        try
        {
            value = _getStore().Get(key);
            return true;
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"設定の読込に失敗しました: {key}");
            value = null;
            return false;
        }
    }

    public bool SetValue(string key, string? value)
    {
        // Secret keys are refused before the store is touched, so nothing is written and false is
        // returned.
        if (RejectSecretKey(key)) return false;
        try
        {
            _getStore().Set(key, value);
            return true;
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"設定の保存に失敗しました: {key}");
            return false;
        }
    }

    public void SetValueDeferred(string key, string? value)
    {
        if (RejectSecretKey(key)) return;
        try
        {
            // Same secret-key check as SetValue; here both a rejection and a failure are silent to
            // the caller apart from the log.
            _getStore().SetDeferred(key, value);
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"設定の保存(遅延)に失敗しました: {key}");
        }
    }

    public void DeleteValue(string key)
    {
        try
        {
            _getStore().Delete(key);
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"設定の削除に失敗しました: {key}");
        }
    }

    /// <summary>秘密値(認証情報)を平文の settings.xml に保存しないため拒否する</summary>
    private static bool RejectSecretKey(string key)
    {
        if (!SecretStore.Keys.Contains(key)) return false;
        Logger.Error($"秘密値を settings.xml に保存しようとしたため拒否しました: {key}");
        return true;
    }
}
