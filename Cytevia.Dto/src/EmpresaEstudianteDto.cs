/*
 * Holds a student's role and company with five question lists, one per exercise part, each paired
 * with a separate int final grade. Each question keeps the expected answer, the student's answer,
 * feedback and an int grade. The Final values are stored fields, not derived from the per-question
 * grades, and the lists start null.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class EmpresaEstudianteDto
    {
        public string Rol { get; set; }

        public string EmpresaNombre { get; set; }



        public int EmpresaId { get; set; }

        public List<PreguntasDto> AnalisisVertical { get; set; }

        public List<PreguntasDto> AnalisisHorizontal { get; set; }

        public List<PreguntasDto> ValoresRelativos { get; set; }

        public List<PreguntasDto> GaoGat { get; set; }

        public List<PreguntasDto> ExamenSegundaParte { get; set; }


        public int FinalAnalisisVertical { get; set; }

        public int FinalAnalisisHorizontal { get; set; }

        public int FinalValoresRelativos { get; set; }

        public int FinalGaoGat { get; set; }

        public int FinalExamenSegundaParte { get; set; }
    }

    public class PreguntasDto
    {
        public string Pregunta { get; set; }

        public string RespuestaCorrecta { get; set; }

        public string Respuesta { get; set; }

        public string Realimentacion { get; set; }
        public int Calificacion { get; set; }


    }
}
