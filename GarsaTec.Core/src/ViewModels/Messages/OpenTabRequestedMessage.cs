/*
 * Message record asking for the given history tab to open.
 */
using GarsaTec.Models;

namespace GarsaTec.ViewModels.Messages;

public sealed record OpenTabRequestedMessage(MainWebViewHistory.Tab Tab);
