/*
 * Input for creating a delivery order: header fields plus an optional array of product lines.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderCreateDTO
    {
        public int IFarmacia { get; set; }
        public int ICliente { get; set; }
        public string? VReferencia { get; set; }
        public string? VTelefono { get; set; }
        public string? VDireccion { get; set; }
        public string? VAdjunto { get; set; }
        public string? VDetalle { get; set; }
        public int? IUsuario { get; set; }
        public DeliveryProductoTable[]? Productos { get; set; }
        public int? IAliado { get; set; }
        public string? VCodigo { get; set; }
    }

    /// <summary>
    /// One requested line. ProductId is text, Price is nullable so a line can come without a price,
    /// and IsService marks a service line.
    /// </summary>
    public class DeliveryProductoTable
    {
        public string ProductId { get; set; } = string.Empty;
        public int Quantity { get; set; }
        public decimal? Price { get; set; }
        public bool IsService { get; set; }
    }
}
