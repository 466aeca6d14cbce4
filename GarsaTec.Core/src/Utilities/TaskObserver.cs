/*
 * Awaits a task and turns any thrown exception, cancellation included, into a false result after
 * passing it to the callback; an exception from the callback itself propagates.
 */
using System;
using System.Threading.Tasks;

namespace GarsaTec.Utilities;

public static class TaskObserver
{
    /// <summary>
    /// 完了をawaitして、例外を<paramref name="onError"/>へ渡す
    /// </summary>
    /// <returns>成功時true</returns>
    public static async Task<bool> WaitAndReportAsync(Task task, Action<Exception> onError)
    {
        try
        {
            await task;
            return true;
        }
        catch (Exception exception)
        {
            onError(exception);
            return false;
        }
    }
}
