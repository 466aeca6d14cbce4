/*
 * Holds the concrete hosts used by bridge dispatch. BridgeApi wraps the web API services, walking
 * paged purchase, revision and review lists, posting purchase-loading progress and calling back
 * when a page is unauthorized. BridgePathPolicy decides which paths a bridge command may touch,
 * using the library root, optionally the cache root, and every record's download path. The
 * remaining classes adapt the record collection, trial works, the stored directories and Explorer
 * to small interfaces.
 */
using Microsoft.Extensions.DependencyInjection;
using NLog;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using static GarsaTec.Constants.LanguageEnum;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Api;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Db;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Hosts;

public sealed class BridgeApi : IBridgeApi
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly Func<LanguageEvnelinEnum> _getLocale;
    private readonly IBridgeResponder _responder;
    private readonly Action _onUnauthorized;
    /// <summary>
    /// When this is null, each lookup in Get falls back to ApiClients instead of the injected
    /// provider.
    /// </summary>
    private readonly IServiceProvider? _services;

    public BridgeApi(Func<LanguageEvnelinEnum> getLocale, IBridgeResponder responder, Action onUnauthorized, IServiceProvider? services = null)
    {
        _getLocale = getLocale;
        _responder = responder;
        _onUnauthorized = onUnauthorized;
        _services = services;
    }

    /// <summary>
    /// Resolves a service afresh on every call rather than caching it.
    /// </summary>
    private T Get<T>() where T : notnull
    {
        if (_services is not null)
        {
            return _services.GetRequiredService<T>();
        }

        return ApiClients.Get<T>();
    }

    /// <summary>
    /// Returns null on any failure, including a single failed page, so callers never receive a
    /// partial list. Exceptions are logged and swallowed here, and _onUnauthorized runs at most
    /// once per call.
    /// </summary>
    public async Task<List<Product>?> GetPurchasedProductsAsync()
    {
        try
        {
            var purchaseListService = Get<IPurchaseListService>();
            // The locale is read once, so every page is requested in the same language even if the
            // setting changes mid-fetch.
            var locale = _getLocale();
            var firstPage = await purchaseListService.ExecuteWithRetry(locale, 1);
            if (firstPage.Status != PurchaseListStatus.Success)
            {
                if (firstPage.Status == PurchaseListStatus.Unauthorized)
                {
                    _onUnauthorized();
                }

                return null;
            }

            // Missing data counts as zero products and a zero total, so progress starts at 0 of 0.
            var firstPageProducts = firstPage.Data?.Products ?? new List<Product>();
            var total = firstPage.Data?.Count ?? 0;
            var fetchedProductCount = firstPageProducts.Count;
            _responder.Post(TotalLoadingBridge.GetBridgeMessage(total));
            _responder.Post(CurrentLoadingBridge.GetBridgeMessage(fetchedProductCount));

            // This is ceiling division by a page size of 100: a total of 250 gives (250+99)/100 =
            // 3 pages, and a total of 0 or 100 gives 1 page or less, so the first page is returned
            // as is.
            var pageCount = (total + 99) / 100;
            if (pageCount <= 1)
            {
                return firstPageProducts;
            }

            // At most 10 page requests are in flight at once.
            var semaphore = new SemaphoreSlim(10);
            // For 3 pages, Range(2, 2) yields pages 2 and 3, since page 1 was already fetched
            // above.
            var responses = await Task.WhenAll(Enumerable.Range(2, pageCount - 1).Select(async pageNumber =>
            {
                await semaphore.WaitAsync();
                try
                {
                    var response = await purchaseListService.ExecuteWithRetry(locale, pageNumber);
                    if (response.Status == PurchaseListStatus.Success)
                    {
                        // Pages finish concurrently, so the running count is updated atomically
                        // before each progress post.
                        var fetched = Interlocked.Add(ref fetchedProductCount, response.Data?.Products?.Count ?? 0);
                        _responder.Post(CurrentLoadingBridge.GetBridgeMessage(fetched));
                    }

                    return response;
                }
                finally
                {
                    semaphore.Release();
                }
            }));

            // Every page is awaited before this check, so one failed page discards all pages that
            // did succeed.
            if (responses.Any(response => response.Status != PurchaseListStatus.Success))
            {
                if (responses.Any(response => response.Status == PurchaseListStatus.Unauthorized))
                {
                    _onUnauthorized();
                }

                return null;
            }

            // Task.WhenAll returns results in input order, so products end up in page order after
            // the first page.
            return firstPageProducts.Concat(
                responses.SelectMany(response => response.Data?.Products ?? new List<Product>())
            ).ToList();
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "購入一覧の取得に失敗しました");
            return null;
        }
    }

    public Task<ProductDetail?> GetProductDetailAsync(string workId)
        => GetProductDetailAsync(workId, _getLocale());

    public Task<ProductDetail?> GetProductDetailJapaneseAsync(string workId)
        => GetProductDetailAsync(workId, LanguageEvnelinEnum.ja_JP);

    /// <summary>
    /// Only the first element is used; a null or empty array yields null.
    /// </summary>
    private async Task<ProductDetail?> GetProductDetailAsync(string workId, LanguageEvnelinEnum locale)
    {
        var productDetails = await Get<IProductDetailService>().Execute(workId, locale, "", false);
        if (productDetails is null || productDetails.Length == 0)
        {
            return null;
        }

        return productDetails[0];
    }

    /// <summary>
    /// A null response on any page discards the revisions already collected and returns null.
    /// </summary>
    public async Task<List<ProductRevision>?> GetProductRevisionsAsync(string workId)
    {
        var productRevisionService = Get<IProductRevisionService>();
        var revisions = new List<ProductRevision>();
        var page = 1;
        var hasMore = true;

        while (hasMore)
        {
            var response = await productRevisionService.Execute(workId, page);
            if (response is null)
            {
                return null;
            }

            revisions.AddRange(response.List ?? []);
            // Writing More == true means a missing flag ends the loop instead of requesting
            // another page.
            hasMore = response.More == true;
            page++;
        }

        return revisions;
    }

    /// <summary>
    /// Unlike the purchase list, exceptions here are logged and rethrown, while a null page
    /// response still returns null.
    /// </summary>
    public async Task<Dictionary<string, int>?> GetReviewsAsync()
    {
        try
        {
            var reviewService = Get<IReviewService>();
            var reviewDictionary = new Dictionary<string, int>();
            var page = 1;
            var hasMore = true;

            while (hasMore)
            {
                var response = await reviewService.Execute(page);
                if (response is null)
                {
                    return null;
                }

                foreach (var product in response.Products ?? [])
                {
                    // Products without a work id are skipped, and for a repeated work id the first
                    // rate seen, in page order, is kept.
                    if (product.WorkId != null && !reviewDictionary.ContainsKey(product.WorkId))
                    {
                        reviewDictionary.Add(product.WorkId, product.Rate);
                    }
                }

                hasMore = response.IsMore;
                page++;
            }

            return reviewDictionary;
        }
        catch (Exception ex)
        {
            Logger.Warn(ex);
            throw;
        }
    }

    public Task<ReviewRegisterResponse?> PostReviewAsync(string workId, int rate)
        => Get<IReviewRegisterService>().Execute(workId, rate);

    public Task<List<Cien>?> GetCiensAsync(string makerId)
        => Get<ICienService>().Execute(makerId);

    public Task<string?> GetChannelContentAsync(string workId)
        => Get<IChannelContentService>().Execute(workId);

    public Task<string?> SearchChannelAsync(string playId)
        => Get<IChannelSearchService>().Execute(playId);

    /// <summary>
    /// WorkTypesApi is called statically, so this lookup ignores the injected service provider.
    /// </summary>
    public Task<List<WorkType>?> GetWorkTypesAsync()
        => WorkTypesApi.Kick();

    public Task<ProductSummary?> GetProductSummaryAsync(string siteId, string workId)
        => Get<IProductSummaryService>().Execute(siteId, workId);
}

