/*
 * Groups the site prefixes that MainWindowViewModel matches navigation URLs against.
 */
namespace GarsaTec.ViewModels;

public sealed record MainWindowSites(
	string WebDomain,
	string ChannelDomain,
	string ViewerDomain,
	string LibraryBaseUrl);
