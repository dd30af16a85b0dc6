using System.Collections.Generic;

namespace Cytevia.Dto
{
    /// <summary>
    /// Declared in the Cytevia.Dto namespace even though the file sits under Encuestas.Dto.
    /// FechaInicial is a string.
    /// </summary>
    public class BalancedScoreCardDto
    {
        public int SimuladorId { get; set; }
        public string Estrategia { get; set; }
        public string Mision { get; set; }
        public string Vision { get; set; }
        public string FechaInicial { get; set; }

        public List<PerspectivaDto> Perspectivas { get; set; }
        public List<BSCSeguimientoDto> Seguimientos { get; set; }

        public List<IndicadorListaDto> IndicadoresAdicionales { get; set; }

    }
}
