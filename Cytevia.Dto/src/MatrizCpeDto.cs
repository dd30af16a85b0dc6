/*
 * Lays out a matrix as named containers of key factors. Each factor has a decimal weight and, for
 * each strategy id, an int rating and a decimal score. Each container keeps a subtotal weight and
 * per-strategy subtotals, and the matrix keeps its strategies and overall totals in the same form.
 * All totals are stored values that nothing here sums.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class FactorCpeDto
    {
        public int IdFactor { get; set; }
        public string FactorClave { get; set; }
        public decimal Peso { get; set; }
        public List<ClasificacionEstrategiaDto> Clasificaciones { get; set; }
    }

    public class ClasificacionEstrategiaDto
    {
        public int IdEstrategia { get; set; }
        public int Clasificacion { get; set; }
        public decimal Puntuacion { get; set; }

    }

    public class DofaContenedorDto
    {
        public string Nombre { get; set; }
        public List<FactorCpeDto> Factores { get; set; }
        public decimal SubTotalPeso { get; set; }

        public List<ListaDto> SubTotalEstrategia { get; set; }
    }

    public class MatrizCpeDto
    {
        public List<ListaDto> Estrategias { get; set; }
        public List<DofaContenedorDto> Contenedores { get; set; }
        public decimal TotalPeso { get; set; }

        public List<ListaDto> TotalEstrategia { get; set; }


    }
}
