namespace GarsaTec.ViewModels.Messages;

/// <summary>
///     <para>アップデートのダウンロード進捗度を更新する</para>
/// </summary>
public sealed record ShowUpdateProgressRequestedMessage(double ProgressPercentage);
