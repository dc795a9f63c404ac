/*
 * One pharmacy offering one product, with location, stock and both Precio and PrecioDolar.
 * FechaActualizacion is text, so it arrives already formatted. Every string starts empty.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryFarmaciasConProducto
    {
        public string DescripcionFarmacia { get; set; } = string.Empty;
        public string DescripcionProducto { get; set; } = string.Empty;
        public string Telefono { get; set; } = string.Empty;
        public string NombreEstado { get; set; } = string.Empty;
        public string NombreCiudad { get; set; } = string.Empty;
        public string Direccion { get; set; } = string.Empty;
        public string FechaActualizacion { get; set; } = string.Empty;
        public int IProducto { get; set; }
        public int Existencia { get; set; }
        public decimal Alicuota { get; set; }
        public decimal Precio { get; set; }
        public decimal PrecioDolar { get; set; }
        public bool BServicio { get; set; }
    }
}
