using System.Collections.Generic;
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;

// The seam between the shared bridge dispatch and the product host: every ability a handler
// uses is one of these small interfaces.
namespace GarsaTec.Bridges.Dispatch.Hosts;

// The network abilities a handler serves the WebUI with.
public interface IBridgeApi
{
    Task<List<Product>> GetPurchasedProductsAsync();
    Task<ProductDetail> GetProductDetailAsync(string workId);
    Task<ProductDetail> GetProductDetailJapaneseAsync(string workId);
    Task<List<ProductRevision>> GetProductRevisionsAsync(string workId);
    Task<Dictionary<string, int>> GetReviewsAsync();
    /// <summary>
    /// The result is declared nullable, so a handler must deal with null before reading the
    /// response.
    /// </summary>
    Task<ReviewRegisterResponse?> PostReviewAsync(string workId, int rate);
    /// <summary>
    /// This list is declared non-null, unlike ICienService.Execute, which returns a nullable list.
    /// </summary>
    Task<List<Cien>> GetCiensAsync(string makerId);
    Task<string?> GetChannelContentAsync(string workId);
    Task<string?> SearchChannelAsync(string playId);
    Task<List<WorkType>> GetWorkTypesAsync();
    /// <summary>
    /// Both a site id and a work id select the summary. The result may be null.
    /// </summary>
    Task<ProductSummary?> GetProductSummaryAsync(string siteId, string workId);
}

// User-facing dialogs a handler shows, keyed by application text.
public interface IBridgeDialogs
{
    Task<bool> ConfirmAsync(BridgeText text, string? detail = null);
    Task ShowInfoAsync(BridgeText text, string? detail = null);
    Task<bool> ConfirmOverwriteAsync(string destinationDirectory);
}

// Posts a message to the page that sent the request.
public interface IBridgeResponder
{
    /// <summary>
    /// Post returns void, so a handler cannot await delivery or learn whether the page received the
    /// message.
    /// </summary>
    void Post(string json);
}

// The download list: queued, current, and added work.
public interface IDownloadQueue
{
    bool HasActiveDownloadTask();
    bool CheckTaskAlreadyAdded(string workId);
    /// <summary>
    /// This lookup is asynchronous while GetDestinationPath is synchronous, so a handler must await
    /// the category name before using it.
    /// </summary>
    Task<string> GetCategoryName(string workType);
    string GetDestinationPath(string workType, string makerName, string workName, string workId);
    void Pause();
    void Resume();
    void RetryTask(string workId);
    void ClearTask(string workId);
    void ClearAllDownloadedTask();
    void OpenWorkInMainWindow(string workId, bool trial);
}

// Lets the user pick a folder.
public interface IFolderPicker
{
    /// <summary>
    /// The signature allows null, so a handler checks the result before using it as a path.
    /// </summary>
    Task<string?> PickFolderAsync();
}

// The native window that hosts the library page.
public interface ILibraryWindowHost
{
    void ApplyLanguage(string languageCode);
    void RefreshTitleBarRegions();
    void ShowSyncProgress();
    void HideSyncProgress();
    void Navigate(string url);
    void StartGame(string exePath, string gameDirectory, string workId, string localEmulatorGuid);
    /// <summary>
    /// The caller supplies the candidate list, and the host only chooses among the files it is
    /// given.
    /// </summary>
    Task<GameExeSelection> SelectGameExeAsync(IReadOnlyList<string> exeFiles);
    Task ShowDownloadConfirmAsync(DownloadMessage download, string categoryName);
}

// The user's library and cache directories.
public interface IStorageDirectories
{
    string GetLibrary();
    string GetCache();
    void SetLibrary(string path);
    void SetCache(string path);
}
