/*
 * Groups diagnosis factors under an int IdDofa and lists strategies as plain strings under a type
 * label; both lists start null.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class MatrizDOFADto
    {
        public List<FactorDofaDto> Factores { get; set; }

        public List<EstrategiasDofaDto> Estrategias { get; set; }


    }
    public class FactorDofaDto
    {
        public int IdDofa { get; set; }
        public List<FactorDiagnosticoDto> Factores { get; set; }
    }

    public class EstrategiasDofaDto
    {
        public List<string> Estrategias { get; set; }
        public string Tipo { get; set; }

    }
}
