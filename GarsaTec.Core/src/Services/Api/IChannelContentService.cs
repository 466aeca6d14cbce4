/*
 * Fetches channel content for a work id as a string, or null.
 */
using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

public interface IChannelContentService
{
    Task<string?> Execute(string workId);
}
