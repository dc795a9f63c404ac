/*
 * Declares the pharmacy store operations, all asynchronous: stock listing, lookups by id, city,
 * chain or corporation, and creation, update, deletion and key generation. Listings by city come
 * in two forms, one of which accepts a null city id.
 */
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IPharmacy
    {
        Task<List<Product>> GetStockPharmacy(int IdPharmacy);
        Task<Pharmacy> ObtenerPorId(long IdFarmacia);
        Task<List<Pharmacy>> ObtenerFarmacias();
        Task<List<Pharmacy>> ObtenerFarmaciasPorCiudad(int IdCity);
        Task<List<Pharmacy>> ObtenerFarmaciasXANAPorCiudad(int? IdCity);

        /// <summary>
        /// Add returns a MessageCreateResult, unlike the MessageResult returned by Update, Delete
        /// and GenerarKey.
        /// </summary>
        Task<MessageCreateResult> Add(Pharmacy pharmacy);
        Task<MessageResult> Update(Pharmacy pharmacy);
        Task<MessageResult> Delete(long Id);
        Task<MessageResult> GenerarKey(long idPharmacy);

        Task<List<Pharmacy>> ObtenerFarmaciasPorCadena(long IdCadena);
        Task<List<Pharmacy>> ObtenerFarmaciasXCadenaWithAll(long IdCadena);
        Task<List<Pharmacy>> ObtenerFarmaciasPorCorporacion(long IdCorporacion);

    }
}
