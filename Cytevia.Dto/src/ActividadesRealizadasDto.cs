/*
 * Plain data holder with three yes/no activity flags and a count of correct answers.
 */
namespace Cytevia.Dto
{
    public class ActividadesRealizadasDto  {
        public bool Actividad { get; set; }
        public bool AnalisisSensibilidad { get; set; }
        public bool AnalisisSensibilidadUnificada { get; set; }
        public int RespuestasCorrectas { get; set; }
    }
}
