/*
 * Wraps a reply whose data holds the full work type list under all_work_types. The list stays null
 * if that key is absent.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class WorkTypeResponse : Response<WorkTypeResponseData>
{

}

public class WorkTypeResponseData
{
    [JsonPropertyName("all_work_types")]
    public List<WorkType>? AllWorkTypes { get; set; }
}
