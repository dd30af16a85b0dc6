/*
 * Gathers the diagnosis views in one object: type, report, a single factor and a factor list, an
 * entity, and the generic, MPC, DOFA, SPACE and CPE matrices. Every property starts null, so check
 * each one before use.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ModelPrincipal
    {
        public TipoDiagnosticoDto TipoDiagnosticoDto { get; set; }
        public ReporteDiagnosticoDto ReporteDiagnosticoDto { get; set; }
        public FactorDiagnosticoDto FactorDiagnosticoDto { get; set; }
        public List<FactorDiagnosticoDto> ListFactorDiagnosticoDto { get; set; }
        public MatrizDto MatrizDto { get; set; }
        public EntidadDiagnosticoDto EntidadDiagnosticoDto { get; set; }


        public MatrizMPCDto MatrizMpcDto { get; set; }
            
        public MatrizDOFADto MatrizDofaDto { get; set; }

        public MatrizSpaceDto MatrizSpaceDto { get; set; }
        public MatrizCpeDto MatrizCpeDto { get; set; }
    }
}
