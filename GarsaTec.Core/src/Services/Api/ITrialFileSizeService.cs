/*
 * Returns a size for a URI as a long, which is never null.
 */
using System;
using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

public interface ITrialFileSizeService
{
    Task<long> Execute(Uri uri);
}
