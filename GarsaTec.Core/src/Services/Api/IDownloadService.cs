/*
 * Turns a URI into a nullable download request model.
 */
using System;
using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

public interface IDownloadService
{
    Task<GarsaTec.Models.ApiResponses.DownloadRequest?> Execute(Uri uri);
}
