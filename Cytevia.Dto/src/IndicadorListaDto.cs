/*
 * A value-text option tied to a simulator id and a type id.
 */
namespace Cytevia.Dto
{
    public class IndicadorListaDto
    {
        public int IdSimulador { get; set; }
        public int IdTipo { get; set; }
        public string Valor { get; set; }
        public string Texto { get; set; }
    }
}
