/*
 * Indicator with an int Id, a Name, a text Frecuencia and three decimal measures: Porcentaje,
 * Valor and Participacion.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Indicador
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Frecuencia { get; set; }
        public decimal Porcentaje { get; set; }
        public decimal Valor { get; set; }
        public decimal Participacion { get; set; }
    }
}
