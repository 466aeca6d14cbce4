/*
 * Message record asking for a URL to load in a history tab.
 */
using GarsaTec.Models;

namespace GarsaTec.ViewModels.Messages;

public sealed record NavigateRequestedMessage(MainWebViewHistory.Tab Tab, string Url);
