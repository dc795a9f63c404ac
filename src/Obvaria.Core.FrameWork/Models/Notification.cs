/*
 * Plain data class that System.Text.Json reads and writes under the snake_case keys given by each
 * JsonPropertyName attribute rather than under the C# property names.
 */
using System;
using System.Text.Json.Serialization;

namespace Obvaria.Core.FrameWork.Models
{
	public class Notification
	{
		[JsonPropertyName("i_notificacion")]
		public int INotificacion { get; set; }

		/// <summary>
		/// IUsuario and IGrupo are nullable, so they serialize as JSON null when unset, whereas
		/// INotificacion falls back to 0.
		/// </summary>
		[JsonPropertyName("i_usuario")]
		public int? IUsuario { get; set; }

		[JsonPropertyName("i_grupo")]
		public int? IGrupo { get; set; }

		/// <summary>
		/// The explicit null and false initializers equal the type defaults and change nothing.
		/// </summary>
		[JsonPropertyName("v_grupo")]
		public string VGrupo { get; set; } = null;

		[JsonPropertyName("v_titulo")]
		public string VTitulo { get; set; } = null;

		[JsonPropertyName("v_mensaje")]
		public string VMensaje { get; set; } = null;

		[JsonPropertyName("v_icono")]
		public string VIcono { get; set; } = null;

		[JsonPropertyName("v_url_destino")]
		public string VUrlDestino { get; set; } = null;

		[JsonPropertyName("b_leido")]
		public bool BLeido { get; set; } = false;

		[JsonPropertyName("b_activo")]
		public bool BActivo { get; set; }

		[JsonPropertyName("d_act_reg")]
		public DateTime DActReg { get; set; }

		[JsonPropertyName("d_ult_sin")]
		public DateTime DUltSin { get; set; }
	}
}
