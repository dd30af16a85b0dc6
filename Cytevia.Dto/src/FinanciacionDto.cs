/*
 * Splits financing into partner contribution, third-party resources and a total, each paired with
 * a whole-number percentage.
 */
namespace Cytevia.Dto
{
    public class FinanciacionDto  {
        public long AporteSocio { get; set; }
        public long PorcentajeSocio { get; set; }
        public long RecursoTercero { get; set; }
        public int  PorcentajeTercero { get; set; }
        public long Total { get; set; }
        public int PorcentajeTotal { get; set; }
    }
}
