/*
 * Cadena record whose Corporacion is created along with it, so it starts non-null, and whose
 * RegisterDate starts at the local construction time.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class Cadena
    {
        public long Id { get; set; }
        public Corporacion Corporacion { get; set; } = new Corporacion();
        public string Name { get; set; } = string.Empty;
        public DateTime RegisterDate { get; set; } = DateTime.Now;
    }
}
