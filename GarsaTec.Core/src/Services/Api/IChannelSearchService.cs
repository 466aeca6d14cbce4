using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

// Resolves a channel play id to a work id through the channel API.
public interface IChannelSearchService
{
    /// <summary>
    /// Null is a possible result, so check it before using it as a work id.
    /// </summary>
    Task<string?> Execute(string playId);
}
