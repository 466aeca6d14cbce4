/*
 * Save takes session, customer and login ids; session state is set by its own call.
 */
namespace GarsaTec.Services.Auth;

public interface ILoginSessionStore
{
    bool HasSession();
    void Clear();
    void SetSessionState(string sessionState);
    void Save(string sessionId, string customerId, string loginId);
}
