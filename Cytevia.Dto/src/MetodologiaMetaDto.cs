/*
 * Data shapes for a scenario method, with no logic of their own: scenarios, evaluations of
 * variable pairs, impact-matrix cells, hypothesis routes with a probability, tutorial steps, quiz
 * questions and id/name entries. Types are built by composition, as a question owning its answers
 * or a route set owning its hypothesis rows, and one type extends another by inheritance.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    /// <summary>
    /// Probabilidad is text here but a float in RutasEscenarioMeta, so passing a value between them
    /// needs parsing or formatting.
    /// </summary>
    public class EscenariosMeta
    {
        public int Escenario { get; set; }
        public string Probabilidad { get; set; }
        public string Hipotesis { get; set; }
        public string IdVariables { get; set; }
    }
    public class EvaluacionEscenariosMeta
    {   
        public string VariablePoder { get; set; }
        public string VariableDependiente { get; set; }
        public string HipotesisPoder { get; set; }
        public string HipotesisDependiente { get; set; }
        public float Promedio { get; set; }
        public int PoderId { get; set; }
        public int DepenId { get; set; }
    }
    /// <summary>
    /// Inherits all four scenario fields, so one object carries the scenario together with its
    /// student, simulator and group.
    /// </summary>
    public class GuardarEscenariosMeta : EscenariosMeta
    {
        public string IdAlumno { get; set; }
        public int Simulador { get; set; }
        public string Grupo { get; set; }
    }

    public class ListPoderConflictoDto
    {
        public List<VarsDataJsonDto> ZonaPoder { get; set; }
        public List<VarsDataJsonDto> ZonaConflicto { get; set; }
    }
    public class ListVarsDependenciaAltaDto
    {
        public List<VarsDataJsonDto> HipotesisDepAlta { get; set; }
        public List<VarsDataJsonDto> VariableDependiente { get; set; }

    }
    /// <summary>
    /// Position, value and total are strings; only the dependent-variable id is an int.
    /// </summary>
    public class MatrizDeImpactos
    {
        public string Posicion { get; set; }
        public string Valor { get; set; }
        public int IdVarDep { get; set; }
        public string TotalVarDep { get; set; }
    }
    public class EstructJsonDto
    {
        public int IdEstruct { get; set; }
        public string JsonData { get; set; }
        public int SimuladorId { get; set; }
    }
    public class PreguntaDto
    {
        public int Id { get; set; }
        public string Enunciado { get; set; }
        public List<RespuestaDto> Respuesta { get; set; }
    }
    /// <summary>
    /// Correcta is set on each answer separately, so nothing here limits a question to one right
    /// answer.
    /// </summary>
    public class RespuestaDto
    {
        public int Id { get; set; }
        public string Enunciado { get; set; }
        public bool Correcta { get; set; }
    }
    public class MatrizHipotesis
    {
        public int VariableId { get; set; }

        public string Hipotesis { get; set; }
        public string Valor { get; set; }
        
    }
    public class PasoDto
    {
        public int PasoId { get; set; }
        public string Descripcion { get; set; }
        public string UrlPaso { get; set; }
        public int SimuladorId { get; set; }
        public string UrlVideo { get; set; }
        public int Paso { get; set; }
        public string Texto { get; set; }
        public string Title { get; set; }
        public bool Visto { get; set; }

    }
    public class RutasAnalizar
    {
        public int Idvar { get; set; }
        public string Nomvar { get; set; }
        public string Hipotesis { get; set; }
        public string Valor { get; set; }
    }
    public class RutasDto
    {
        public int VariableId { get; set; }
        public string Nombre { get; set; }
        public string Hipotesis { get; set; }
        public string Valor { get; set; }
    }
    public class RutasEscenarioMeta
    {
        public List<MatrizHipotesis> Hipotesis { get; set; }
        public float Probabilidad { get; set; }
    }
    /// <summary>
    /// Like RutasEscenarioMeta, but with a string probability and RutasDto rows, which add the
    /// variable name to id, hypothesis and value.
    /// </summary>
    public class RutasFinales
    {
        public List<RutasDto> Hipotesis { get; set; }
        public string Probabilidad { get; set; }
    }
    /// <summary>
    /// Id is a string here, unlike the int ids of the other types above.
    /// </summary>
    public class DiccionarioDto
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
    }
}
