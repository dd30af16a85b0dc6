/*
 * One debt with an id, a term, a nullable initial value and a nullable interest rate. Its list of
 * debt conditions starts as null.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class DeudaDto  {
        public int Id { get; set; }
        public double? ValorInicial { get; set; }
        public int PlazoCredito { get; set; }
        public double? TasaInteres { get; set; }
        public List<CondicionDeudaDto> ListCondicionDeuda { get; set; }
    }
}
