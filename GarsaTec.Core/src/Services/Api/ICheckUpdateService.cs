/*
 * Returns update targets as a nullable list, so callers must handle null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

// Fetches the update endpoint.
public interface ICheckUpdateService
{
    Task<List<UpdateTarget>?> Execute();
}
