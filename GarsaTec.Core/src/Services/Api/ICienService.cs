/*
 * Returns the Cien entries for a maker id, as a nullable list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface ICienService
{
    Task<List<Cien>?> Execute(string makerId);
}
