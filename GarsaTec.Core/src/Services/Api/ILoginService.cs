/*
 * Exchanges an id token, state and session state for a nullable login response.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface ILoginService
{
    Task<LoginResponse?> Execute(string idToken, string state, string sessionState);
}
