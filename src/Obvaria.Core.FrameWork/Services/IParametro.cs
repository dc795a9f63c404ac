/*
 * Declares reading Parametro entries by an optional code and module, returning either a list or a
 * single entry.
 */
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IParametro
    {
        Task<List<Parametro>> GetParameters(string code = null, string module = null);
        Task<Parametro> GetParameter(string code = null, string module = null);

    }
}
