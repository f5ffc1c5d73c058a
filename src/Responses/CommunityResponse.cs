/*
 * Community data shaped for a response, with id, name and login name as its serialized fields.
 */
using System.Text.Json.Serialization;

namespace TorroNo.Responses {
    public class CommunityResponse {
        public int CommunityId { get; set; }
        public string? CommunityName { get; set; }
        public string? CommunityUsername { get; set; }
        // Never sent to the caller
        [JsonIgnore]
        public string? CommunityPassword { get; set; }
    }
}
