/*
 * Holds mail server settings: the sender address and password, host, port, an SSL flag, active and
 * notification flags, and the Notificacion rows tied to this configuration.
 */
namespace Cytevia.Dal
{
    using System.Collections.Generic;
    
    public class EmailConfiguration
    {
        public EmailConfiguration()
        {
            this.Notificacion1 = new HashSet<Notificacion>();
        }
    
        public int Id_PK { get; set; }
        public string Email { get; set; }
        public string PassEmail { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool SSL { get; set; }
        public bool Active { get; set; }
        public bool Notificacion { get; set; }
    
        /// <summary>
        /// The bool Notificacion already uses that name, so the collection is called Notificacion1.
        /// The constructor starts it empty.
        /// </summary>
        public virtual ICollection<Notificacion> Notificacion1 { get; set; }
    }
}
