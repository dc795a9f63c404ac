/*
 * A user group with a pharmacy flag, whose menu access is held both as a comma-separated id list
 * and as a list of jsTree nodes.
 */
using System.Collections.Generic;

namespace Obvaria.Core.FrameWork.Models.Security
{
    public class Group
    {
        public int GroupId { get; set; }
        public string Name { get; set; }
        public bool IsPharmacy { get; set; }
        /// <summary>
        /// Comma-separated menu ids.
        /// </summary>
        public string MenuSelecteds { get; set; }
        public List<MenuTree> Menu { get; set; }
    }
}
