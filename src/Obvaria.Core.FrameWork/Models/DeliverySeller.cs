/*
 * Plain data class holding one int and two string properties.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliverySeller
    {
		public int IUsuario { get; set; }
		public string VUsuario { get; set; }
		public string VCorreo { get; set; }
	}
}
