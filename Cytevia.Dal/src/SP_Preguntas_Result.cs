/*
 * Holds one row that pairs a question with an option. The question columns come first, and the
 * option columns repeat their names with a 1 suffix (ID1, Creado_Por1, Estado1). All option
 * columns are nullable, so a row can carry a question whose option fields are empty.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class SP_Preguntas_Result
    {
        public int ID { get; set; }
        public int Id_Simulador { get; set; }
        public int Nivel { get; set; }
        public string Pregunta { get; set; }
        public string Creado_Por { get; set; }
        public System.DateTime Fecha_Creacion { get; set; }
        public Nullable<System.DateTime> Fecha_Actualizacion { get; set; }
        public bool Estado { get; set; }
        public Nullable<int> ID1 { get; set; }
        public Nullable<int> Id_Pregunta { get; set; }
        public string Opcion { get; set; }
        /// <summary>
        /// Nullable bool, so besides true and false an option's correctness can be absent.
        /// </summary>
        public Nullable<bool> Correcta { get; set; }
        public Nullable<int> Orden { get; set; }
        public string Creado_Por1 { get; set; }
        public Nullable<System.DateTime> Fecha_Creacion1 { get; set; }
        public Nullable<System.DateTime> Fecha_Actualizacion1 { get; set; }
        public Nullable<bool> Estado1 { get; set; }
    }
}
