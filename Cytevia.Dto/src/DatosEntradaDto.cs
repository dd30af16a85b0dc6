/*
 * Two small records: a named input variable with a value and an argument text, and a variable
 * paired only with a justification text.
 */
namespace Cytevia.Dto
{
    public class DatosEntradaDto  {        
        public string Variable { get; set; }
        public decimal Valor { get; set; }
        public string Argumentacion { get; set; }
    }

    public class TextoDto 
    {
        public string Variable { get; set; }

        public string  Justificacion { get; set; }
    }
}
