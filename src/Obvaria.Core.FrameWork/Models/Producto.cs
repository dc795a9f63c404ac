/*
 * Product by CODBARRA and DESCRIPCION with a decimal PARTICIPACION.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Producto
    {
        public string CODBARRA { get; set; }
        public string DESCRIPCION { get; set; }
        public decimal PARTICIPACION { get; set; }
    }
}
