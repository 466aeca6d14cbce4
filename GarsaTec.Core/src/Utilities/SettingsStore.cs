/*
 * Holds settings in an in-memory cache guarded by _sync and writes only changed keys back to the
 * file. Every Set or Delete marks its key dirty. Save snapshots the cache and dirty set, merges
 * them onto a fresh read of the file, and swaps the file in; CommitSaved then adopts the result as
 * the cache. RunBatch postpones saving to the end of the outermost batch, and SetDeferred hands
 * saving to a debouncer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using NLog;
using GarsaTec.Services.AppSettings;

namespace GarsaTec.Utilities;

/// <summary>
/// キーと値の設定を XML ファイルに保存するストア。
/// 保存時はファイルを読み直して変更キーのみを反映し、.tmp 経由で置き換えて .bak を残す。
/// プロセス間の排他はパスから求めた名前付き Mutex で行う。
/// </summary>
public sealed class SettingsStore
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private static readonly Lazy<SettingsStore> _instance = new(() => new SettingsStore(
        InstallPathService.GetApplicationDataDirectoryPath("settings.xml")), LazyThreadSafetyMode.PublicationOnly);

    private static readonly TimeSpan MutexTimeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// A shorter wait at exit keeps shutdown from being held up long by another process holding the
    /// file.
    /// </summary>
    private static readonly TimeSpan ExitFlushMutexTimeout = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan DefaultDeferredSaveInterval = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// Three attempts 100 ms apart means two sleeps, about 200 ms, before the IOException.
    /// </summary>
    private const int LoadRetryCount = 3;
    private const int LoadRetryIntervalMs = 100;

    /// <summary>
    /// Only IoError is retried; NotFound and Corrupt both come back with an empty dictionary.
    /// </summary>
    private enum LoadResult
    {
        Success,
        NotFound,
        Corrupt,
        IoError,
    }

    public static SettingsStore Instance => _instance.Value;

    private readonly Mutex _fileMutex;
    private readonly string _mainPath;
    private readonly Debouncer _deferredSave;
    private readonly object _sync = new();
    /// <summary>
    /// Keys changed in the cache, deletions included, that no save has written yet.
    /// </summary>
    private readonly HashSet<string> _dirtyKeys = new();
    private Dictionary<string, string> _cache;
    /// <summary>
    /// RunBatch nesting count; Set and Delete skip their own save while it is above zero.
    /// </summary>
    private int _batchDepth;

    private string BakPath => _mainPath + ".bak";
    private string TmpPath => _mainPath + ".tmp";

    internal SettingsStore(string mainPath, TimeSpan? deferredSaveInterval = null)
    {
        _mainPath = Path.GetFullPath(mainPath);
        _fileMutex = new Mutex(false, GetMutexName(_mainPath));
        _deferredSave = new Debouncer(deferredSaveInterval ?? DefaultDeferredSaveInterval);
        _cache = LoadWithRecovery();
    }

    /// <summary>値を返す。値なし・空文字は null。</summary>
    public string? Get(string key)
    {
        lock (_sync)
        {
            // Empty values read as absent, matching Set, which never keeps an empty value.
            return _cache.TryGetValue(key, out var value) && value.Length != 0 ? value : null;
        }
    }

    /// <summary>値を設定して保存する。空文字は削除として扱う。</summary>
    public void Set(string key, string value)
    {
        if (value.Length == 0)
        {
            Delete(key);
            return;
        }
        bool shouldSave;
        lock (_sync)
        {
            _cache[key] = value;
            _dirtyKeys.Add(key);
            // The decision is made under the lock but the save runs outside it, so Save takes the
            // file mutex without holding _sync.
            shouldSave = _batchDepth == 0;
        }
        if (shouldSave)
            Save();
    }

    public void Delete(string key)
    {
        bool shouldSave;
        lock (_sync)
        {
            _cache.Remove(key);
            _dirtyKeys.Add(key);
            shouldSave = _batchDepth == 0;
        }
        if (shouldSave)
            Save();
    }

    /// <summary>
    /// 一括更新を1回の保存にまとめる。インスタンスの生成に失敗した場合は
    /// <paramref name="updates"/> をそのまま実行する。
    /// </summary>
    public static void Batch(Action updates)
    {
        SettingsStore? store;
        try
        {
            store = Instance;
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
        store.RunBatch(updates);
    }

    public void RunBatch(Action updates)
    {
        lock (_sync)
        {
            _batchDepth++;
        }
        try
        {
            updates();
        }
        finally
        {
            bool shouldSave;
            lock (_sync)
            {
                _batchDepth--;
                // Only the outermost batch saves. With one nested batch, the inner finally drops
                // the depth from 2 to 1 and skips; the outer finally reaches 0 and saves.
                shouldSave = _batchDepth == 0 && _dirtyKeys.Count > 0;
            }
            if (shouldSave)
            {
                try
                {
                    // A failed save is logged, not thrown, and the keys stay dirty for the next
                    // save; an exception from updates still propagates.
                    Save();
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "設定のバッチ保存に失敗しました(次回の保存時にリトライされます)");
                }
            }
        }
    }

    /// <summary>値を設定し、保存は一定時間後にまとめて行う。空文字は即時の削除として扱う。</summary>
    public void SetDeferred(string key, string value)
    {
        if (value.Length == 0)
        {
            Delete(key);
            return;
        }
        lock (_sync)
        {
            // The cache changes now, so Get returns the new value before the debounced save writes
            // it.
            _cache[key] = value;
            _dirtyKeys.Add(key);
        }
        _deferredSave.Post(SaveDirtyKeys);
    }

    public void Flush() => FlushCore(MutexTimeout);

    /// <summary>終了時に、遅延保存中の値を書き込む。</summary>
    public static void FlushDeferredSaves()
    {
        if (!_instance.IsValueCreated)
            return;
        try
        {
            _instance.Value.FlushCore(ExitFlushMutexTimeout);
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "終了時の設定書き込みに失敗しました");
        }
    }

    private void FlushCore(TimeSpan mutexTimeout)
    {
        // Cancels the pending deferred save so the dirty keys are written here, within the given
        // mutex timeout.
        _deferredSave.Cancel();
        bool hasDirty;
        lock (_sync)
        {
            hasDirty = _dirtyKeys.Count > 0;
        }
        if (hasDirty)
            Save(mutexTimeout);
    }

    private void SaveDirtyKeys()
    {
        bool shouldSave;
        lock (_sync)
        {
            // This skips while a batch is open; the end of the batch saves the same dirty keys.
            shouldSave = _dirtyKeys.Count > 0 && _batchDepth == 0;
        }
        if (shouldSave)
            Save();
    }

    private Dictionary<string, string> LoadWithRecovery()
    {
        AcquireFileMutex();
        try
        {
            if (LoadWithRetry(_mainPath, out var main) == LoadResult.Success)
                return main;

            // The backup is tried only when the main file is missing or corrupt; if retries run
            // out, LoadWithRetry throws instead and leaves both files as they are.
            if (LoadWithRetry(BakPath, out var bak) == LoadResult.Success)
            {
                Logger.Warn("settings.xml の読込に失敗したため .bak から復旧しました");
                // The main file is moved aside, so the next Save finds none and writes the whole
                // cache, backup contents included.
                QuarantineIfExists();
                return bak;
            }

            // With no readable file the store starts empty; a missing main file makes quarantine a
            // no-op.
            QuarantineIfExists();
            return new Dictionary<string, string>();
        }
        finally
        {
            _fileMutex.ReleaseMutex();
        }
    }

    private static LoadResult LoadWithRetry(string path, out Dictionary<string, string> dict)
    {
        var attempt = 1;
        while (true)
        {
            var result = TryLoad(path, out dict);
            if (result != LoadResult.IoError)
                return result;
            if (attempt >= LoadRetryCount)
                throw new IOException($"settings ファイルを読み込めませんでした(一時的なロックの可能性): {path}");
            Thread.Sleep(LoadRetryIntervalMs);
            attempt++;
        }
    }

    private static LoadResult TryLoad(string path, out Dictionary<string, string> dict)
    {
        dict = new Dictionary<string, string>();
        if (!File.Exists(path))
            return LoadResult.NotFound;
        try
        {
            // FileShare.Read lets other readers in but keeps writers out while the file is read.
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            var serializer = new XmlSerializer(typeof(KeyValueDictionary.KeyValue));
            if (serializer.Deserialize(stream) is not KeyValueDictionary.KeyValue loaded)
                return LoadResult.Corrupt;
            foreach (var pair in loaded)
                dict[pair.Key] = pair.Value;
            return LoadResult.Success;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Lock and permission errors count as transient; any other failure, such as bad XML,
            // counts as corruption.
            Logger.Warn(ex, $"settings の読込に一時的に失敗しました: {path}");
            dict = new Dictionary<string, string>();
            return LoadResult.IoError;
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, $"settings の読込に失敗しました(破損): {path}");
            dict = new Dictionary<string, string>();
            return LoadResult.Corrupt;
        }
    }

    private void Save() => Save(MutexTimeout);

    private void Save(TimeSpan mutexTimeout)
    {
        AcquireFileMutex(mutexTimeout);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_mainPath)!);

            Dictionary<string, string> cacheSnapshot;
            HashSet<string> dirtySnapshot;
            // Copies are taken under _sync so the slow file work below runs without the lock, and
            // Set can keep changing the cache meanwhile.
            lock (_sync)
            {
                cacheSnapshot = new Dictionary<string, string>(_cache);
                dirtySnapshot = new HashSet<string>(_dirtyKeys);
            }
            if (dirtySnapshot.Count == 0)
                return;

            // 他プロセスの変更を残すため、ファイルを読み直して変更キーのみ反映する
            var result = LoadWithRetry(_mainPath, out var merged);
            // A corrupt file is moved aside before it is overwritten; if that fails, the save
            // stops and the keys stay dirty.
            if (result == LoadResult.Corrupt && !QuarantineIfExists())
                throw new IOException("破損した settings.xml を退避できないため保存を中断しました");

            // Example: the file holds a=1,b=2 from another process, and the cache holds a=1,c=3
            // with dirty {c}. The merged result becomes a=1,b=2,c=3, keeping b. A dirty key
            // missing from the cache is removed.
            if (result == LoadResult.Success)
            {
                foreach (var key in dirtySnapshot)
                {
                    if (cacheSnapshot.TryGetValue(key, out var value))
                        merged[key] = value;
                    else
                        merged.Remove(key);
                }
            }
            else
            {
                // After NotFound or Corrupt there is no file content to keep, so the full cache is
                // written.
                merged = new Dictionary<string, string>(cacheSnapshot);
            }

            // With no file and nothing to write, no empty file is created, but the dirty keys are
            // still cleared.
            if (result == LoadResult.NotFound && merged.Count == 0)
            {
                CommitSaved(cacheSnapshot, dirtySnapshot, merged);
                return;
            }

            using (var stream = new FileStream(TmpPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var toWrite = new KeyValueDictionary.KeyValue();
                foreach (var pair in merged)
                    toWrite.Add(pair.Key, pair.Value);
                new XmlSerializer(typeof(KeyValueDictionary.KeyValue)).Serialize(stream, toWrite);
            }

            // Either way the previous main file becomes the .bak copy; a first save just moves the
            // temp file in.
            if (File.Exists(_mainPath))
                ReplaceWithFallback();
            else
                File.Move(TmpPath, _mainPath);

            CommitSaved(cacheSnapshot, dirtySnapshot, merged);
        }
        finally
        {
            _fileMutex.ReleaseMutex();
        }
    }

    /// <summary>
    /// Clears a dirty key only if its cache value still equals the snapshot. Example: the snapshot
    /// has a=1 and Set a=2 runs during the write, so a stays dirty, and 2 is laid over merged for
    /// the new cache and the next save.
    /// </summary>
    private void CommitSaved(Dictionary<string, string> cacheSnapshot, HashSet<string> dirtySnapshot, Dictionary<string, string> merged)
    {
        lock (_sync)
        {
            foreach (var key in dirtySnapshot)
            {
                var current = _cache.TryGetValue(key, out var currentValue) ? currentValue : null;
                var saved = cacheSnapshot.TryGetValue(key, out var savedValue) ? savedValue : null;
                if (current == saved)
                    _dirtyKeys.Remove(key);
            }
            // 保存中に変更されたキーは最新のキャッシュ値を優先する
            foreach (var key in _dirtyKeys)
            {
                if (_cache.TryGetValue(key, out var value))
                    merged[key] = value;
                else
                    merged.Remove(key);
            }
            _cache = merged;
        }
    }

    private void ReplaceWithFallback()
    {
        try
        {
            File.Replace(TmpPath, _mainPath, BakPath);
        }
        catch (Exception ex) when (ex is IOException or PlatformNotSupportedException)
        {
            Logger.Warn(ex, "File.Replace に失敗したため Copy+Move で保存します");
            // Copying keeps the main file in place until the move overwrites it, so the file is
            // never absent.
            File.Copy(_mainPath, BakPath, true);
            File.Move(TmpPath, _mainPath, true);
        }
    }

    /// <summary>読めない settings.xml を .broken-* に退避する。退避に失敗した場合は false。</summary>
    private bool QuarantineIfExists()
    {
        try
        {
            if (File.Exists(_mainPath))
            {
                // A timestamp plus four random characters gives two quarantines in the same second
                // different names.
                var destination = _mainPath + $".broken-{DateTime.Now:yyyyMMdd-HHmmss}-{Path.GetRandomFileName()[..4]}";
                MoveProtected(_mainPath, destination);
                Logger.Error($"settings.xml を復旧できなかったため退避しました: {destination}");
            }
            return true;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "破損した settings.xml の退避に失敗しました");
            return false;
        }
    }

    /// <summary>退避ファイルに秘密値が残らないよう、DPAPI で暗号化して移す。</summary>
    private static void MoveProtected(string source, string destination)
    {
        byte[] protectedBytes;
        try
        {
            protectedBytes = SecretProtector.ProtectBytes(File.ReadAllBytes(source));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or CryptographicException)
        {
            // If reading or encrypting fails, the file still moves, unencrypted, so the main path
            // is freed.
            Logger.Warn(ex, "破損ファイルの暗号化に失敗したためそのまま退避します");
            File.Move(source, destination);
            return;
        }
        // The write comes before the delete, so a failed write leaves the source in place.
        File.WriteAllBytes(destination, protectedBytes);
        File.Delete(source);
    }

    private void AcquireFileMutex() => AcquireFileMutex(MutexTimeout);

    private void AcquireFileMutex(TimeSpan timeout)
    {
        try
        {
            // Each caller runs this before its try, so a timeout throws without reaching the
            // finally that releases the mutex.
            if (!_fileMutex.WaitOne(timeout))
                throw new TimeoutException("settings ファイルの排他待ちがタイムアウトしました");
        }
        catch (AbandonedMutexException)
        {
            // 放棄された Mutex も取得済みとして扱う
        }
    }

    private static string GetMutexName(string fullPath)
    {
        // Lowercasing lets paths that differ only in case share one mutex; Local\ limits the mutex
        // to the session, and 16 hex characters keep 64 bits of the hash.
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(fullPath.ToLowerInvariant()));
        return "Local\\EvneLinNest.settings." + Convert.ToHexString(hash)[..16];
    }
}
