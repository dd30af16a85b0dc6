/*
 * Queues an email notification by passing the DTO fields and recipients to one stored procedure.
 */
using Cytevia.Dto.Notificacion;

namespace Cytevia.Dal
{
    public class NotificacionDal
    {
        /// <summary>
        /// CC and CCO default to empty strings and are passed on as given.
        /// </summary>
        public void InsertNotification(NotificacionDto Notificacion, string EmailTo, string CC = "", string CCO = "")
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                db.SP_Insert_Notificacion(Notificacion.EmailFromConfig, EmailTo, CC, CCO, Notificacion.SubjectMail, Notificacion.Body, Notificacion.IsHTML, Notificacion.PathAttached, Notificacion.CreatedBy);
            }
        }
    }
}
