/*
 * Wraps a single ValoresEmpresaDto, which starts as null.
 */
namespace Cytevia.Dto
{
    public class FinanzasCorporativasDto  {
        public ValoresEmpresaDto Valores { get; set; }
    }
}
