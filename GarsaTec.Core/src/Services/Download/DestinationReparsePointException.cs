using System;

namespace GarsaTec.Services.Download;

/// <summary>
///     移動先（またはライブラリより下のその親フォルダ）がジャンクション・シンボリックリンクのため移動を止めたことを表す例外
/// </summary>
public sealed class DestinationReparsePointException(string path)
    : Exception("移動先がジャンクション・シンボリックリンクのため移動を中止しました: " + path);
