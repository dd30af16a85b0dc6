using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class DataDto
    {
        public int SimuladorId { get; set; }
        public int PasoId { get; set; }
        /// <summary>
        /// The payload is carried as raw JSON text, so its shape is only checked when it is
        /// deserialized again.
        /// </summary>
        public string JsonData { get; set; }
    }
    public class ModelProgramacionDto
    {
        
        /// <summary>
        /// Data is a string that holds serialized content, not an object graph.
        /// </summary>
        public string Data { get; set; }
        public int SimuladorId { get; set; }
    }
    public class ProgramacionDto
    {
        /// <summary>
        /// Counters and coins are int and have no lower bound here. Any rule against going negative
        /// must be enforced where they are changed.
        /// </summary>
        public int PruebasRealizadas { get; set; }
        public int Puntuacion { get; set; }
        public int Monedas { get; set; }
        public int Avatar { get; set; }
        /// <summary>
        /// This flag is kept apart from PreguntasSeleccionadas. Both should be updated together
        /// when questions are assigned.
        /// </summary>
        public bool PreguntasAsignadas { get; set; }

        public List<AyudasProgramacionDto> Ayudas { get; set; }
        public List<PreguntasSeleccionadasProgramacionDto> PreguntasSeleccionadas { get; set; }
        public List<NivelesProgramacionDto> Niveles { get; set; }
    }
    public class AyudasProgramacionDto
    {
        /// <summary>
        /// Each of the three fields is a separate count or flag for one type of help. They are not
        /// indexed by position.
        /// </summary>
        public int Tipo1 { get; set; }
        public int Tipo2 { get; set; }
        public int Tipo3 { get; set; }
    }


    public class PreguntasSeleccionadasProgramacionDto
    {
        /// <summary>
        /// Guardamos los ids de las preguntas seleccionadas en orden
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Esta variable define si debemos mostrar las siguientes actividades o no.
        /// 1 - Se muestra la siguiente actividad
        /// 0 - Se espera a que se termine de jugar la actividad
        /// </summary>
        public int Actividad { get; set; }

        /// <summary>
        /// Intentos 0 - No se ha realizado el reto por primera vez
        /// Intentos 1 - Se realizó por p 1era. vez el reto y podemos cambiar la operación
        /// Intentos 2 - La segunda vez que se realiza el reto y podemos cambiar la operación
        /// Intentos 3 - Al ser la tercera y última vez significa que ya no se pueden modificar
        ///              las operaciones y debemos mandar el mensaje de que se ocupa la ayuda 2
        ///              para exponer la respuesta correcta
        /// </summary>
        public int Intentos { get; set; }

        /// <summary>
        /// Esta variable define que si el campo Actividad es mayor a 0 no se deben
        /// de mostrar las actividades siguientes a menos que se presione el botón de termiar
        /// el reto, el cuál actualiza los campos de esta variable.
        /// 0 - Pregunta sin finalizar
        /// 1 - Pregunta finalizada
        /// </summary>
        public int ActividadFinalizada { get; set; }

        /// <summary>
        /// These are int rather than bool, so they can hold counts or flags. Treat them the same
        /// way as Actividad and ActividadFinalizada, which use 0 and 1.
        /// </summary>
        public int Ayuda1Usada { get; set; }
        public int Ayuda2Usada { get; set; }
        public int Ayuda3Usada { get; set; }
        public int DineroGanado { get; set; }
        public int EstrellasGanadas { get; set; }
    }

    public class NivelesProgramacionDto
    {
        public int ID { get; set; }
        public string Descripcion { get; set; }
        public int Nivel { get; set; }
        /// <summary>
        /// Entrada and Salida are plain strings. Comparing a student's output against Salida is
        /// sensitive to exact whitespace and line endings.
        /// </summary>
        public int Prueba { get; set; }
        public bool Jefe { get; set; }
        public bool Bloque { get; set; }

        /// <summary>
        /// Esta variable describe las condiciones de entrada que tiene 
        /// el problema, es decir, las entradas en forma de cadena que 
        /// tiene cada nivel.
        /// </summary>
        public String Entrada { get; set; }

        /// <summary>
        /// Esta variable describe la salida estandar de cada problema,
        /// para ser evaluada si lo que el estudiante nos entrega es 
        /// correcto o no.
        /// </summary>
        public String Salida { get; set; }

        /// <summary>
        /// Lista de respuestas del nivel
        /// </summary>
        public List<RespuestasProgramacionDto> Respuestas { get; set; }
    }
    public class RespuestasProgramacionDto
    {
        public int ID { get; set; }
        public string Descripcion { get; set; }
        public int Orden { get; set; }
    }
    public class FechasProgramacionDto
    {
        public List<CondicionesInicialesDto> Fechas { get; set; }
    }

}
