/*
 * Declares one async query returning the City list for a state id.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface ICity
    {
        Task<List<City>> ObtenerCiudades(long IdState);
    }
}
