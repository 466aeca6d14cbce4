/*
 * Pairs a required cookie string with an optional Uri named Location; both are public fields
 * rather than properties.
 */
using System;

namespace GarsaTec.Models.ApiResponses;
public class DownloadRequest
{
    public required string Cookie;
    public Uri? Location;
}
