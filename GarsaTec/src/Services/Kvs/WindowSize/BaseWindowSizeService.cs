/*
 * Stores and reads a window size as JSON under the key a subclass passes in, through the key-value
 * base class.
 */
using System.Text.Json;

namespace GarsaTec.Services.Kvs.WindowSize
{
    /// <summary>
    /// ウィンドウサイズをJSONで保存・取得する
    /// </summary>
    public class BaseWindowSizeService : BaseKvsService
    {
        public BaseWindowSizeService(string key) : base(key, false)
        {
        }

        public GarsaTec.Models.WindowSize? GetWindowSize()
        {
            var json = Get();
            // A null or empty stored value means nothing has been saved, so null is returned
            // without deserializing.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonSerializer.Deserialize<GarsaTec.Models.WindowSize>(json);
        }

        public void Set(GarsaTec.Models.WindowSize size)
        {
            var json = JsonSerializer.Serialize(size);
            // Saving goes through the base class's deferred setter rather than an immediate write.
            SetDeferred(json);
        }
    }
}
