/*
 * Keeps the login session across four key-value stores and decides whether a session exists from
 * the session id alone. Save writes the session, customer and login ids through the batch
 * delegate. The session state is set separately through SetSessionState, and Clear deletes all
 * four one by one outside any batch.
 */
using GarsaTec.Services.Kvs;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Auth;

/// <summary>
/// Session state stores (session id, customer id, login id and session
/// state); saving writes them together in one batch.
/// </summary>
public sealed class LoginSessionStore : ILoginSessionStore
{
    private readonly BaseKvsService _sidService;
    private readonly BaseKvsService _customerIdService;
    private readonly BaseKvsService _loginIdService;
    private readonly BaseKvsService _sessionStateService;
    private readonly System.Action<System.Action> _batch;

    /// <summary>
    /// The default batch nests SecretStore.Batch inside SettingsStore.Batch, so the three Save
    /// writes run inside both.
    /// </summary>
    public LoginSessionStore()
        : this(
            new SidService(),
            new CustomerIdService(),
            new LoginIdService(),
            new SessionStateService(),
            updates => SettingsStore.Batch(() => SecretStore.Batch(updates)))
    {
    }

    internal LoginSessionStore(
        BaseKvsService sid,
        BaseKvsService customerId,
        BaseKvsService loginId,
        BaseKvsService sessionState,
        System.Action<System.Action> batch)
    {
        _sidService = sid;
        _customerIdService = customerId;
        _loginIdService = loginId;
        _sessionStateService = sessionState;
        _batch = batch;
    }

    public bool HasSession()
    {
        var sid = _sidService.Get();
        // An empty id counts as no session, the same as a missing one.
        return sid is not null and not "";
    }

    public void Clear()
    {
        _sidService.Delete();
        _loginIdService.Delete();
        _customerIdService.Delete();
        _sessionStateService.Delete();
    }

    public void SetSessionState(string sessionState) => _sessionStateService.Set(sessionState);

    public void Save(string sessionId, string customerId, string loginId) =>
        _batch(() =>
        {
            _sidService.Set(sessionId);
            _customerIdService.Set(customerId);
            _loginIdService.Set(loginId);
        });
}
