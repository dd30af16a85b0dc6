/*
 * Pure data holder with auto-properties and no logic or checks, so every list and matrix stays
 * null until a caller sets it.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    /// <summary>
    /// Aggregate of all the diagnosis matrices and the scorecard.
    /// </summary>
    public class EntidadDiagnosticoDto
    {        
        public List<TipoDiagnosticoDto> Tipos { get; set; }
        public List<IndicadorListaDto> Indicadores { get; set; }
        public BalancedScoreCardDto BalancedScoreCard { get; set; }

        public List<FactorDiagnosticoDto> DataDiagnostico { get; set; }
        /// <summary>
        /// This general Matrices list sits beside the typed MatrizMPC, MatrizDOFA, MatrizSpace and
        /// MatrizCPE properties, and nothing here links them.
        /// </summary>
        public List<MatrizDto> Matrices { get; set; }
        public MatrizMPCDto MatrizMPC { get; set; }

        public MatrizDOFADto MatrizDOFA { get; set; }

        public MatrizSpaceDto MatrizSpace { get; set; }

        public MatrizCpeDto MatrizCPE { get; set; }
    }
}
