/*
 * Plain data types for a tourism product simulator, with no behavior of their own.
 * DataUserProductoTuristicoDto gathers one user's simulator record: a technical sheet, inventory
 * forms, grouped traveller questionnaires, product definition, market segmentation and
 * distribution. ProductoTuristicoDto gathers option catalogues such as climates, destination
 * types, heritage classifications, regions and seasons. Most questions share two leaf shapes:
 * Preguntas, whose Option items nest further Options, and the flat id/type/visible/label/options
 * records. Every member is an auto-property with no validation, so unset lists and strings stay
 * null and numbers stay 0 or false.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.ProductoTuristico
{
    /// <summary>
    /// A question record whose answers are Options carrying both a select flag and a conteoSelect
    /// tally. It has the same shape as DistribucionProductoDto and SegmentacionMercadoDto plus a
    /// comentarios field. Here visible is a string, while Preguntas.visible is a bool.
    /// </summary>
    public class CuestionarioViajeroDto
    {
        public string id { get; set; }
        public string type { get; set; }
        public string visible { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
        public string comentarios { get; set; }
    }

    /// <summary>
    /// Groups a list of questionnaire entries under an int id. DataUserProductoTuristicoDto keeps a
    /// list of these groups.
    /// </summary>
    public class cuestionariosViajeros
    {
        public int id { get; set; }
        public List<CuestionarioViajeroDto> cuestionariosViajero { get; set; }
    }

    public class DataUserProductoTuristicoDto
    {

        /// <summary>
        /// This is an int, while ProductoTuristicoDto.idSimulador is a string, so copying between
        /// the two needs a conversion.
        /// </summary>
        public int idSimulador { get; set; }

        public string idUsuario { get; set; }

        public int escenario { get; set; }

        public string nombreEscenario { get; set; }

        public bool estado { get; set; }

        public int numeroEncuestas { get; set; }

        public FichaTecnicaDto fichaTecnica { get; set; }

        /// <summary>
        /// Holds QuestionProductoInventarioDto forms (label plus Preguntas), not
        /// InventarioTuristicoDto records.
        /// </summary>
        public List<QuestionProductoInventarioDto> inventarioTusristico { get; set; }

        public List<cuestionariosViajeros> cuestionarioViajero { get; set; }

        /// <summary>
        /// A flat list of the same entry type used inside cuestionarioViajero's groups; per-answer
        /// totals can live in each Options.conteoSelect.
        /// </summary>
        public List<CuestionarioViajeroDto> conteoRespuestas { get; set; }

        public DefincionProductoDto defincionProducto { get; set; }

        public List<SegmentacionMercadoDto> segmentacionMercado { get; set; }

        public List<DistribucionProductoDto> distribucionProducto { get; set; }

        public string region { get; set; }

        public ServiciosTuristicosDto ServicioTuristico { get; set; }

    }

    /// <summary>
    /// Pairs a list of string attraction ids with the definition questions; nothing links a given
    /// id to a given question.
    /// </summary>
    public class DefincionProductoDto
    {
        public List<string> idAtractivo { get; set; }
        public List<Preguntas> defincionProducto { get; set; }
    }

    public class DistribucionProductoDto
    {
        public string id { get; set; }
        public string type { get; set; }
        public string visible { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
    }

    /// <summary>
    /// Surface, sea level and average temperature are ints, so fractional values cannot be held.
    /// Race, religion and destination typology are lists of small wrapper records.
    /// </summary>
    public class FichaTecnicaDto
    {
        public string nombre { get; set; }
        public string departamento { get; set; }
        public string ciudad { get; set; }
        public int superficie { get; set; }
        public int nivelMar { get; set; }
        public int tempPromedio { get; set; }
        public string climas { get; set; }
        public List<razaPredominante> razaPredominante { get; set; }
        public List<ReligionPredominante> ReligionPredominante { get; set; }
        public List<tipologiaDestino> tipologiaDestino { get; set; }
        public string argumento { get; set; }
    }

    /// <summary>
    /// porcentaje is an int with no range check, so nothing keeps it within 0 to 100 or makes a
    /// list sum to 100; otras holds free text.
    /// </summary>
    public class razaPredominante
    {
        public string raza { get; set; }
        public int porcentaje { get; set; }
        public string otras { get; set; }
    }

    public class ReligionPredominante
    {
        public string religion { get; set; }
        public int porcentaje { get; set; }
        public string otras { get; set; }
    }

    public class tipologiaDestino
    {
        public string destino { get; set; }
    }


    /// <summary>
    /// A detailed inventory record for one attraction: location strings, access types, media
    /// references, scored valuations and nested activity, service and infrastructure lists. The
    /// field departemento keeps that exact spelling, so any name-based mapping must match it.
    /// </summary>
    public class InventarioTuristicoDto
    {
        public Clasificacion clasificacion { get; set; }
        public string nombre { get; set; }
        public string departemento { get; set; }
        public string municipio { get; set; }
        public string corregimiento { get; set; }
        public string veredaLocalidad { get; set; }
        public string administradorPropietario { get; set; }
        public string direccionUbicacion { get; set; }
        public string distancia { get; set; }
        public List<TipoAcceso> tipoAcceso { get; set; }
        public string indicacionesAcceso { get; set; }
        public string descripcion { get; set; }
        public string fotografia { get; set; }
        public string video { get; set; }
        public string foto360 { get; set; }

        /// <summary>
        /// Each of these three valuations is a separate Valoracion holding four int scores.
        /// </summary>
        public Valoracion organizacionEvento { get; set; }
        public Valoracion socioCulturales { get; set; }
        public Valoracion economicos { get; set; }
        public string justificacion { get; set; }
        public ActividadAtractivos actividadAtractivo { get; set; }
        public ServiciosTuristico serviciosTuristicos { get; set; }
        public Infraestructura infraestructura { get; set; }
        /// <summary>
        /// These ratings use Calificaciones, whose puntaje is a string, unlike the int scores in
        /// Valoracion.
        /// </summary>
        public List<Calificaciones> servicioCalificacion { get; set; }
        public List<Calificaciones> infraestructuraCalificacion { get; set; }
    }

    /// <summary>
    /// Uses Subclasificacions (plural, one atractivo string), a different type from
    /// Subclasificacion, which the heritage classification uses.
    /// </summary>
    public class Clasificacion
    {
        public string atractivo { get; set; }
        public List<Subclasificacions> subclasificacion { get; set; }
    }

    public class Subclasificacions
    {
        public string atractivo { get; set; }
    }

    public class TipoAcceso
    {
        public string acceso { get; set; }
    }

    public class Valoracion
    {
        public int puntaje_1 { get; set; }
        public int puntaje_2 { get; set; }
        public int puntaje_3 { get; set; }
        public int puntaje_4 { get; set; }
    }

    /// <summary>
    /// A summary string plus seven activity lists, one per tourism category; each item wraps a
    /// single string.
    /// </summary>
    public class ActividadAtractivos
    {
        public string actividadAtractivo { get; set; }
        public List<Actividades> turismoSolPlaya { get; set; }
        public List<Actividades> turismoActivo { get; set; }
        public List<Actividades> turismoDeportes { get; set; }
        public List<Actividades> turismoSalud { get; set; }
        public List<Actividades> turismoCultura { get; set; }
        public List<Actividades> turismoCientifico { get; set; }
        public List<Actividades> TurismoOcioEntretenimento { get; set; }

    }

    public class ServiciosTuristico
    {
        public string servicios { get; set; }
        public List<Actividades> mediosTransporte { get; set; }
        public List<Actividades> hospitalidad { get; set; }

        public List<Actividades> serviciosComplementarios { get; set; }

    }

    /// <summary>
    /// Mixes lists of Actividades with paired string fields for cultural and sports activities and
    /// their descriptions.
    /// </summary>
    public class Infraestructura
    {

        public string infraestructuraAtractivo { get; set; }

        public List<Actividades> serviviosBasicos { get; set; }

        public List<Actividades> salud { get; set; }

        public List<Actividades> sistemaVial { get; set; }

        public List<Actividades> sistemaTransporte { get; set; }

        public List<Actividades> otrosServicios { get; set; }

        public string actividadesCulturales { get; set; }

        public string descActividadesCulturales { get; set; }

        public string actividadesDeportivas { get; set; }

        public string descActividadesDeportivas { get; set; }
    }

    /// <summary>
    /// A single-string wrapper, so a list of these holds objects with an actividad field rather
    /// than bare strings.
    /// </summary>
    public class Actividades
    {
        public string actividad { get; set; }
    }

    public class Calificaciones
    {
        public string label { get; set; }
        public string puntaje { get; set; }
    }

    /// <summary>
    /// The catalogue side of the product: option lists that a client can present and mark through
    /// select flags. idSimulador is a string here.
    /// </summary>
    public class ProductoTuristicoDto
    {
        public string idSimulador { get; set; }

        public bool Estado { get; set; }

        public List<TiposClima> TiposClima { get; set; }

        /// <summary>
        /// Uses TipologiaDestino (id, destino, label), which C# treats as distinct from the
        /// lowercase tipologiaDestino type (destino only) used in FichaTecnicaDto.
        /// </summary>
        public List<TipologiaDestino> tipologiaDestino { get; set; }

        /// <summary>
        /// A three-level tree: resource, then ClasificacionPatrimonio, then Subclasificacion
        /// entries with id, label and value.
        /// </summary>
        public List<InventarioRecursosTuristicos> inventarioRecursosTuristicos { get; set; }

        public List<ActividadAtractivo> actividadAtractivo { get; set; }

        public List<ServiciosTuristicos> serviciosTuristicos { get; set; }

        public List<InfraestructuraAtractivo> infraestructuraAtractivo { get; set; }

        public Caracteristicas caracteristicas { get; set; }

        /// <summary>
        /// A flat list here, whereas DataUserProductoTuristicoDto groups the same entries inside
        /// cuestionariosViajeros.
        /// </summary>
        public List<CuestionarioViajeroDto> cuestionariosViajeros { get; set; }

        public List<Regiones> regiones { get; set; }

        public List<Preguntas> InventarioDestino { get; set; }

        public List<Preguntas> defincionProducto { get; set; }

        public List<Estaciones> estaciones { get; set; }

        public List<SegmentacionMercadoDto> segmentacionMercado { get; set; }

        public List<DistribucionProductoDto> distribucionProducto { get; set; }
    }

    /// <summary>
    /// The only catalogue entry here with an int id; the others use string ids.
    /// </summary>
    public class TiposClima
    {
        public int id { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
    }

    public class TipologiaDestino
    {
        public string id { get; set; }
        public string destino { get; set; }
        public string label { get; set; }
    }

    public class InventarioRecursosTuristicos
    {
        public string id { get; set; }
        public string titulo { get; set; }
        public string label { get; set; }
        public string TipoPatrimonio { get; set; }
        public List<ClasificacionPatrimonio> ClasificacionPatrimonio { get; set; }

    }

    public class ClasificacionPatrimonio
    {
        public string id { get; set; }
        public string Label { get; set; }
        public List<Subclasificacion> Subclasificacion { get; set; }
    }

    public class Subclasificacion
    {
        public string id { get; set; }
        public string label { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// ActividadAtractivo, ServiciosTuristicos and InfraestructuraAtractivo share the identical
    /// id/label/options shape but no common base type.
    /// </summary>
    public class ActividadAtractivo
    {
        public string id { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
    }
    public class ServiciosTuristicos
    {
        public string id { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
    }
    public class InfraestructuraAtractivo
    {
        public string id { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
    }

    public class Caracteristicas
    {
        public string label { get; set; }
        public string foto { get; set; }
        public string video { get; set; }
        public string foto360 { get; set; }
    }

    public class Regiones
    {
        public string id { get; set; }
        public string region { get; set; }
        public List<Departamentos> departamentos { get; set; }
    }

    public class Departamentos
    {
        public string id { get; set; }
        public string departamento { get; set; }
        public string value { get; set; }
    }

    public class Estaciones
    {
        public string id { get; set; }
        public string label { get; set; }
        public bool select { get; set; }
    }


    

    /// <summary>
    /// One inventory form: its own id, the form id it belongs to, a label and its questions.
    /// </summary>
    public class QuestionProductoInventarioDto
    {
        public string id { get; set; }
        public string idFormulario { get; set; }
        public string label { get; set; }
        public List<Preguntas> preguntas { get; set; }
    }

    /// <summary>
    /// A form question with a typed name, an int id, a bool visibility, validation rules, Option
    /// answers and a primary flag.
    /// </summary>
    public class Preguntas
    {
        public int id { get; set; }
        public string type { get; set; }
        public string name { get; set; }
        public bool visible { get; set; }
        public List<Validation> validation { get; set; }
        public string label { get; set; }
        public List<Option> options { get; set; }
        public bool primary { get; set; }
    }

    public class Validation
    {
        public string message { get; set; }
        public string name { get; set; }
        public string validator { get; set; }
    }

    /// <summary>
    /// An answer that can hold its own nested list of Options, giving the two-level chain Preguntas
    /// to Option to Options.
    /// </summary>
    public class Option
    {
        public int id { get; set; }
        public string label { get; set; }
        public string comment { get; set; }
        public List<Options> option { get; set; }
        public bool select { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// The leaf answer type; select marks a choice, and conteoSelect is an int tally that starts at
    /// 0.
    /// </summary>
    public class Options
    {
        public int id { get; set; }
        public string label { get; set; }
        public bool select { get; set; }
        public int conteoSelect { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Same shape as DistribucionProductoDto, declared as a separate type.
    /// </summary>
    public class SegmentacionMercadoDto
    {
        public string id { get; set; }
        public string type { get; set; }
        public string visible { get; set; }
        public string label { get; set; }
        public List<Options> options { get; set; }
    }

}
