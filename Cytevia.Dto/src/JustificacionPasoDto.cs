/*
 * Pairs a step id with its justification text.
 */
namespace Cytevia.Dto
{
    public class JustificacionPasoDto  {
        public int IdPaso { get; set; }
        public string Justificacion { get; set; }

    }
}
