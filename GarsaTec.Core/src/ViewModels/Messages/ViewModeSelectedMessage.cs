/*
 * Message announcing a selected view mode, carried as its only value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using GarsaTec.Constants;

namespace GarsaTec.ViewModels.Messages;

public sealed record ViewModeSelectedMessage(ViewModeEnum ViewMode);
