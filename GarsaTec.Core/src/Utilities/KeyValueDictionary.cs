namespace GarsaTec.Utilities;

/// <summary>
/// 設定ファイル(settings.xml など)の XML 形式。
/// </summary>
public static class KeyValueDictionary
{
    /// <summary>キーと値の一覧。XML のルート要素になる。</summary>
    public class KeyValue : SerializableDictionary<string, string>
    {
    }
}