public sealed class BridgePathPolicy
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly IStorageDirectories _directories;
    private readonly IProductRecordStore _records;

    public BridgePathPolicy(IStorageDirectories directories, IProductRecordStore records)
    {
        _directories = directories;
        _records = records;
    }

    /// <summary>
    /// A path passes if BridgePathGuard accepts it against the roots and stored download paths. The
    /// command name appears only in the warning, and the rejected path itself is not logged.
    /// </summary>
    public bool IsAllowedBridgePath(string path, bool includeCache, bool allowRootItself, string command)
    {
        var roots = new List<string> { _directories.GetLibrary() };
        if (includeCache)
        {
            roots.Add(_directories.GetCache());
        }

        // Download paths are read from the store on every check, so a folder saved by
        // changeFileLink is allowed on the next call.
        var downloadPaths = _records.GetAll().Select(record => record.DownloadPath);
        if (BridgePathGuard.IsAllowed(path, roots, downloadPaths, allowRootItself))
        {
            return true;
        }

        Logger.Warn($"Rejected path on {command}");
        return false;
    }

    /// <summary>
    /// This is a lazy iterator, so the library and cache directories are read when the sequence is
    /// enumerated, not when the method is called.
    /// </summary>
    public IEnumerable<string> GetDeleteProtectedDirectories()
    {
        yield return _directories.GetLibrary();
        yield return _directories.GetCache();
        yield return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        yield return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        yield return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
        yield return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        yield return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        yield return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    }

    /// <summary>
    /// The library defaults to the stored one, and the protected list comes from
    /// CacheDirectoryGuard rather than from GetDeleteProtectedDirectories.
    /// </summary>
    public bool IsValidCacheDirectory(string cacheDirectory, string? libraryDirectory = null)
        => CacheDirectoryGuard.IsValid(cacheDirectory, libraryDirectory ?? _directories.GetLibrary(), CacheDirectoryGuard.GetProtectedDirectories());
}

