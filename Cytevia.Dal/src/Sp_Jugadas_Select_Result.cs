/*
 * Holds only a jugada's Orden, FechaFinal and nullable long DineroInicial.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_Jugadas_Select_Result
    {
        public Nullable<long> DineroInicial { get; set; }
        public int Orden { get; set; }
        public System.DateTime FechaFinal { get; set; }
    }
}
