namespace TorroNo.Responses {
    public class CommunityResponse {
        public int CommunityId { get; set; }
        public string? CommunityName { get; set; }
        public string? CommunityUsername { get; set; }
        public string? CommunityPassword { get; set; }
    }
}
