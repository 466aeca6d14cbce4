/*
 * Name and path pair that must be set whenever an instance is created.
 */
namespace GarsaTec.Models.ApiResponses
{
    public class DirectoryResponse
    {
        public required string Name { get; set; }
        public required string Path { get; set; }
    }
}
