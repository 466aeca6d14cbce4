/*
 * Starts a process from start info and returns an int; output and error strings go to optional
 * callbacks, and a token can cancel.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace GarsaTec.Services.Processes;

public interface IProcessRunner
{
    Task<int> RunAsync(ProcessStartInfo startInfo, Action<string>? onOutput = null,
        Action<string>? onError = null, CancellationToken cancellationToken = default);
}
