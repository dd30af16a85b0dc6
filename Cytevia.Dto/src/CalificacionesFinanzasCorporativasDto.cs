/*
 * One graded item: a title, whether it was attempted and whether it was correct, and the student's
 * answer beside the correct one.
 */
namespace Cytevia.Dto
{
    public class CalificacionesFinanzasCorporativasDto  {
        public int Id { get; set; }
        public string TituloCalificacion { get; set; }
        public bool Correcto { get; set; }
        public bool Intento { get; set; }
        public decimal RespuestaEstudiante { get; set; }
        public decimal RespuestaCorrecta { get; set; }
    }
}
