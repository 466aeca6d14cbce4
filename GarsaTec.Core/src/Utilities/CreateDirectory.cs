/*
 * Creates the directory at the given path, including missing parents, when it does not already
 * exist.
 */
using System.IO;

namespace GarsaTec.Utilities;

/// <summary>
///     入力されたパス情報のディレクトリが無かったら作る
/// </summary>
public class CreateDirectory
{
    /// <summary>
    ///     入力されたパスが無かったら作る
    /// </summary>
    public static void create(string path)
    {
        //ディレクトリが無かったら、フォルダを作る
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
}
