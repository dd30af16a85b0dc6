/*
 * A named decimal value; AnalisisSensibilidadDto uses it for its Kd rows.
 */
namespace Cytevia.Dto
{
    public class EstadoDto  {
        public string Variable { get; set; }
        public decimal Valor { get; set; }
    }
}
