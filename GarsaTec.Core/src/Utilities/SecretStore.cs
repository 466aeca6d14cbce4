/*
 * Keeps the three keys in Keys in a separate SettingsStore file, always writing them through
 * SecretProtector, and drains matching entries out of the legacy shared store. Construction
 * migrates every key once, and Get migrates lazily on a miss. Set and Delete clear the legacy copy
 * after changing the new store, and Batch groups secret-file writes into one save.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading;
using NLog;
using GarsaTec.Services.AppSettings;

namespace GarsaTec.Utilities;

/// <summary>
/// 秘密値(<see cref="Keys"/>)専用ストア。<c>secrets.xml</c> に分離し
/// (<see cref="SettingsStore"/> と同じ形式で .bak/.broken-* の対象になる)、値は常に DPAPI 暗号化して書く。
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class SecretStore
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    public const string FileName = "secrets.xml";
    public static readonly IReadOnlySet<string> Keys = new HashSet<string>(StringComparer.Ordinal) { "sid", "loginId", "customerId" };

    /// <summary>
    /// PublicationOnly does not cache a constructor exception, so a later Instance access retries,
    /// and Batch can fall back when creation fails.
    /// </summary>
    private static readonly Lazy<SecretStore> _instance = new(() => new SecretStore(
        new SettingsStore(InstallPathService.GetApplicationDataDirectoryPath(FileName)),
        () => SettingsStore.Instance), LazyThreadSafetyMode.PublicationOnly);

    public static SecretStore Instance => _instance.Value;

    private readonly SettingsStore _store;
    private readonly Func<SettingsStore> _legacy;

    internal SecretStore(SettingsStore store, Func<SettingsStore> legacy)
    {
        _store = store;
        _legacy = legacy;
        // Each key has its own try, so one failure, or a legacy store that cannot load, does not
        // stop construction.
        foreach (var key in Keys)
        {
            try
            {
                MigrateFromLegacy(key);
            }
            catch (Exception ex)
            {
                // 移行失敗で秘密値を消さない(legacy に残したまま次回再試行)。
                Logger.Warn(ex, $"settings.xml からの秘密値の移行に失敗しました(次回の読込時に再試行します): {key}");
            }
        }
    }

    /// <summary>秘密値を平文で返す。値なし・復号不能は null。</summary>
    public string? Get(string key)
    {
        // On a miss, migration supplies the protected legacy value or null, and Unprotect turns
        // that into plaintext or null.
        var stored = _store.Get(key) ?? MigrateFromLegacy(key);
        return SecretProtector.Unprotect(stored);
    }

    public void Set(string key, string plain)
    {
        _store.Set(key, SecretProtector.Protect(plain));
        // This runs after the new write, so if that write throws, the legacy value is still there
        // to read.
        DeleteLegacy(key);
    }

    public void Delete(string key)
    {
        _store.Delete(key);
        DeleteLegacy(key);
    }

    /// <summary>
    /// 秘密値の一括更新を1回の保存にまとめる(ログイン完了時など)。
    /// <see cref="Set"/>/<see cref="Delete"/> をこの中で呼んでよい。
    /// インスタンスの生成に失敗した場合は <paramref name="updates"/> をそのまま実行する
    /// (バッチ保存の可否に設定保存を巻き込まない)。
    /// </summary>
    public static void Batch(Action updates)
    {
        SecretStore? store;
        try
        {
            store = SecretStore.Instance;
        }
        catch
        {
            store = null;
        }
        if (store is null)
        {
            updates();
            return;
        }
        // Only saves of the secret file are merged; legacy deletions done inside updates still
        // save that file one by one.
        store._store.RunBatch(updates);
    }

    /// <summary>
    /// 秘密値を旧 <c>settings.xml</c> から移す。新側に値があればそれを優先して
    /// legacy 側を消去する。legacy が平文のまま無ければ DPAPI 暗号化して移す
    /// (旧 <see cref="SettingsStore.Set"/> が平文で書いていたケースへの対応)。
    /// 復号不能な値は secrets.xml に「保護済みとして」移して legacy から消す
    /// (復号不能を理由に平文の旧エントリを残し続けない。退避後は未ログイン扱い)。
    /// </summary>
    private string? MigrateFromLegacy(string key)
    {
        var legacy = _legacy();
        var legacyValue = legacy.Get(key);
        if (legacyValue is null)
            return null;

        var current = _store.Get(key);
        if (current is null)
        {
            current = SecretProtector.IsProtected(legacyValue) ? legacyValue : SecretProtector.Protect(legacyValue);
            _store.Set(key, current);
        }
        // This is reached only after the new write returned; if that write threw, the legacy value
        // stays for the next try.
        legacy.Delete(key);
        Logger.Info($"秘密値を settings.xml から secrets.xml へ移しました: {key}");
        return current;
    }

    private void DeleteLegacy(string key)
    {
        try
        {
            var legacy = _legacy();
            // Checked first because SettingsStore.Delete always saves the file, even for an absent
            // key.
            if (legacy.Get(key) is not null)
                legacy.Delete(key);
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, $"settings.xml の旧い秘密値を削除できませんでした: {key}");
        }
    }
}
