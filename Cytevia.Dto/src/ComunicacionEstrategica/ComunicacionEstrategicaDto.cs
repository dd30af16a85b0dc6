/*
 * Data shapes for the strategic-communication simulation, passed between layers with no behaviour
 * of their own. JSimulationUserDto carries one user's progress: a company profile in
 * FichaTecnicaDto, three FormDto question lists each paired with a Finish flag, qualification
 * score lists, images and two matrices. TransactionDto wraps that user state together with an
 * untyped component. JComunicacionEstrategicaDto repeats the same form lists beside catalogue
 * lists of ModelGenericoDto. DirectivoDto and ManagementDto carry one step's submitted answers as
 * FormularioDto items.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto.ComunicacionEstrategica
{
    /// <summary>
    /// Has the same two members as ManagementDto; the types are separate but structurally
    /// identical, so a change made to one does not reach the other.
    /// </summary>
    public class DirectivoDto
    {
        public List<FormularioDto> Formulario { get; set; }
        public int IdPaso {  get; set; }
    }
    public class ManagementDto
    {
        public List<FormularioDto>Formulario { get; set; }
        public int IdPaso { get; set; }
    }
    public class FormularioDto
    {
        public int IdForm { get; set; }
        /// <summary>
        /// Answers are untyped, so each item may be any object and consumers must test or cast it
        /// before use.
        /// </summary>
        public List<Object> ListRespuestas { get; set; }
    }
    public class FichaTecnicaDto
    {
        public string NombreEmpresa { get; set; }
        /// <summary>
        /// Nullable ids and flags let an unanswered field stay null, which is distinct from 0 or
        /// false.
        /// </summary>
        public int? IdTipo { get; set; }
        public int? IdTamanio { get; set; }
        public int? IdTiempoConstitucion { get; set; }
        public string ObjetoSocial { get; set; }
        public int? IdClasificacion { get; set; }
        public int? IdAmbito { get; set; }
        public string textAmbito { get; set; }
        public bool? ComunicacionExterna { get; set; }
        public bool? ComunicacionInterna { get; set; }
        public bool? CulturaOrganizacional { get; set; }
        public bool? RelacionamientoEstrategico { get; set; }
        public bool? Marketing { get; set; }
        public string retroAmbito { get; set; }
    }
    public class FormDto
    {
        public int Id { get; set; }
        public int IdForm { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Each option's Value is bool?, so an option can be unset, true or false.
        /// </summary>
        public List<PreguntaFormDto> Options { get; set; }
        public List<ValidationsDto> Validations { get; set; }
        /// <summary>
        /// Each UsersDto in turn holds its own FormDto list in Question, so forms and users can
        /// nest inside each other to any depth.
        /// </summary>
        public List<UsersDto> User { get; set; }
    }
    public class UsersDto
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Cargo { get; set; }
        public List<FormDto> Question { get; set; }
    }

    /// <summary>
    /// Holds catalogue lists beside the same three form lists, qualification and Finish members
    /// that JSimulationUserDto has; Operative has no qualification member in either type.
    /// </summary>
    public class JComunicacionEstrategicaDto
    {
        public List<ModelGenericoDto> TipoEmpresa { get; set; }
        public List<ModelGenericoDto> Tamanio { get; set; }
        public List<ModelGenericoDto> TiempoConstitucion { get; set; }
        public List<ModelGenericoDto> Clasificacion { get; set; }
        public List<ModelGenericoDto> Ambito { get; set; }
        public List<ModelGenericoDto> RetroFichaTecnica { get; set; }
        public List<FormDto> Directive { get; set; }
        public qualification DirecQualification { get; set; }
        public bool FinishDirective { get; set; }
        public List<FormDto> Management { get; set; }
        public qualification ManagQualification { get; set; }
        public bool FinishManagement { get; set; }
        public List<FormDto> Operative { get; set; }
        public bool FinishOperative { get; set; }
    }

    public class JSimulationUserDto
    {
        public int IdSimulador { get; set; }
        public string IdUsuario { get; set; }
        public string IdSeccion { get; set; }
        public string IdSubgrupo { get; set; }
        public bool HasGrupal { get; set; }
        public bool SimulacionPrueba { get; set; }
        public int IdPaso { get; set; }
        public FichaTecnicaDto FichaTecnica { get; set; }
        public List<FormDto> Directive { get; set; }
        public qualification DirecQualification { get; set; }
        public bool FinishDirective { get; set; }
        public List<FormDto> Management { get; set; }
        public qualification ManagQualification { get; set; }
        public bool  FinishManagement { get; set; }
        public List<FormDto> Operative { get; set; }
        public List<listImg> listImg { get; set; }
        public bool FinishOperative { get; set; }
        /// <summary>
        /// Matriz and MatrizInventary share the same three-list shape.
        /// </summary>
        public MatrizFormDto Matriz { get; set; }
        public MatrizFormDto MatrizInventary { get; set; }
    }

    /// <summary>
    /// Each member is a list of ints with no fixed length, and IdForm is stored alongside the
    /// lists.
    /// </summary>
    public class  qualification
    {
        public int IdForm { get; set; }
        public List<int> ComunicacionOperativaCEI { get; set; }
        public List<int> ComunicacionTacticaCEI { get; set; }
        public List<int> ComunicacionEstrategicaCEI { get; set; }
        public List<int> ComunicacionOperativaCII { get; set; }
        public List<int> ComunicacionTacticaCII { get; set; }
        public List<int> ComunicacionEstrategicaCII { get; set; }
        public List<int> ComunicacionOperativaCIE { get; set; }
        public List<int> ComunicacionTacticaCIE { get; set; }
        public List<int> ComunicacionEstrategicaCIE { get; set; }
        public List<int> ComunicacionMarketingE { get; set; }
        public List<int> ComunicacionMarketingO { get; set; }
    }
    public class listImg
    {
        public int Id { get; set; }
        public string Img { get; set; }
    }
    public class MatrizFormDto
    {
        public List<MatrizElement> Matriz_One { get; set; }
        public List<MatrizElement> Matriz_Two { get; set; }
        public List<MatrizElement> Matriz_Thre { get; set; }
    }
    /// <summary>
    /// Holds one row of eight string cells; because cells are strings, any numeric content has to
    /// be parsed by whoever reads it.
    /// </summary>
    public class MatrizElement
    {
        public string position1 { get; set; }
        public string position2 { get; set; }
        public string position3 { get; set; }
        public string position4 { get; set; }
        public string position5 { get; set; }
        public string position6 { get; set; }
        public string position7 { get; set; }
        public string position8 { get; set; }
    }
    public class PreguntaFormDto
    {
        public int Id { get; set; }
        public string Label { get; set; }
        public bool? Value { get; set; }
        public string Content { get; set; }
    }
    public class ModelGenericoDto
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Enunciado { get; set; }        
    }
    public class TransactionDto
    {
        /// <summary>
        /// Typed as object, so any value can be carried and the receiver must check its runtime
        /// type.
        /// </summary>
        public object DinamycComponent { get; set; }
        public JSimulationUserDto JsonUser { get; set; }
    }
    /// <summary>
    /// Holds a bool flag beside each of the Directive and Managment lists, plus an image list and a
    /// company profile.
    /// </summary>
    public class tutorResultadosDto
    {
        public int Id { get; set; }
        public string Id_User { get; set; }
        public string Nombre_Estudiante { get; set; }
        public bool Directivo { get; set; }
        public List<FormDto> Directive { get; set; }
        public bool Gestion { get; set; }
        public List<FormDto> Managment { get; set; }        
        public bool Retroalimentacion_General { get; set; }	
        public List<listImg> Img { get; set; }
        public FichaTecnicaDto FichaTecnica { get; set; }
    }
    /// <summary>
    /// Validator and CountValidator are both strings, so any count has to be parsed by whoever
    /// reads it.
    /// </summary>
    public class ValidationsDto
    {
        public string Name { get; set; }
        public string Validator { get; set; }
        public string Message { get; set; }
        public string CountValidator { get; set; }
    }
}
