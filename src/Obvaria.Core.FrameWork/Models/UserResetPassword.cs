/*
 * A reset request for a UserClient with a KeyWord and the UrlResponse, the times it was sent and
 * expires, and an Active flag.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class UserResetPassword
    {
        public long Id { get; set; }
        public UserClient User { get; set; }
        public DateTime SentDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string KeyWord { get; set; }
        public string UrlResponse { get; set; }
        public bool Active { get; set; }
    }
}
