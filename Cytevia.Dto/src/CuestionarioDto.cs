/*
 * One question record: string id, bank, question text, year, analysis type, the table and field
 * names it refers to, and feedback text.
 */
namespace Cytevia.Dto
{
    public class CuestionarioDto
    {
        public string Id { get; set; }
        public string Banco { get; set; }
        public string Pregunta { get; set; }
        public int Anio { get; set; }
        public string TipoAnalisis { get; set; }
        public string Tabla { get; set; }
        public string Campo { get; set; }
        public string Realimentacion { get; set; }

    }
}
