/*
 * Builds the "user" message from five stored settings: login id, customer id, language, library
 * directory and cache directory. Each setting is read from its own Kvs service.
 */
using GarsaTec.Models;
using GarsaTec.Services.Kvs;

namespace GarsaTec.Bridges;

public class UserBridge
{
    private readonly LoginIdService _loginIdService = new LoginIdService();
    private readonly CustomerIdService _customerIdService = new CustomerIdService();
    private readonly LanguageService _languageService = new LanguageService();
    private readonly LibraryDirectoryService _libraryDirectoryService = new LibraryDirectoryService();
    private readonly CacheDirectoryService _cacheDirectoryService = new CacheDirectoryService();

    /// <summary>
    /// Every call queries all five services again, because this class caches none of the values.
    /// </summary>
    public string GetUser()
    {
        var user = new User
        {
            loginId = _loginIdService.Get(),
            customerId = _customerIdService.Get(),
            languageId = _languageService.Get(),
            libraryDirectory = _libraryDirectoryService.Get(),
            cacheDirectory = _cacheDirectoryService.Get()
        };
        
        return BridgeMessage<User>.serialize("user", user);
    }
    
}