public sealed class ProductRecordStore : IProductRecordStore
{
    private readonly ProductAdditionalInfoService _service;

    public ProductRecordStore(ProductAdditionalInfoService service)
    {
        _service = service;
    }

    /// <summary>
    /// ToList returns a new list, so callers holding it do not see records added to the collection
    /// later.
    /// </summary>
    public IReadOnlyList<ProductAdditionalInfo> GetAll() => _service.GetAll().ToList();

    /// <summary>
    /// Queries the collection directly and returns the first match or null.
    /// </summary>
    public ProductAdditionalInfo? Find(string workId)
        => _service.Collection.FindOne(record => record.WorkId == workId);

    public ProductAdditionalInfo? GetReloaded(string workId) => _service.GetReloaded(workId);

    public bool RepairMissingDownloadPath(string workId) => _service.RepairMissingDownloadPath(workId);

    public bool CheckDownloaded(string workId) => _service.CheckDownloaded(workId);

    public void Upsert(ProductAdditionalInfo record) => _service.Collection.Upsert(record);
}

public sealed class TrialWorkStore : ITrialWorkStore
{
    private readonly WorkService _service;

    public TrialWorkStore(WorkService service)
    {
        _service = service;
    }

    /// <summary>
    /// Null Url and DownloadUrl values are replaced with empty strings on the Work objects
    /// themselves before they are returned.
    /// </summary>
    public IReadOnlyList<Work> GetAll() => _service.GetAll().Select(FillRequiredStrings).ToList();

    private static Work FillRequiredStrings(Work work)
    {
        work.Url ??= string.Empty;
        work.DownloadUrl ??= string.Empty;
        return work;
    }

    /// <summary>
    /// The work id is passed as the document id to the collection's Delete.
    /// </summary>
    public void Delete(string workId) => _service.Collection.Delete(workId);
}

/// <summary>
/// Pure pass-through: paths are stored and returned without any validation here.
/// </summary>
public sealed class KvsStorageDirectories : IStorageDirectories
{
    private readonly LibraryDirectoryService _libraryDirectoryService;
    private readonly CacheDirectoryService _cacheDirectoryService;

    public KvsStorageDirectories(
        LibraryDirectoryService libraryDirectoryService,
        CacheDirectoryService cacheDirectoryService)
    {
        _libraryDirectoryService = libraryDirectoryService;
        _cacheDirectoryService = cacheDirectoryService;
    }

    public string GetLibrary() => _libraryDirectoryService.Get();

    public string GetCache() => _cacheDirectoryService.Get();

    public void SetLibrary(string path) => _libraryDirectoryService.Set(path);

    public void SetCache(string path) => _cacheDirectoryService.Set(path);
}

public sealed class ExplorerFolderOpener : IFolderOpener
{
    public void Open(string fullPath)
    {
        // Explorer is started by its full path under the Windows folder, and ArgumentList passes
        // fullPath as a single argument, so spaces in it need no quoting.
        var info = new ProcessStartInfo
        {
            FileName = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                "explorer.exe"
            ),
            UseShellExecute = false,
            ArgumentList = { fullPath }
        };
        // Only the process handle is disposed; Explorer keeps running and is not waited on, and a
        // null result is tolerated.
        Process.Start(info)?.Dispose();
    }
}
