/*
 * Corporacion record; Name starts empty and RegisterDate takes the local time when the object is
 * built.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class Corporacion
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime RegisterDate { get; set; } = DateTime.Now;
    }
}
