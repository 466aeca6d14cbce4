/*
 * Lets a second launch signal the running instance over a named pipe. The server side loops on a
 * background task, accepting one client per pipe instance, reading a single line and asking the
 * app to activate when the line matches the activation string. The client side connects, writes
 * one line and returns. Failures other than cancellation are logged, and the loop retries after a
 * one-second pause.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using NLog;
using GarsaTec.Constants;
using GarsaTec.Utilities;

namespace GarsaTec.Services.App;

public class PipeService
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static Task CreatePipeServerAsync(string pipeName, CancellationToken cancellationToken = default)
    {
        return Task.Run(async () =>
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // A fresh server stream is created on each pass and disposed at its end, so
                    // clients are served one after another.
                    await using NamedPipeServerStream pipeServer = CurrentUserPipe.CreateServer(
                        pipeName,
                        PipeDirection.InOut,
                        10
                    );
                    Logger.Debug("パイプ受信側: クライアント接続待ち開始");
                    // Cancelling the token while waiting raises OperationCanceledException, which
                    // the catch below turns into leaving the loop.
                    await pipeServer.WaitForConnectionAsync(cancellationToken);
                    using var reader = new StreamReader(pipeServer);

                    Logger.Debug("パイプ受信側: 読込開始");
                    // Only the first line is read. A client that closes without sending anything
                    // yields null, which is logged and otherwise ignored.
                    string? receivedString = await reader.ReadLineAsync();

                    // This call runs on the thread-pool thread that owns the loop, not on the UI
                    // thread.
                    if (receivedString == ConstantValues.ProcessActivateString)
                    {
                        ((GarsaTec.App)Application.Current).RequestActivationFromAnotherProcess();
                    }
                    Logger.Debug("パイプ受信側: 受信文字列: " + (receivedString ?? "null"));
                }
                catch (OperationCanceledException)
                {
                    Logger.Debug("パイプ受信側: 待ち受けをやめました");
                    break;
                }
                catch (IOException exceptionIOException)
                {
                    Logger.Debug("パイプ受信側: クライアント切断");
                    Logger.Error(exceptionIOException.Message);
                    // The pause keeps a repeating failure from spinning the loop at full speed.
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, "パイプ受信側: 予期しない例外");
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                finally
                {
                    Logger.Debug("パイプ受信側: パイプ終了");
                }
            }
        });
    }

    public static async Task CreateClientAsync(string pipeName, string writeString)
    {
        Logger.Debug("パイプ送信側: pipeName: " + pipeName + ", writeString: " + writeString);
        await Task.Run(async () =>
        {
            // "." targets the local machine.
            await using var pipeClient = new NamedPipeClientStream(
                ".",
                pipeName,
                PipeDirection.InOut,
                PipeOptions.None,
                System.Security.Principal.TokenImpersonationLevel.Impersonation
                );

            try
            {
                // Waits up to 5000 ms; if no server is listening, the message is dropped with only
                // a warning.
                await pipeClient.ConnectAsync(5000);
            }
            catch (TimeoutException)
            {
                Logger.Warn("パイプ送信側: 受信側に接続できませんでした");
                return;
            }

            await using var writer = new StreamWriter(pipeClient);
            await writer.WriteLineAsync(writeString);
            // Flushing pushes the line to the server before the writer and pipe are disposed.
            await writer.FlushAsync();
            Logger.Debug("パイプ送信側: 送信完了");
        });
        Logger.Debug("パイプ送信側: パイプ終了");
    }
}
