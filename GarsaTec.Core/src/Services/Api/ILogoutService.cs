/*
 * Runs logout with no arguments and no result beyond completion.
 */
using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

public interface ILogoutService
{
    Task Execute();
}
