/*
 * Adds to the generic reply a Status that JsonIgnore keeps out of JSON. It starts at Failed, so it
 * reads as Failed unless code sets it.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;
public class PurchaseListResponse : Response<PurchaseListResponseData>
{
    [JsonIgnore]
    public PurchaseListStatus Status { get; set; } = PurchaseListStatus.Failed;
}
