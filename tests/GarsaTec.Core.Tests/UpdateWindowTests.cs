/*
 * Runs the update checks against the program's own code: a view model pointed at an installer URL
 * on the test server's API host, the rule that turns an installer URL into a file name, the choice
 * between SHA-256 and ETag checksums, and the version policy. The view-model test uses its own
 * messenger and reads the outcome from the message the view model sends. The other tests call the
 * static helpers directly with table rows.
 */
using System.Security.Cryptography;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Services.Update;
using GarsaTec.Utilities;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.Core.Tests;

/// <summary>
/// The update window's download as UpdateWindow joins its view model. The installer may only come from
/// the store's fixed hosts over HTTPS on port 443 and must pass WinVerifyTrust (Windows only), so the
/// stand-in cannot serve one: a completed download, the signature check and running the installer show
/// on Windows only.
/// </summary>
public class UpdateWindowTests
{
    [Fact]
    public async Task Installer_url_off_the_store_hosts_ends_incomplete()
    {
        // Awaiting the fixture also binds the E2E settings, so BaseUrls is filled; apiDomain is a
        // test-server host, not one of the store hosts.
        var host = await StoreServerFixture.GetAsync();
        var messenger = new WeakReferenceMessenger();
        UpdateIncompleteEnum? reason = null;
        // The reason stays null unless the view model sends the incomplete-dialog request, so
        // asserting Error proves that request was sent.
        messenger.Register<ShowUpdateIncompleteDialogRequestedMessage>(this, (_, m) => reason = m.Reason);
        var info = new UpdateVersionInfo
        {
            HasUpdate = true,
            Version = "99.0.0",
            UpdateUrl = host.BaseUrls["apiDomain"] + "nest/EvneLinNestSetup-99.0.0-x64.exe",
        };
        // The scheduler runs each posted action inline and reports success, so work posted back to
        // the UI thread has finished by the time OnPageLoaded returns.
        var viewModel = new UpdateWindowViewModel(messenger,
            UpdateWindowDependencies.CreateDefault(new PostingScheduler(action => { action(); return true; })), info, autoStart: true);

        viewModel.OnPageLoaded();

        Assert.Equal(UpdateIncompleteEnum.Error, reason);
        Assert.False(viewModel.IsDownloadStarted);
    }

    /// <summary>
    /// Each rejected row changes one part of the accepted URL: plain http, port 8443, user info, a
    /// .zip extension, a name starting with a dot. A null result means no file name is given.
    /// </summary>
    [Theory]
    [InlineData("https://www.evnelin.com/nest/EvneLinNestSetup-1.0.0-x64.exe", "EvneLinNestSetup-1.0.0-x64.exe")]
    [InlineData("http://www.evnelin.com/nest/Setup.exe", null)]
    [InlineData("https://www.evnelin.com:8443/nest/Setup.exe", null)]
    [InlineData("https://user@www.evnelin.com/nest/Setup.exe", null)]
    [InlineData("https://www.evnelin.com/nest/Setup.zip", null)]
    [InlineData("https://www.evnelin.com/nest/.Setup.exe", null)]
    public void Installer_file_name_comes_only_from_an_allowed_url(string url, string? expected)
    {
        Assert.Equal(expected, UpdatePackageValidator.GetInstallerFileName(url));
    }

    /// <summary>
    /// The expected results show that a correct SHA-256 passes on its own. A wrong SHA-256 fails
    /// even with a correct ETag. An empty SHA-256 falls back to the ETag. Both empty fails.
    /// </summary>
    [Theory]
    [InlineData("sha256", null, true)]
    [InlineData("wrong", "md5", false)]
    [InlineData("", "md5", true)]
    [InlineData("", "wrong", false)]
    [InlineData("", "", false)]
    public void Checksum_is_the_SHA256_or_else_the_ETag(string sha256, string? etag, bool expected)
    {
        var path = Path.Combine(TestEnvironment.NewFolder("update"), "Setup.exe");
        byte[] bytes = [0x4D, 0x5A, 1, 2, 3];
        File.WriteAllBytes(path, bytes);
        // Maps "sha256" to the uppercase hex SHA-256 of the bytes and "md5" to the lowercase hex
        // MD5. Any other text, such as "wrong" or "", is passed on unchanged.
        string? Expected(string? kind) => kind switch
        {
            "sha256" => Convert.ToHexString(SHA256.HashData(bytes)),
            "md5" => Convert.ToHexStringLower(MD5.HashData(bytes)),
            _ => kind,
        };

        // The file is opened through the verifier and disposed at the end of the test.
        using var file = UpdateInstallerVerifier.Instance.Open(path);

        Assert.Equal(expected, UpdateInstallerVerifier.Instance.VerifyChecksum(file,
            new UpdateVersionInfo { Sha256 = Expected(sha256), Etag = Expected(etag) }));
    }

    /// <summary>
    /// Compared with 1.2.3: 1.2.4 is offered and accepted. An installer at 1.2.5 is rejected
    /// because it is not the advertised 1.2.4. An equal version is not offered. A "v" prefix blocks
    /// both.
    /// </summary>
    [Theory]
    [InlineData("1.2.4", "1.2.4", true, true)]
    [InlineData("1.2.4", "1.2.5", true, false)]
    [InlineData("1.2.3", "1.2.3", false, false)]
    [InlineData("v1.2.4", "1.2.4", false, false)]
    public void Version_must_be_newer_and_the_installer_the_advertised_one(
        string advertised, string installer, bool offered, bool accepted)
    {
        var current = new Version(1, 2, 3);

        Assert.Equal(offered, UpdateVersionPolicy.HasNewerVersion(advertised, current));
        Assert.Equal(accepted, UpdateVersionPolicy.IsAcceptableInstaller(current,
            UpdateVersionPolicy.Parse(advertised), Version.Parse(installer)));
    }
}
