/*
 * Computes a Base64 keyed hash: salt is prepended to value, then HMAC-SHA256 with key is applied
 * to its own output iterations times. At least one round always runs, so iterations of 3 gives
 * HMAC(HMAC(HMAC(salt+value))), and 0 gives one round.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Obvaria.Core.FrameWork.Helpers
{
    public class Encriptation
    {
        public enum BitHash
        {
            SHA256
        }

        public string GenerarHash(BitHash bitHash, string value, string key, string salt, int iterations)
        {
            byte[] hash = Encoding.UTF8.GetBytes(salt + value);
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                for (int i = 0; i < Math.Max(iterations, 1); i++)
                {
                    hash = hmac.ComputeHash(hash);
                }
            }
            return Convert.ToBase64String(hash);
        }
    }
}
