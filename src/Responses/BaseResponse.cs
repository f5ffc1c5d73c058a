/*
 * Common result fields; Success stays false unless a service sets it, and failures carry a message
 * and a short code.
 */
namespace TorroNo.Responses
{
    public abstract class BaseResponse
    {
        public bool Success { get; set; } = false;
        public string? Error { get; set; }
        public string? ErrorCode { get; set; }

    }
    
}
