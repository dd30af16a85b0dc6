/*
 * Holds one audited API call as settable properties, with no validation or behaviour of its own.
 */
using System;

namespace Cytevia.Dal
{
    public class AuditoriaApi
    {

        public int AuditoriaId { get; set; }

        public string RequestURI { get; set; }

        public string Accion { get; set; }

        public string Respuesta { get; set; }

        /// <summary>
        /// Nullable, so a record may carry no timestamp.
        /// </summary>
        public DateTime? Fecha { get; set; }

        public TimeSpan? Duracion { get; set; }

        public string ObejtoEntrada { get; set; }

    }
}
