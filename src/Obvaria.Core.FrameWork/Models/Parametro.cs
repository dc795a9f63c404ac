/*
 * Plain data class mapped to JSON by System.Text.Json through JsonPropertyName attributes, where
 * several C# names do not follow their JSON keys.
 */
using System.Text.Json.Serialization;

namespace Obvaria.Core.FrameWork.Models
{
	public class Parametro
	{
		[JsonPropertyName("i_parametro")]
		public int IParametro { get; set; }
		
		/// <summary>
		/// Codigo is bound to the v_parametro_pref key, so renaming the property leaves the JSON
		/// unchanged, while editing the attribute changes which key is read.
		/// </summary>
		[JsonPropertyName("v_parametro_pref")]
		public string Codigo { get; set; }

		[JsonPropertyName("v_descripcion")]
		public string Descripcion { get; set; }
		
		[JsonPropertyName("v_tp_dato")]
		public string TipoDato { get; set; }
		
		[JsonPropertyName("n_longitud")]
		public int LongitudDato { get; set; }
		
		/// <summary>
		/// Valor is kept as a string whatever TipoDato holds; no conversion happens in this class.
		/// </summary>
		[JsonPropertyName("v_valor")]
		public string Valor { get; set; }
		
		[JsonPropertyName("b_requerido")]
		public bool Requerido { get; set; }
		
		[JsonPropertyName("b_editable")]
		public bool Editable { get; set; }
		
		[JsonPropertyName("v_modulo")]
		public string Modulo { get; set; }
	}
}
