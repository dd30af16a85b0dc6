/*
 * Holds one jugada with its FechaInicial-to-FechaFinal window, FechaRegistro, Orden, a nullable
 * long DineroInicial and a SimuladorId that may be null.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_Jugadas_SelectToTutor_Result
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
