/*
 * Sends analytics events as JSON posts to an endpoint fixed at construction. Each send runs on a
 * background task, so callers never wait and send errors are only logged. The service disables
 * itself when the config is missing, disabled or has no usable endpoint. Each event carries a
 * client id derived from the stored customer id. When that id is empty, the client id comes from
 * one GUID generated for the instance's lifetime, which is also saved as the customer id when the
 * store was readable. Event parameters are enriched with the current language.
 */
using System.Text;
using System.Text.Json;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Analytics.Models;
using GarsaTec.Services.Kvs;

namespace GarsaTec.Services.Analytics;

public class FirebaseAnalyticsService : IFirebaseAnalyticsService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;
    private readonly CustomerIdService _customerIdService;
    private readonly LanguageService _languageService;
    private readonly string? _measurementId;
    private readonly string? _endpointUrl;
    private readonly bool _enabled;
    private readonly string? _clientIdMode;
    /// <summary>
    /// Generated at most once per instance under the lock and then reused, so events keep one id
    /// even when saving it to the customer store fails; a failed save is attempted again on the
    /// next event.
    /// </summary>
    private string? _fallbackClientId;
    private readonly object _fallbackClientIdLock = new();

    public FirebaseAnalyticsService(HttpClient httpClient)
        : this(
            httpClient,
            AppSettingsService.Instance?.Firebase,
            new CustomerIdService(),
            new LanguageService())
    {
    }

    internal FirebaseAnalyticsService(
        HttpClient httpClient,
        AppSettings.Models.FirebaseConfigModel? config,
        CustomerIdService customerIdService,
        LanguageService languageService)
    {
        _httpClient = httpClient;
        _customerIdService = customerIdService;
        _languageService = languageService;
        _measurementId = config?.MeasurementId;
        _endpointUrl = AnalyticsEndpoint.Build(
            config?.MeasurementId, config?.ApiSecret, config?.ProxyEndpoint);
        _enabled = config?.Enabled ?? false;
        _clientIdMode = config?.ClientIdMode;

        // An enabled config without a buildable endpoint is downgraded to disabled here, so
        // LogEvent never posts to a null URL.
        if (_enabled && _endpointUrl == null)
        {
            Logger.Warn(
                "Firebase Analytics は有効ですが、MeasurementId と (ApiSecret または https の ProxyEndpoint) が設定されていません");
            _enabled = false;
        }
    }

    public bool IsEnabled => _enabled;

    public void LogEvent(string eventName, Dictionary<string, object>? parameters = null)
    {
        if (!_enabled)
        {
            Logger.Debug($"Firebase Analytics は無効です。イベントをスキップします: {eventName}");
            return;
        }

        // Fire-and-forget: the task is discarded, so event order is not guaranteed, and exceptions
        // from sending are caught inside and logged rather than reaching the caller.
        _ = Task.Run(async () =>
        {
            try
            {
                await SendEventAsync(eventName, parameters);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Firebase Analytics イベント送信失敗: {eventName}");
            }
        });
    }

    private async Task SendEventAsync(string eventName, Dictionary<string, object>? parameters)
    {
        var clientId = GetClientId();
        if (string.IsNullOrEmpty(clientId))
        {
            Logger.Warn("ClientId が利用できません。Analytics イベントをスキップします。");
            return;
        }

        var eventPayload = new AnalyticsEventPayload
        {
            ClientId = clientId,
            Events =
            [
                new AnalyticsEvent
                {
                    Name = eventName,
                    Params = ConvertParameters(parameters)
                }
            ]
        };

        // Camel-case naming does not override the attributed names client_id, events, name and
        // params, and dictionary keys stay as given because no key policy is set.
        var json = JsonSerializer.Serialize(eventPayload, new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        });
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        Logger.Debug($"Firebase イベント送信中: {eventName}");
        // A non-success status is logged with the response body but is neither retried nor thrown.
        var response = await _httpClient.PostAsync(_endpointUrl, content);

        if (response.IsSuccessStatusCode)
        {
            Logger.Debug($"Firebase イベント送信成功: {eventName}");
        }
        else
        {
            var responseContent = await response.Content.ReadAsStringAsync();
            Logger.Error($"Firebase イベント送信失敗: {response.StatusCode} - {responseContent}");
        }
    }

    private string GetClientId()
    {
        // The returned flag records whether the customer store could be read; only then is the
        // fallback id written back to it.
        var clientIdReadable = _customerIdService.TryGet(out var customerId);

        if (!string.IsNullOrEmpty(customerId))
        {
            return AnalyticsIdentity.ToAnalyticsId(customerId, _clientIdMode);
        }

        lock (_fallbackClientIdLock)
        {
            _fallbackClientId ??= Guid.NewGuid().ToString();

            if (clientIdReadable && _customerIdService.Set(_fallbackClientId))
            {
                Logger.Info("Firebase 用に新しい CustomerId を生成しました");
            }

            return AnalyticsIdentity.ToAnalyticsId(_fallbackClientId, _clientIdMode);
        }
    }

    /// <summary>
    /// Adds the language entry first, so a caller parameter named language replaces it. Strings,
    /// ints, longs, doubles and bools pass through unchanged, anything else becomes its ToString
    /// text, and null becomes an empty string.
    /// </summary>
    private Dictionary<string, object> ConvertParameters(Dictionary<string, object>? parameters)
    {
        var result = new Dictionary<string, object>();

        var language = _languageService.Get();
        if (!string.IsNullOrEmpty(language))
        {
            result["language"] = language;
        }

        if (parameters == null)
        {
            return result;
        }

        foreach (var param in parameters)
        {
            if (param.Value is string || param.Value is int || param.Value is long || 
                param.Value is double || param.Value is bool)
            {
                result[param.Key] = param.Value;
            }
            else
            {
                result[param.Key] = param.Value?.ToString() ?? "";
            }
        }

        return result;
    }
}
