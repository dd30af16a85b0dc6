/*
 * Holds one row of a mail-notification query. It has the message itself (recipients, subject, Body
 * with its IsHTML flag, Attached, CreatedBy) and its send-state flags, then a second key Id_PK1
 * followed by sender settings such as Email, Host, Port and SSL.
 */
using System;

namespace Cytevia.Dal
{
    public class SP_Email_Notificaciones_Result
    {
        public int Id_PK { get; set; }
        public System.DateTime RegistrationDate { get; set; }
        public int EmailFromConfig { get; set; }
        public string EmailTo { get; set; }
        public string CC { get; set; }
        public string CCO { get; set; }
        public string SubjectMail { get; set; }
        public string Body { get; set; }
        public bool IsHTML { get; set; }
        public string Attached { get; set; }
        public string CreatedBy { get; set; }
        public bool PendingSubmit { get; set; }
        public bool SubmittedSuccess { get; set; }
        /// <summary>
        /// Non-nullable, so the row must carry a date here even while PendingSubmit is still set.
        /// </summary>
        public System.DateTime DateSubmit { get; set; }
        public bool ErrorSubmit { get; set; }
        public int Id_PK1 { get; set; }
        public string Email { get; set; }
        public string PassEmail { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool SSL { get; set; }
        public bool Active { get; set; }
        public bool Notificacion { get; set; }
    }
}
