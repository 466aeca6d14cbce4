/*
 * Bundles the collaborators the login window view model uses as required init-only members, so
 * each must be supplied when the object is created. CreateDefault wires the standard
 * implementations and shares one LanguageService for both language reads.
 */
using GarsaTec.Services.Api;
using GarsaTec.Services.Auth;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;

namespace GarsaTec.ViewModels;

public sealed class LoginWindowDependencies
{
    public required ILoginAuthorizationFlow AuthorizationFlow { get; init; }
    public required ILoginSessionStore Session { get; init; }
    /// <summary>
    /// This is a delegate, so the login service is obtained again on each login attempt rather than
    /// stored once.
    /// </summary>
    public required Func<ILoginService> GetLoginService { get; init; }
    public required Func<string> GetLanguage { get; init; }
    public required TryGetSetting TryGetLanguage { get; init; }

    public static LoginWindowDependencies CreateDefault()
    {
        var languageService = new LanguageService();
        return new LoginWindowDependencies
        {
            AuthorizationFlow = ImplicitAuthorizationFlow.CreateDefault(),
            Session = new LoginSessionStore(),
            GetLoginService = ApiClients.Get<ILoginService>,
            GetLanguage = languageService.Get,
            TryGetLanguage = languageService.TryGet,
        };
    }
}
