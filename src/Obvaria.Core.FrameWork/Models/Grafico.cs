/*
 * One chart point: a text Parametro with decimal Valor and Participacion.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Grafico
    {
        public string Parametro { get; set; }
        public decimal Valor { get; set; }
        public decimal Participacion { get; set; }
    }
}
