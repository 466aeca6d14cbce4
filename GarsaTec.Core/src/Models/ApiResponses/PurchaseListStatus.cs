/*
 * Outcome of a purchase-list fetch; an unset field reads as Success, the zero value, so a failure
 * must be set explicitly.
 */
namespace GarsaTec.Models.ApiResponses;

public enum PurchaseListStatus
{
    Success,
    Unauthorized,
    Failed
}
