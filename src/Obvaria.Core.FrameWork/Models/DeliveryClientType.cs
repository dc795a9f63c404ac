/*
 * Client type entry; its dates have no initializer, so they stay DateTime.MinValue until set.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryClientType
    {
        public int IClienteTipo { get; set; }
        public string VDescripcion { get; set; } 
        public DateTime DActReg { get; set; }
        public DateTime DUltSin { get; set; }
    }
}
