/*
 * Declares asynchronous access to named parameters (list, lookup by name or id, add, update,
 * delete), a dollar currency rate, and per-pharmacy rates that can be read or added with a value
 * and description.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IParameters
    {
        Task<CurrencyRate> GetDollarRate();

        Task<List<Parameter>> GetAll();
        Task<Parameter> GetByName(string parameterName);
        Task<Parameter> GetById(long IdParameter);
        Task<MessageResult> Add(Parameter parameter);
        Task<MessageResult> Update(Parameter parameter);
        Task<MessageResult> Delete(long IdParameter);

        Task<RatePharmacy> GetRateByPharmacy(long IdPharmacy);
        Task<MessageResult> AddRatePharmacy(long IdPharmacy, decimal RateValue, string Descripcion);
    }
}
