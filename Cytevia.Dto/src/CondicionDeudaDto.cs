/*
 * A condition row for the debt IdDeuda; amounts are nullable doubles, so null differs from zero.
 */
using System;

namespace Cytevia.Dto
{
    public class CondicionDeudaDto
    {
        public int Id { get; set; }
        public int IdDeuda { get; set; }
        public Double? Interes { get; set; }
        public Double? Cuota { get; set; }
        public Double? AbonoK { get; set; }
        public Double? SaldoK { get; set; }
    }
}
