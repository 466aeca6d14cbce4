/*
 * Completes the server-side login. Execute posts the state and session_state form fields, with the
 * id token as the raw Authorization header value, then deserializes the JSON reply into a
 * LoginResponse.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class LoginService : ILoginService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public LoginService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task<LoginResponse?> Execute(string idToken, string state, string? sessionState)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, ApiPath.Relative("/home/api/native-app/nest/login"));
        request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
        request.Headers.Add("Authorization", idToken);
        var parameters = new Dictionary<string, string> { { "state", state }, { "session_state", sessionState! } };
        request.Content = new FormUrlEncodedContent(parameters);
        // The send sits outside the try, so network failures propagate to the caller; only
        // failures while reading or parsing the body are logged and turned into null.
        var response = await this._httpClient.SendAsync(request);
        // A non-success status returns null without logging.
        if (!response.IsSuccessStatusCode) return null;
        try
        {
            return JsonSerializer.Deserialize<LoginResponse>(await response.Content.ReadAsStringAsync());
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
