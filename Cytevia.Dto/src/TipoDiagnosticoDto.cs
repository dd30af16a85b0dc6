/*
 * A diagnosis type: id and name plus three int counts: CantidadRegistros, RegistrosEspecificos and
 * TopRanking.
 */
namespace Cytevia.Dto
{
    public class TipoDiagnosticoDto
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public int CantidadRegistros { get; set; }
        public int RegistrosEspecificos { get; set; }
        public int TopRanking { get; set; }
    }
}
