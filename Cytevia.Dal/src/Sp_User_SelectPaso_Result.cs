/*
 * Holds one step of a simulator: its texts, the UrlPaso and UrlVideo links, and a Paso number that
 * may be null.
 */
namespace Cytevia.Dal
{
    using System;
    
    public partial class Sp_User_SelectPaso_Result
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
        public string UrlPaso { get; set; }
        public string UrlVideo { get; set; }
        public Nullable<int> Paso { get; set; }
        public int SimuladorId { get; set; }
        public string Texto { get; set; }
        public string Title { get; set; }
    }
}
