/*
 * Input for Mail.SendMail: one recipient address, a subject and a body sent as HTML.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class MailSend
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
