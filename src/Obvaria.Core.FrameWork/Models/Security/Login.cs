/*
 * Login form input; [Required] fails model validation when UserName or Password is null, empty or
 * whitespace, while ReturnUrl is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace Obvaria.Core.FrameWork.Models.Security
{
    public class Login
    {
        [Required]
        public string UserName { get; set; }
        [Required]
        public string Password { get; set; }
        public string ReturnUrl { get; set; }
    }
}
