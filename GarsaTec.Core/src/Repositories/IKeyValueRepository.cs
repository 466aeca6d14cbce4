using GarsaTec.Models.LiteDB;

namespace GarsaTec.Repositories;

// Thin key/value store backing the settings keys.
public interface IKeyValueRepository
{
    /// <summary>
    /// As in the Try pattern, value is assigned even when this returns false.
    /// </summary>
    bool TryGetValue(string key, out string value);
    bool SetValue(string key, string value);
    void SetValueDeferred(string key, string value);
    void DeleteValue(string key);
}
