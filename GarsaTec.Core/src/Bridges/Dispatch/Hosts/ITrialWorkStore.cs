using System.Collections.Generic;
using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges.Dispatch.Hosts;

// Trial works the application has added to its library.
public interface ITrialWorkStore
{
    IReadOnlyList<Work> GetAll();
    /// <summary>
    /// GetAll returns a read-only list, so removal goes only through this method.
    /// </summary>
    void Delete(string workId);
}
