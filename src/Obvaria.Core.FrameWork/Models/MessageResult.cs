/*
 * Outcome holder: a Success flag with Response text and a string Type.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class MessageResult
    {
        public bool Success { get; set; }
        public string Response { get; set; }
        public string Type { get; set; }
    }
}
