/*
 * Declares storing password-recovery records, with Add returning an int, updating them, and
 * looking one up by its guid string.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services.Security
{
    public interface IRecoverPassword
    {
        Task<int> Add(RecoverPassword recoverPassword);
        Task<bool> Update(RecoverPassword recoverPassword);
        Task<RecoverPassword> GetByGuid(string guid);

    }
}
