/*
 * Product search input: nullable IFarmacia, IEstado and ICiudad filters with the VBusqueda text.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class SearchProductDto
    {
        public int? IFarmacia { get; set; }
        public int? IEstado { get; set; }
        public int? ICiudad { get; set; }
        public string VBusqueda { get; set; }
    }
}
