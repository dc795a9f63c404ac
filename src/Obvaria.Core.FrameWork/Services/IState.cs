/*
 * Declares asynchronous reads of states: the full list or one state by id.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IState
    {
        Task<List<State>> ObtenerEstados();
        Task<State> ObtenerEstadoPorId(long Id);
    }
}
