/*
 * Records one error code and its submit time against a Notificacion, linked by Id_FK_Notificacion
 * and the navigation property.
 */
namespace Cytevia.Dal
{
    using System;
    
    public class ErrorNotificacion
    {
        public int Id_PK { get; set; }
        public int Id_FK_Notificacion { get; set; }
        public string ErrorCode { get; set; }
        public System.DateTime DateSubmit { get; set; }
    
        public virtual Notificacion Notificacion { get; set; }
    }
}
