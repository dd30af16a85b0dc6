/*
 * An entry with start and end dates as text, a decimal grade and a decimal Activo.
 */
namespace Cytevia.Dto
{
    public class ListaFechasDto
    {
        public int Id { get; set; }
        public string FechaInicio { get; set; }
        public string FechaFin { get; set; }
        public decimal Calificacion { get; set; }
        public decimal Activo { get; set; }
    }
}
