/*
 * Flat play row with three required dates, an order, an optional long starting amount and an
 * optional simulator id, and no navigation properties.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Jugadas
    {
        public int Id { get; set; }
        public System.DateTime FechaInicial { get; set; }
        public System.DateTime FechaFinal { get; set; }
        public System.DateTime FechaRegistro { get; set; }
        public int Orden { get; set; }
        public Nullable<long> DineroInicial { get; set; }
        public Nullable<int> SimuladorId { get; set; }
    }
}
