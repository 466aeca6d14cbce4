/*
 * Two channel item kinds; an unset value reads as Matome, the zero value.
 */
namespace GarsaTec.Models.ApiResponses;

public enum ChannelItemTypeEnum
{
    Matome,
    Talk
}
