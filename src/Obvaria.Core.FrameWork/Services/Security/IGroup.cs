/*
 * Declares asynchronous security-group management: add and modify return the resulting Group,
 * delete reports success, plus lookups by id or name and a full listing.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services.Security
{
    public interface IGroup
    {
        Task<Group> Agregar(Group group);
        Task<Group> Modificar(Group group);
        Task<bool> Eliminar(int groupId);
        Task<Group> GetById(int groupId);
        Task<Group> GetByName(string name);
        Task<List<Group>> GetAll();

    }
}
