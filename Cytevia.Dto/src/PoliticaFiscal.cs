/*
 * InputPoliticaFiscalDto extends ValoresPaisDto with simulator, student and group ids;
 * ModelPoliticaFiscalDto carries a raw string payload; PoliticaFiscalDto wraps ValoresPaisDto with
 * a country number, step and scene name.
 */
namespace Cytevia.Dto
{
    public class InputPoliticaFiscalDto : ValoresPaisDto
    {
        public int SimuladorId { get; set; }
        public string IdentAlumno { get; set; }
        public string Grupo { get; set; }
    }
    public class ModelPoliticaFiscalDto
    {
        public string Data { get; set; }
        public int SimuladorId { get; set; }
    }
    public class PoliticaFiscalDto
    {
        public int Pais { get; set; }
        public int PasoID { get; set; }
        public string NombreEscena { get; set; }
        public ValoresPaisDto Valores { get; set; }
    }
}
