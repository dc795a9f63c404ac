/*
 * Declares sending a MailSend message asynchronously, reporting success as a bool.
 */
using Obvaria.Core.FrameWork.Models;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IMail
    {
        Task<bool> SendMail(MailSend mail);
    }
}
