/*
 * A password recovery record that ties a Guid string to a User, with an ExpirationDate and an
 * Active flag.
 */
using System;

namespace Obvaria.Core.FrameWork.Models.Security
{
    public class RecoverPassword
    {
        public int RecoverPasswordId { get; set; }
        public string Guid { get; set; }
        public User User { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool Active { get; set; }
    }
}
