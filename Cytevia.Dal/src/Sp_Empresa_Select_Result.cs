/*
 * Holds the company id and name that SelectEmpresaEstudiante copies into its DTO.
 */
namespace Cytevia.Dal
{
    public partial class Sp_Empresa_Select_Result
    {
        public int EmpresaId { get; set; }
        public string EmpresaNombre { get; set; }
    }
}
