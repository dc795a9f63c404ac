namespace Obvaria.Core.FrameWork.Models
{
    /// <summary>
    /// Bound from the "SendGridMail" section. Host is the API address the client sends to.
    /// </summary>
    public class SendGridOptions
    {
        public string ApiKey { get; set; }
        public string Host { get; set; }
        public string FromEmail { get; set; }
        public string FromName { get; set; }
    }
}
