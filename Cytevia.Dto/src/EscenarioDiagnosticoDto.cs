/*
 * A diagnosis step that extends PasoDto with JSON text and a ModelPrincipal side by side, plus a
 * type and a completion flag.
 */
namespace Cytevia.Dto
{
    public class EscenarioDiagnosticoDto: PasoDto
    {        
        public string DataJson { get; set; }
        public ModelPrincipal Model { get; set; }
        public TipoDiagnosticoDto Tipo { get; set; }
        public bool Completado { get; set; }
    }
}
