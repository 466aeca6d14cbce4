/*
 * Builds the analytics collect URL and returns null whenever it cannot be formed. A proxy
 * endpoint, if given, must be an absolute https URI, and it receives only the escaped measurement
 * id. Otherwise the direct endpoint needs both the id and an API secret.
 */
namespace GarsaTec.Services.Analytics;

public static class AnalyticsEndpoint
{
    public const string Ga4Endpoint = "https://www.google-analytics.com/mp/collect";

    public static string? Build(string? measurementId, string? apiSecret, string? proxyEndpoint)
    {
        if (string.IsNullOrEmpty(measurementId)) return null;

        var escapedMeasurementId = Uri.EscapeDataString(measurementId);
        if (!string.IsNullOrEmpty(proxyEndpoint))
        {
            if (!Uri.TryCreate(proxyEndpoint, UriKind.Absolute, out var uri) || uri.Scheme != Uri.UriSchemeHttps)
                return null;

            // A proxy URI that already has a query gets &measurement_id=..., one without gets
            // ?measurement_id=....
            var separator = string.IsNullOrEmpty(uri.Query) ? "?" : "&";
            return $"{uri.AbsoluteUri}{separator}measurement_id={escapedMeasurementId}";
        }

        if (string.IsNullOrEmpty(apiSecret)) return null;

        return
            $"{Ga4Endpoint}?measurement_id={escapedMeasurementId}&api_secret={Uri.EscapeDataString(apiSecret)}";
    }
}
