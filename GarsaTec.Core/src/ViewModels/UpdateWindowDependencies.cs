/*
 * Bundles what the update window needs: its UI scheduler, a downloader factory, an update-folder
 * preparer and a verifier, so alternatives can be supplied. CreateDefault wires the standard ones.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reactive.Concurrency;
using GarsaTec.Services;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Download;
using GarsaTec.Services.Update;

namespace GarsaTec.ViewModels;

public sealed class UpdateWindowDependencies
{
	public required IScheduler UiScheduler { get; init; }
	public required Func<IFileDownloader> CreateDownloader { get; init; }
	public required Func<string> PrepareUpdateDirectory { get; init; }
	public required IUpdateInstallerVerifier Verifier { get; init; }

	public static UpdateWindowDependencies CreateDefault(IScheduler uiScheduler)
	{
		// One handler, created on first use, is shared by every downloader the factory creates.
		var handler = new Lazy<SocketsHttpHandler>(
			() => DownloaderHttpHandler.Create());

		return new()
		{
			UiScheduler = uiScheduler,
			CreateDownloader = () => new UpdateInstallerDownloader(handler),
			PrepareUpdateDirectory = () =>
			{
				var directoryPath = InstallPathService
					.GetLocalApplicationDataDirectoryPath("Update");
				// Creates the folder if absent and returns its path on every call.
				Directory.CreateDirectory(directoryPath);
				return directoryPath;
			},
			Verifier = UpdateInstallerVerifier.Instance,
		};
	}
}
