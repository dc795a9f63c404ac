/*
 * Groups the Indicators and Sumary lists of Indicador with their Labels; all three lists stay null
 * until assigned.
 */
using System.Collections.Generic;

namespace Obvaria.Core.FrameWork.Models
{
    public class GraphicIndicator
    {
        public List<Indicador> Indicators { get; set; }
        public List<string> Labels { get; set; }
        public List<Indicador> Sumary { get; set; }
    }
}
