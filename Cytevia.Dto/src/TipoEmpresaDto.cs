/*
 * A company type with id, name and starting capital.
 */
namespace Cytevia.Dto
{
    public class TipoEmpresaDto  {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public decimal CapitalInicio { get; set; }

    }
}
