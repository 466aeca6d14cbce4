/*
 * Models for channel and search API responses, mapped from snake_case JSON keys through the
 * JsonPropertyName attributes. ChannelResponse is filled by hand from an ExpandoObject, while the
 * other classes are plain deserialization targets. ChannelSearchResponse splits a search result
 * into sections. The talk and matome sections are typed item lists, and the facet, antenna,
 * magazine and related_tags sections are held as untyped objects, so their shape is not fixed
 * here. UpdateTarget and CienResponseMessage use required members, so code that builds them in C#
 * must set every one.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses
{
    /// <summary>
    /// The counts default to 0 and PlayId to "", so any key missing from the source object leaves
    /// its property at that value.
    /// </summary>
    public class ChannelResponse
    {
        [JsonPropertyName("talks_count")]
        public int TalksCount { get; set; } = 0;

        [JsonPropertyName("matomes_count")]
        public int MatomesCount { get; set; } = 0;

        [JsonPropertyName("play_id")]
        public string PlayId { get; set; } = "";

        public ChannelResponse(ExpandoObject obj)
        {
            // A null source gives an object with all defaults instead of throwing.
            if (obj == null)
                return;

            foreach (KeyValuePair<string, object> kv in obj)
            {
                // A key that is present with a null value is skipped, so its property keeps its
                // default.
                if (kv.Value == null)
                    continue;

                // Keys are matched exactly and case-sensitively, and any other key is ignored.
                switch (kv.Key)
                {
                    case "play_id":
                        PlayId = kv.Value.ToString() ?? "";
                        break;

                    case "talks_count":
                        // The value is parsed from its text form, so a boxed 12 and the string
                        // "12" both give 12. Text such as "12.0" or "" makes int.Parse throw a
                        // FormatException out of the constructor.
                        TalksCount = int.Parse(kv.Value.ToString() ?? "");
                        break;

                    case "matomes_count":
                        MatomesCount = int.Parse(kv.Value.ToString() ?? "");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Carries the play and work ids together with a channel's feed items. Each member stays null
    /// when its key is absent from the JSON.
    /// </summary>
    public class ChannelResponseMessage
    {
        [JsonPropertyName("play_id")]
        public string? PlayId { get; set; }

        [JsonPropertyName("work_id")]
        public string? WorkId { get; set; }

        [JsonPropertyName("channel_feeds")]
        public IEnumerable<ChannelCommonItem>? ChannelFeeds { get; set; }
    }

    public class Facet
    {
    }

    public class TalkCategory
    {
        [JsonPropertyName("category")]
        public Category? Category { get; set; }

        [JsonPropertyName("sub_category")]
        public Category? SubCategory { get; set; }
    }

    public class Rank
    {
        [JsonPropertyName("day")]
        public int Day { get; set; }
    }

    public class TalkItem
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("title")]
        public string? Title { get; set; }

        [JsonPropertyName("thumb_url")]
        public string? ThumbnailUrl { get; set; }

        [JsonPropertyName("last_res_date")]
        public string? LastResDate { get; set; }

        [JsonPropertyName("category")]
        public TalkCategory? Category { get; set; }

        [JsonPropertyName("res_count")]
        public int ResCount { get; set; }

        [JsonPropertyName("tags")]
        public List<string>? Tags { get; set; }

        [JsonPropertyName("rank")]
        public Rank? Rank { get; set; }

        [JsonPropertyName("play_id")]
        public int PlayId { get; set; }

        [JsonPropertyName("work_name")]
        public string? WorkName { get; set; }

        [JsonPropertyName("has_active_campaign")]
        public bool HasActiveCampaign { get; set; }
    }

    public class Talk
    {
        [JsonPropertyName("items")]
        public TalkItem[]? Items { get; set; }
    }
    
    public class Antenna
    {
        [JsonPropertyName("profile")]
        public int Profile { get; set; }

        [JsonPropertyName("nick_name")]
        public string? NickName { get; set; }

        [JsonPropertyName("thumb_url")]
        public string? ThumbnailUrl { get; set; }

        /// <summary>
        /// Keeps the admin_flg number as is, without converting the int to a bool.
        /// </summary>
        [JsonPropertyName("admin_flg")]
        public int IsAdmin { get; set; }
    }

    public class Profile
    {
    }

    public class Matome
    {
        [JsonPropertyName("items")]
        public MatomeItem[]? Items { get; set; }
    }

    public class Magazine
    {
    }

    public class RelatedTags
    {
    }

    public class ChannelSearchResponse
    {
        [JsonPropertyName("facet")]
        public object? Facet { get; set; }

        [JsonPropertyName("talk")]
        public Talk? Talk { get; set; }

        [JsonPropertyName("antenna")]
        public object? Antenna { get; set; }

        [JsonPropertyName("matome")]
        public Matome? Matome { get; set; }

        [JsonPropertyName("magazine")]
        public object? Magazine { get; set; }

        [JsonPropertyName("related_tags")]
        public object? RelatedTags { get; set; }
    }

    public class UpdateTarget
    {
        [JsonPropertyName("platform")]
        public required string Platform { get; set; }

        [JsonPropertyName("architecture")]
        public required string Architecture { get; set; }

        [JsonPropertyName("update_info")]
        public required UpdateInfo UpdateInfo { get; set; }
    }

    public class CienResponseMessage
    {
        [JsonPropertyName("maker_id")]
        public required string MakerId { get; set; }

        [JsonPropertyName("ciens")]
        public required List<Cien> Ciens { get; set; }
    }
}
