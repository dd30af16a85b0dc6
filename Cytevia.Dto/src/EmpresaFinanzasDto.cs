/*
 * One company's figures: name, purchases, cash, capital and sales as decimals, plus a
 * MontoInversion list of ImpuestoDto single-value wrappers.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class EmpresaFinanzasDto  {
        public string Nombre { get; set; }
        public decimal Compra { get; set; }
        public decimal Efectivo { get; set; }
        public decimal Capital { get; set; }
        public decimal Ventas { get; set; }
        public List<ImpuestoDto> MontoInversion { get; set; }
    }
}
