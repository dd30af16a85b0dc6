/*
 * Holds one question row. Its Tabla, Campo, Anio and TipoAnalisis are the values that
 * SelectRespuestas later sends to Sp_Respuestas_Select to fetch RespuestaCorrecta.
 */
namespace Cytevia.Dal
{
    public partial class Sp_Preguntas_Select_Result
    {
        public int Id { get; set; }
        public string Banco { get; set; }
        public string Pregunta { get; set; }
        public int Anio { get; set; }
        public string TipoAnalisis { get; set; }
        public string Tabla { get; set; }
        public string Campo { get; set; }
        public string Realimentacion { get; set; }
    }
}
