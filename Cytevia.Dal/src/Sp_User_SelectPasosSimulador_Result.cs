/*
 * Holds the same step data as Sp_User_SelectPaso_Result, but under PasoId and the lower-case
 * urlVideo, paso, texto and title, so code reading it must use these exact names.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_User_SelectPasosSimulador_Result
    {
        public int PasoId { get; set; }
        public string Descripcion { get; set; }
        public string UrlPaso { get; set; }
        public int SimuladorId { get; set; }
        public string urlVideo { get; set; }
        public Nullable<int> paso { get; set; }
        public string texto { get; set; }
        public string title { get; set; }
    }
}
