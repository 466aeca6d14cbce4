/*
 * Declares no named properties, so JsonExtensionData collects every JSON property of the response
 * into Fields.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses
{
    public class Cien
    {
        /// <summary>画面へそのまま渡す項目</summary>
        [JsonExtensionData]
        public Dictionary<string, JsonElement>? Fields { get; set; }
    }
}
