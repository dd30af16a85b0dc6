/*
 * Wraps a list of student ranking rows in a single object.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    public class ListRankingJugadas
    {
        public List<RankingEstudiantesDto> PlayEstudiante { get; set; }
    }
}
