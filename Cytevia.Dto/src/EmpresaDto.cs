/*
 * Identifies a company by id, name, IdCiiu and company type id.
 */
namespace Cytevia.Dto
{
    public class EmpresaDto  {
        public int Id { get; set; }
        public int IdCiiu { get; set; }
        public string Nombre { get; set; }
        public int IdTipoEmpresa { get; set; }

    }
}
