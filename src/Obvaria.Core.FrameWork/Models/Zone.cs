namespace Obvaria.Core.FrameWork.Models
{
    /// <summary>
    /// A zone lookup row with the IZona id, VDescripcion text and BActivo flag.
    /// </summary>
    public class Zone
    {
        public int IZona { get; set; }
        public string VDescripcion { get; set; }
        public bool BActivo { get; set; }
    }
}
