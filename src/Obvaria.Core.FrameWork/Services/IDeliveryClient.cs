using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    /// <summary>
    /// Add and Update take cityId apart from the client, and null is allowed. A client can be read
    /// by numeric id or by string reference, but SetStatus accepts only the reference.
    /// </summary>
    public interface IDeliveryClient
    {
        /// <summary>
        /// Returns the delivery client type catalog.
        /// </summary>
        Task<List<Models.DeliveryClientType>> GetDeliveryClientTypes();

        /// <summary>
        /// Registers a new DeliveryClient.
        /// </summary>
        Task<Models.MessageResult> Add(Models.DeliveryClient client, int? cityId);

        /// <summary>
        /// Updates an existing DeliveryClient.
        /// </summary>
        Task<Models.MessageResult> Update(Models.DeliveryClient client, int? cityId);

        /// <summary>
        /// Returns the list of valid phone area codes.
        /// </summary>
        Task<List<string>> GetPhoneAreaCodes();

        /// <summary>
        /// Activates or deactivates a DeliveryClient by reference.
        /// </summary>
        Task<Models.MessageResult> SetStatus(string reference, bool active);

        /// <summary>
        /// Returns a paginated, filtered list of DeliveryClients.
        /// </summary>
        Task<List<Models.DeliveryClientListItem>> GetDeliveryClientsPaged(string search, bool? active, int start, int length);

        /// <summary>
        /// Gets a DeliveryClient by primary key.
        /// </summary>
        Task<Models.DeliveryClient> GetDeliveryClientById(long id);

        /// <summary>
        /// Gets a DeliveryClient by reference.
        /// </summary>
        Task<Models.DeliveryClient> GetDeliveryClientByReference(string reference);

        /// <summary>
        /// Returns the AliadoComercial row matching the provided commercial referral code.
        /// </summary>
        Task<Models.AliadoComercial> GetAliadoComercialByCode(string code);
    }
}
