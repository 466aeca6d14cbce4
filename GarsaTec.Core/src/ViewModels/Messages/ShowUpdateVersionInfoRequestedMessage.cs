using GarsaTec.Models;

namespace GarsaTec.ViewModels.Messages;

/// <summary>
///     アップデート更新通知を表示する
/// </summary>
public sealed record ShowUpdateVersionInfoRequestedMessage(UpdateVersionInfo UpdateVersionInfo);
