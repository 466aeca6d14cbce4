/*
 * Fetches release-note text from a URI as a nullable string.
 */
using System;
using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

public interface IReleaseNoteService
{
    Task<string?> Execute(Uri uri);
}
