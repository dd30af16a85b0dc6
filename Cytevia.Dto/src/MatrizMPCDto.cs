/*
 * Lists the shared factors once, then for each company a name, a score and per-factor entries
 * linked by IdFactor. Here Clasificacion is decimal, while FactorDiagnosticoDto holds it as int.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class MatrizMPCDto
    {
        public List<FactorDiagnosticoDto> Factores { get; set; }

        public List<EmpresaMPCDto> Empresas { get; set; }

    }

    public class EmpresaMPCDto
    {
        public string Nombre { get; set; }
        public List<FactorEmpresaDto> Factores { get; set; }

        public decimal Puntuacion { get; set; }
    }

    public class FactorEmpresaDto
    {
        public int IdFactor { get; set; }
        public string ClasificacionTipo { get; set; }
        public decimal Clasificacion { get; set; }
        public decimal Peso { get; set; }
        public decimal Puntuacion { get; set; }

    }
}
