/*
 * Creates named pipe servers in byte mode with asynchronous I/O. The CurrentUserOnly option makes
 * the pipe refuse clients that run as a different user.
 */
using System.IO.Pipes;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// 今のユーザーだけが繋げる名前付きパイプ。
    /// </summary>
    public static class CurrentUserPipe
    {
        /// <summary>
        /// 今のユーザーのクライアントだけを受け付ける非同期のパイプサーバーを作る。
        /// </summary>
        public static NamedPipeServerStream CreateServer(string pipeName, PipeDirection direction, int maxInstances)
        {
            return new NamedPipeServerStream(pipeName, direction, maxInstances, PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous | PipeOptions.CurrentUserOnly);
        }
    }
}
