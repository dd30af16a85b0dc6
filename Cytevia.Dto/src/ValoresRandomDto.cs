/*
 * Lists of values for a company case: single-value wrappers for tax, cost of sales, loans,
 * administrative and operating expenses, and cash sales and purchases, plus bank, credit and
 * company lists. VariablesRandomDto has int fields with matching names, but no link between them
 * is enforced here.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ValoresRandomDto  {
        public List<ImpuestoDto> Impuesto { get; set; }
        public List<ImpuestoDto> CostoVentas { get; set; }
        public List<BancoFinanzasDto> Banco { get; set; }
        public List<CreditoDto> Credito { get; set; }
        public List<ImpuestoDto> Prestamo { get; set; }
        public List<ImpuestoDto> GastosAdministrativos { get; set; }
        public List<ImpuestoDto> GastosOperativos { get; set; }
        public List<EmpresaFinanzasDto> Empresa { get; set; }
        public List<ImpuestoDto> VentasContado { get; set; }
        public List<ImpuestoDto> ComprasContado { get; set; }

    }
}
