/*
 * Holds a snapshot of the last closing for a numbered play, grouping financial statements, general
 * information, economic and company indicators and a student ranking.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    public class UltimoCierreDto
    {
        public int NumeroJugada { get; set; }

         

        public SituacionFinancieraDto EstadosFinancieros { get; set; }

        public InformacionGeneralDto InformacionGeneral { get; set; }

        public CicloEconomicoDto IndicadoresEconomicos {get;set;}

        

         public IndicadoresEmpresaDto IndicadoresEmpresa { get; set; }

         public List<RankingEstudiantesDto> Ranking { get; set; }


    }
}
