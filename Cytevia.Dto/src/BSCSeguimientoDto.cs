/*
 * One follow-up entry: simulator id, date as text, the period number evaluated and the
 * perspectives it covers.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class BSCSeguimientoDto
    {
        public int SimuladorId { get; set; }
        public string FechaSeguimiento { get; set; }
        public int PeriodoEvaluado { get; set; }
        public List<PerspectivaDto> Perspectivas { get; set; }
    }
}
