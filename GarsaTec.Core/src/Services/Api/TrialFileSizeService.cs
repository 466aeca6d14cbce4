/*
 * Gets a resource's Content-Length from the headers only, 0 when absent; error statuses throw.
 */
namespace GarsaTec.Services.Api;

public class TrialFileSizeService(HttpClient httpClient) : ITrialFileSizeService
{
    public async Task<long> Execute(Uri uri)
    {
        using var response = await httpClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
        response.EnsureSuccessStatusCode();
        return response.Content.Headers.ContentLength ?? 0;
    }
}
