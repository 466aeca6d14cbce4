/*
 * Empty response model that declares no properties, so deserializing fills nothing.
 */
namespace GarsaTec.Models.ApiResponses;

public class RentalInfo
{
}
