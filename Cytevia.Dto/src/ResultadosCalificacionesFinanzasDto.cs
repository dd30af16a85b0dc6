/*
 * Collects graded items together with integer counts of activities done and the student's result.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ResultadosCalificacionesFinanzasDto  {
        public List<CalificacionesFinanzasCorporativasDto> Calificaciones { get; set; }
        public int ActividadesRealizadas { get; set; }
        public int ResultadoEstudiante { get; set; }
    }
}
