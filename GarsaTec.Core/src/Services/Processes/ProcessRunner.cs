/*
 * Runs a process to completion and returns its exit code. It forwards each output and error line
 * to the optional callbacks and kills the whole process tree if the token is cancelled while the
 * process runs.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace GarsaTec.Services.Processes
{
    /// <summary>
    /// System.Diagnostics.Process を使用するプロセス実行の実装
    /// </summary>
    public sealed class ProcessRunner : IProcessRunner
    {
        /// <inheritdoc />
        public async Task<int> RunAsync(
            ProcessStartInfo startInfo,
            Action<string>? onOutput = null,
            Action<string>? onError = null,
            CancellationToken cancellationToken = default)
        {
            using Process process = new()
            {
                StartInfo = startInfo
            };

            // Event handlers are attached before Start, so lines are delivered from the first
            // read.
            if (onOutput != null)
            {
                process.OutputDataReceived += (_, args) =>
                {
                    // Null Data marks the end of the stream and is not forwarded.
                    if (args.Data != null)
                    {
                        onOutput(args.Data);
                    }
                };
            }

            if (onError != null)
            {
                process.ErrorDataReceived += (_, args) =>
                {
                    if (args.Data != null)
                    {
                        onError(args.Data);
                    }
                };
            }

            process.Start();
            // An already cancelled token runs the kill at once. Disposing the registration when
            // the method ends stops later cancellations from touching the disposed process.
            using var cancellation = cancellationToken.Register(() => process.Kill(entireProcessTree: true));

            // Asynchronous reading starts only when the stream is redirected and a callback
            // exists; starting it on a stream that is not redirected would throw.
            if (startInfo.RedirectStandardOutput && onOutput != null)
            {
                process.BeginOutputReadLine();
            }

            if (startInfo.RedirectStandardError && onError != null)
            {
                process.BeginErrorReadLine();
            }

            // On cancellation this throws OperationCanceledException instead of returning an exit
            // code.
            await process.WaitForExitAsync(cancellationToken);

            return process.ExitCode;
        }
    }
}
