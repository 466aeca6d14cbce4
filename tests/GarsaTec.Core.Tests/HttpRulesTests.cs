/*
 * Checks three HTTP rules through the service container that StoreServerFixture.SignedInAsync
 * returns, using the fixture's StoreServerHost. Each test resolves one API service and calls it.
 * Destinations rewritten to break the allow rule must throw BlockedDestinationException before any
 * request is sent. A second, separately started host must fail certificate validation. A session
 * id the server does not know must turn the purchase list into Unauthorized.
 */
using System.Security.Authentication;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.Api;
using GarsaTec.Services.Http;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;

namespace GarsaTec.Core.Tests;

/// <summary>
/// The HTTP rules every job rests on, through the program's API container against the stand-in:
/// the destination guard, the trusted certificate, and the purchases 400 read as signed out.
/// </summary>
public class HttpRulesTests
{
    /// <summary>
    /// Joins the host's trialDomain base URL with a fixed trial archive path, so the same request
    /// can be aimed at the fixture's host or at any other started host.
    /// </summary>
    private static Uri TrialUri(StoreServerHost host) => new(host.BaseUrls["trialDomain"] + "maniax/RJ01000004_trial.zip");

    [Theory]
    [InlineData("https://localhost:", "https://outside.example:")] // 許可リストに無いホスト
    [InlineData("https://", "http://")]                            // HTTPS でない
    [InlineData("https://", "https://user@")]                      // user-info 付き
    public async Task A_destination_outside_the_rule_is_refused_before_sending(string from, string to)
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        // Replace keeps the rest of the URL as it is, so each case breaks exactly one rule: a host
        // outside the list, plain http, or added user-info.
        var uri = new Uri(TrialUri(await StoreServerFixture.GetAsync()).AbsoluteUri.Replace(from, to));

        await Assert.ThrowsAsync<BlockedDestinationException>(
            () => services.GetRequiredService<ITrialFileSizeService>().Execute(uri));
    }

    [Fact]
    public async Task Only_the_trusted_certificate_is_accepted()
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        var trial = services.GetRequiredService<ITrialFileSizeService>();
        // Disposed when the test ends; the assertions below show that the container trusts only
        // the fixture host's certificate and not the certificate of this one.
        await using var other = await StoreServerHost.StartAsync();

        Assert.True(await trial.Execute(TrialUri(await StoreServerFixture.GetAsync())) > 0);
        var error = await Assert.ThrowsAsync<HttpRequestException>(() => trial.Execute(TrialUri(other)));
        // The rejection surfaces as an HttpRequestException whose inner exception is the TLS
        // AuthenticationException, not as a blocked destination.
        Assert.IsType<AuthenticationException>(error.InnerException);
    }

    [Fact]
    public async Task A_purchases_400_is_read_as_unauthorized()
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        // Builds a second container whose session provider always returns an id the server never
        // issued.
        using var unknown = ApiClients.Build(ApiClients.DefaultPrimaryHandler, () => "unknown-session");

        Assert.Equal(PurchaseListStatus.Success, (await services.GetRequiredService<IPurchaseListService>().Execute()).Status);
        Assert.Equal(PurchaseListStatus.Unauthorized, (await unknown.GetRequiredService<IPurchaseListService>().Execute()).Status);
    }
}
