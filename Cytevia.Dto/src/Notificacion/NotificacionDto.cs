/*
 * Describes an email notification record: recipients in three string lists (EmailTo, CC, CCO),
 * subject and body with an IsHTML flag, an attachment path and an Error text. The lists are null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Cytevia.Dto.Notificacion
{
    public class NotificacionDto
    {
        public int Id_Pk { get; set; }
        public DateTime RegistrationDate { get; set; }
        public int EmailFromConfig { get; set; }

        public List<string> EmailTo { get; set; }

        public List<string> CC { get; set; }

        public List<string> CCO { get; set; }

        public string SubjectMail { get; set; }
        public string Body { get; set; }
        public bool IsHTML { get; set; }

        public string PathAttached { get; set; }
        public string CreatedBy { get; set; }
        public string Error { get; set; }
    }
}
