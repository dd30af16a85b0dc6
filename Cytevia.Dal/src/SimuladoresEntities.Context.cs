/*
 * Gives the rest of the program one context object for the simulator database: a typed set for
 * each mapped entity, plus wrapper methods that call the procedures and functions declared in the
 * model. Every wrapper turns each argument into an ObjectParameter and passes the parameters,
 * under the function's model name, to the ObjectContext behind this DbContext. When an argument is
 * present, the parameter holds its value; when it is null, the parameter holds only the type, so
 * the store receives NULL. Methods returning int give the affected-row count, methods returning
 * ObjectResult stream rows that can be read once, and Split returns a deferred, composable query.
 * The sets and the wrappers share one connection and one change tracker per instance, and the
 * mapping comes from the metadata named by the configured connection string.
 */
namespace Cytevia.Dal
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    
    /// <summary>
    /// The class derives from DbContext, so every set shares one change tracker and connection. The
    /// wrappers reach the older ObjectContext API through IObjectContextAdapter because that is
    /// where function imports and Entity SQL queries are executed. Every member is virtual, so a
    /// test double can override any set or call without touching the database.
    /// </summary>
    public class SimuladoresEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF look up a connection string with exactly this key in the
        /// application configuration and throw if it is absent, rather than creating a database by
        /// convention. That entry must be an entity connection string whose metadata points at the
        /// model, since every set and function name below is resolved there.
        /// </summary>
        public SimuladoresEntities()
            : base("name=SimuladoresEntities")
        {
        }
    
        /// <summary>
        /// EF invokes this only when it is about to build a model from the entity classes. It
        /// cannot happen when the connection string carries model metadata, so reaching it means
        /// the configuration supplied a plain provider connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing stops EF from inferring a schema from the classes. An inferred schema could
            // disagree with the real tables and with the function imports the wrappers below
            // depend on.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// DbContext assigns a set to each public settable DbSet property during construction, so
        /// none of these is null on a new instance. Each set's element type must match an entity
        /// set in the model metadata. Queries written against a set become SQL only when they are
        /// enumerated, and entities they return are tracked by this context until it is disposed.
        /// </summary>
        public virtual DbSet<CargueRueda> CargueRueda { get; set; }
        public virtual DbSet<Categoria> Categoria { get; set; }
        /// <summary>
        /// DataSimulacion and HistoricoDataSimulacion (next lines) are separate sets with separate
        /// element types. A query on one never returns rows of the other.
        /// </summary>
        public virtual DbSet<DataSimulacion> DataSimulacion { get; set; }
        public virtual DbSet<Empresas> Empresas { get; set; }
        public virtual DbSet<EstadosFinancieros> EstadosFinancieros { get; set; }
        /// <summary>
        /// EstructuJson and EstructuJsonGrupo are distinct sets. The wrappers
        /// Sp_EstructuJsonGrupo_Create, _Update, _Delete and _Select further down work through
        /// procedures rather than through the EstructuJsonGrupo set, so changes made that way are
        /// not seen by entities already tracked from the set.
        /// </summary>
        public virtual DbSet<EstructuJson> EstructuJson { get; set; }
        public virtual DbSet<HistoricoDataSimulacion> HistoricoDataSimulacion { get; set; }
        public virtual DbSet<IndicadoresFinancieros> IndicadoresFinancieros { get; set; }
        /// <summary>
        /// Jugadas here and Jugada further down are different sets with different element types.
        /// The Sp_Jugadas_* wrappers and the Sp_Jugada_* wrappers take different parameter lists,
        /// so the singular and plural names must not be swapped when editing calls.
        /// </summary>
        public virtual DbSet<Jugadas> Jugadas { get; set; }
        public virtual DbSet<Listas> Listas { get; set; }
        /// <summary>
        /// LogCargueRueda, LogRueda and LogSimuladores are three separate sets. The wrappers
        /// SCISP_InsertLogSimuladores and Sp_InsertLogSimuladores below write through procedures
        /// instead of through a set.
        /// </summary>
        public virtual DbSet<LogCargueRueda> LogCargueRueda { get; set; }
        public virtual DbSet<NombreListas> NombreListas { get; set; }
        public virtual DbSet<Pasos> Pasos { get; set; }
        public virtual DbSet<Preguntas> Preguntas { get; set; }
        /// <summary>
        /// Rueda is read and written both through this set and through the Sp_Rueda_* wrappers.
        /// Rows changed by a procedure are not refreshed in entities this context has already
        /// loaded from the set.
        /// </summary>
        public virtual DbSet<Rueda> Rueda { get; set; }
        public virtual DbSet<Simulador> Simulador { get; set; }
        public virtual DbSet<VarEconomica> VarEconomica { get; set; }
        public virtual DbSet<EstadosResultados> EstadosResultados { get; set; }
        public virtual DbSet<LogRueda> LogRueda { get; set; }
        public virtual DbSet<EstructuJsonGrupo> EstructuJsonGrupo { get; set; }
        public virtual DbSet<Jugada> Jugada { get; set; }
        public virtual DbSet<JugadaGrupo> JugadaGrupo { get; set; }
        public virtual DbSet<LogSimuladores> LogSimuladores { get; set; }
        /// <summary>
        /// AuditoriaApi, EmailConfiguration, ErrorNotificacion and Notificacion are plain sets.
        /// SP_Email_Notificaciones and SP_Insert_Notificacion further down reach the notification
        /// data through procedures instead.
        /// </summary>
        public virtual DbSet<AuditoriaApi> AuditoriaApi { get; set; }
        public virtual DbSet<EmailConfiguration> EmailConfiguration { get; set; }
        public virtual DbSet<ErrorNotificacion> ErrorNotificacion { get; set; }
        public virtual DbSet<Notificacion> Notificacion { get; set; }
        /// <summary>
        /// Calificaciones and Historico_Calificaciones keep the underscore spelling of their model
        /// entity sets. A set property name must match its entity set name in the metadata.
        /// </summary>
        public virtual DbSet<Calificaciones> Calificaciones { get; set; }
        public virtual DbSet<Historico_Calificaciones> Historico_Calificaciones { get; set; }
        /// <summary>
        /// Opciones_Preguntas, Preguntas_Simuladores and Preguntas (above) are separate sets.
        /// SP_Preguntas and Sp_Preguntas_Select below return their own result types, not instances
        /// of these entities.
        /// </summary>
        public virtual DbSet<Opciones_Preguntas> Opciones_Preguntas { get; set; }
        public virtual DbSet<Preguntas_Simuladores> Preguntas_Simuladores { get; set; }
    
        /// <summary>
        /// DbFunctionAttribute binds this method to the function Split in the Entities namespace of
        /// the model. Inside a LINQ to Entities query, a call to the method is translated into a
        /// call to that store function and the body does not run. Called directly, the body builds
        /// an Entity SQL query over the same function.
        /// </summary>
        [DbFunctionAttribute("Entities", "Split")]
        public virtual IQueryable<Split_Result> Split(string inputString, string delimiter)
        {
            // Even for a null input a string-typed parameter is created, because the Entity SQL
            // text always refers to @InputString. For example, Split(null, ",") sends NULL as
            // InputString and "," as Delimiter.
            var inputStringParameter = inputString != null ?
                new ObjectParameter("InputString", inputString) :
                new ObjectParameter("InputString", typeof(string));
    
            // An empty string is not null, so Split("a;b", "") sends an empty Delimiter value
            // rather than NULL. Only a null reference takes the typed-null branch.
            var delimiterParameter = delimiter != null ?
                new ObjectParameter("Delimiter", delimiter) :
                new ObjectParameter("Delimiter", typeof(string));
    
            // CreateQuery runs nothing yet. It returns an ObjectQuery that executes when
            // enumerated, and further LINQ operators such as Where or Take are composed into the
            // same SQL. The names after @ must equal the ObjectParameter names above, and the
            // bracketed container-qualified name must match the function declared in the model.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<Split_Result>("[Entities].[Split](@InputString, @Delimiter)", inputStringParameter, delimiterParameter);
        }
    
        /// <summary>
        /// Passes the query text as the single Query parameter to the function import INS and
        /// returns the row count that ExecuteFunction reports. The string is forwarded as given;
        /// nothing here inspects, escapes or validates it.
        /// </summary>
        public virtual int INS(string query)
        {
            var queryParameter = query != null ?
                new ObjectParameter("Query", query) :
                new ObjectParameter("Query", typeof(string));
    
            // The non-generic ExecuteFunction runs the command immediately and reads no result
            // rows, returning only the affected count reported by the provider. That count depends
            // on how the procedure reports row counts, so a caller should not treat it as a
            // success flag without knowing the procedure.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("INS", queryParameter);
        }
    
        /// <summary>
        /// Either filter may be null: a missing simuladorId or idGrupo reaches the procedure as
        /// NULL, and how NULL is handled is decided there. The rows come back typed as
        /// ReporteSimulador_Result, matched by column name to that type's properties.
        /// </summary>
        public virtual ObjectResult<ReporteSimulador_Result> ReporteSimulador(Nullable<int> simuladorId, string idGrupo)
        {
            // For Nullable<int>, HasValue picks the branch. If simuladorId is 12, the value is
            // boxed as an int parameter holding 12. If it is null, the typeof(int) form gives the
            // parameter a type but no value, which EF sends as DBNull.
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            // ExecuteFunction<T> executes the procedure at once and wraps the open data reader.
            // The ObjectResult can be enumerated only once; a second enumeration throws
            // InvalidOperationException. Callers that need the rows twice should copy them first,
            // for example with ToList, and should finish or dispose the result before issuing
            // another command on the same connection.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ReporteSimulador_Result>("ReporteSimulador", simuladorIdParameter, idGrupoParameter);
        }
    
        /// <summary>
        /// Sends the simulator id and the JSON text exactly as passed, with no parsing or size
        /// check here. The return value is the affected-row count, not a result set.
        /// </summary>
        public virtual int Sp_Admin_UpdJson(Nullable<int> simuladorId, string json)
        {
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            var jsonParameter = json != null ?
                new ObjectParameter("Json", json) :
                new ObjectParameter("Json", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_Admin_UpdJson", simuladorIdParameter, jsonParameter);
        }
    
        /// <summary>
        /// Returns a sequence of nullable ints produced by the procedure rather than a row count.
        /// To read one value, enumerate once, for example with FirstOrDefault(), which gives null
        /// both when no row comes back and when the row holds NULL.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_CargueRueda_Insert(string nemotecnico, Nullable<decimal> valorCierre, Nullable<int> idCargue, Nullable<int> idRuedaFk, string credoPor, Nullable<int> numeroRueda)
        {
            var nemotecnicoParameter = nemotecnico != null ?
                new ObjectParameter("Nemotecnico", nemotecnico) :
                new ObjectParameter("Nemotecnico", typeof(string));
    
            // A decimal is boxed with its own scale, so 1520.50m is sent as that decimal value. A
            // null valorCierre sends NULL typed as decimal.
            var valorCierreParameter = valorCierre.HasValue ?
                new ObjectParameter("ValorCierre", valorCierre) :
                new ObjectParameter("ValorCierre", typeof(decimal));
    
            var idCargueParameter = idCargue.HasValue ?
                new ObjectParameter("IdCargue", idCargue) :
                new ObjectParameter("IdCargue", typeof(int));
    
            var idRuedaFkParameter = idRuedaFk.HasValue ?
                new ObjectParameter("IdRuedaFk", idRuedaFk) :
                new ObjectParameter("IdRuedaFk", typeof(int));
    
            // The value binds under the exact name CredoPor, the parameter name this function
            // import uses, which differs from the CreadoPor name used by other imports. A rename
            // on either side has to be made in the model as well.
            var credoPorParameter = credoPor != null ?
                new ObjectParameter("CredoPor", credoPor) :
                new ObjectParameter("CredoPor", typeof(string));
    
            var numeroRuedaParameter = numeroRueda.HasValue ?
                new ObjectParameter("NumeroRueda", numeroRueda) :
                new ObjectParameter("NumeroRueda", typeof(int));
    
            // EF binds ObjectParameters to the import's parameters by name, not by position, so
            // the order in this list does not decide which value lands where. The names are what
            // must stay in step with the model.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_CargueRueda_Insert", nemotecnicoParameter, valorCierreParameter, idCargueParameter, idRuedaFkParameter, credoPorParameter, numeroRuedaParameter);
        }
    
        /// <summary>
        /// Returns the procedure's string results one per row, to be read once. An empty result
        /// enumerates as zero items, and a NULL column value comes back as a null string; nothing
        /// here interprets the text.
        /// </summary>
        public virtual ObjectResult<string> Sp_CargueRueda_Validacion(Nullable<int> idCargue, string nemotecnico, Nullable<int> idRuedaFk)
        {
            var idCargueParameter = idCargue.HasValue ?
                new ObjectParameter("IdCargue", idCargue) :
                new ObjectParameter("IdCargue", typeof(int));
    
            var nemotecnicoParameter = nemotecnico != null ?
                new ObjectParameter("Nemotecnico", nemotecnico) :
                new ObjectParameter("Nemotecnico", typeof(string));
    
            var idRuedaFkParameter = idRuedaFk.HasValue ?
                new ObjectParameter("IdRuedaFk", idRuedaFk) :
                new ObjectParameter("IdRuedaFk", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_CargueRueda_Validacion", idCargueParameter, nemotecnicoParameter, idRuedaFkParameter);
        }
    
        /// <summary>
        /// Same shape as the validation above, with two integer inputs. For example, (3, null)
        /// sends NumeroRueda = 3 and IdRueda = NULL.
        /// </summary>
        public virtual ObjectResult<string> Sp_CargueRueda_ValidarCargue(Nullable<int> numeroRueda, Nullable<int> idRueda)
        {
            var numeroRuedaParameter = numeroRueda.HasValue ?
                new ObjectParameter("NumeroRueda", numeroRueda) :
                new ObjectParameter("NumeroRueda", typeof(int));
    
            var idRuedaParameter = idRueda.HasValue ?
                new ObjectParameter("IdRueda", idRueda) :
                new ObjectParameter("IdRueda", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_CargueRueda_ValidarCargue", numeroRuedaParameter, idRuedaParameter);
        }
    
        /// <summary>
        /// Takes no arguments, so the procedure is called with an empty parameter list. It still
        /// runs immediately, and its reader stays open until the result is enumerated to the end or
        /// disposed.
        /// </summary>
        public virtual ObjectResult<Sp_Empresa_Prueba_Select_Result> Sp_Empresa_Prueba_Select()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Empresa_Prueba_Select_Result>("Sp_Empresa_Prueba_Select");
        }
    
        /// <summary>
        /// Same call shape as the variant above, but rows are materialized as
        /// Sp_Empresa_Select_Result, a distinct type. The two results cannot be used in place of
        /// each other without a conversion.
        /// </summary>
        public virtual ObjectResult<Sp_Empresa_Select_Result> Sp_Empresa_Select()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Empresa_Select_Result>("Sp_Empresa_Select");
        }
    
        /// <summary>
        /// The parameter names empresaId and tipoVariacion start with a lower-case letter, as this
        /// import declares them. Binding uses these strings, so their casing follows the model
        /// rather than the capitalised style of most other wrappers.
        /// </summary>
        public virtual ObjectResult<Sp_EstadosFinancieros_Select_Result> Sp_EstadosFinancieros_Select(Nullable<int> empresaId, string tipoVariacion)
        {
            var empresaIdParameter = empresaId.HasValue ?
                new ObjectParameter("empresaId", empresaId) :
                new ObjectParameter("empresaId", typeof(int));
    
            var tipoVariacionParameter = tipoVariacion != null ?
                new ObjectParameter("tipoVariacion", tipoVariacion) :
                new ObjectParameter("tipoVariacion", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_EstadosFinancieros_Select_Result>("Sp_EstadosFinancieros_Select", empresaIdParameter, tipoVariacionParameter);
        }
    
        /// <summary>
        /// Same pattern as the statement query above, with analisis in place of tipoVariacion. For
        /// example, (7, null) sends empresaId = 7 and analisis = NULL and returns
        /// Sp_EstadosResultados_Select_Result rows.
        /// </summary>
        public virtual ObjectResult<Sp_EstadosResultados_Select_Result> Sp_EstadosResultados_Select(Nullable<int> empresaId, string analisis)
        {
            var empresaIdParameter = empresaId.HasValue ?
                new ObjectParameter("empresaId", empresaId) :
                new ObjectParameter("empresaId", typeof(int));
    
            var analisisParameter = analisis != null ?
                new ObjectParameter("analisis", analisis) :
                new ObjectParameter("analisis", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_EstadosResultados_Select_Result>("Sp_EstadosResultados_Select", empresaIdParameter, analisisParameter);
        }
    
        /// <summary>
        /// A DateTime is sent as the value held, including its time-of-day part, with no conversion
        /// of its Kind. A null fechaRegistro is sent as NULL typed as DateTime. The result is the
        /// affected-row count.
        /// </summary>
        public virtual int Sp_Jugadas_Delete(Nullable<System.DateTime> fechaRegistro, Nullable<int> simuladorId)
        {
            var fechaRegistroParameter = fechaRegistro.HasValue ?
                new ObjectParameter("FechaRegistro", fechaRegistro) :
                new ObjectParameter("FechaRegistro", typeof(System.DateTime));
    
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_Jugadas_Delete", fechaRegistroParameter, simuladorIdParameter);
        }
    
        /// <summary>
        /// dineroInicial is a long here, while the JugadaGrupo wrappers take a decimal. Each
        /// wrapper must keep the CLR type its own import maps, or EF rejects the parameter. The
        /// date parameter names start lower-case while Orden, DineroInicial and SimuladorId start
        /// upper-case, as declared by this import.
        /// </summary>
        public virtual int Sp_Jugadas_Insert(Nullable<System.DateTime> fechaInicial, Nullable<System.DateTime> fechaFinal, Nullable<int> orden, Nullable<long> dineroInicial, Nullable<int> simuladorId)
        {
            var fechaInicialParameter = fechaInicial.HasValue ?
                new ObjectParameter("fechaInicial", fechaInicial) :
                new ObjectParameter("fechaInicial", typeof(System.DateTime));
    
            var fechaFinalParameter = fechaFinal.HasValue ?
                new ObjectParameter("fechaFinal", fechaFinal) :
                new ObjectParameter("fechaFinal", typeof(System.DateTime));
    
            var ordenParameter = orden.HasValue ?
                new ObjectParameter("Orden", orden) :
                new ObjectParameter("Orden", typeof(int));
    
            var dineroInicialParameter = dineroInicial.HasValue ?
                new ObjectParameter("DineroInicial", dineroInicial) :
                new ObjectParameter("DineroInicial", typeof(long));
    
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_Jugadas_Insert", fechaInicialParameter, fechaFinalParameter, ordenParameter, dineroInicialParameter, simuladorIdParameter);
        }
    
        /// <summary>
        /// Returns Sp_Jugadas_Select_Result rows for one simulator id. A null id is sent as NULL
        /// rather than being rejected here.
        /// </summary>
        public virtual ObjectResult<Sp_Jugadas_Select_Result> Sp_Jugadas_Select(Nullable<int> simuladorId)
        {
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Jugadas_Select_Result>("Sp_Jugadas_Select", simuladorIdParameter);
        }
    
        /// <summary>
        /// Takes the same single input as Sp_Jugadas_Select but materializes
        /// Sp_Jugadas_SelectToTutor_Result. The two calls differ in the shape of the rows they
        /// return, not in what is sent.
        /// </summary>
        public virtual ObjectResult<Sp_Jugadas_SelectToTutor_Result> Sp_Jugadas_SelectToTutor(Nullable<int> simuladorId)
        {
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Jugadas_SelectToTutor_Result>("Sp_Jugadas_SelectToTutor", simuladorIdParameter);
        }
    
        /// <summary>
        /// Six values are sent by name, with fechaRegistro alongside simuladorId. Nullable dates,
        /// ints and the long each become NULL of their own type when absent. The int result is the
        /// row count reported by the provider.
        /// </summary>
        public virtual int Sp_Jugadas_Update(Nullable<System.DateTime> fechaInicial, Nullable<System.DateTime> fechaFinal, Nullable<System.DateTime> fechaRegistro, Nullable<int> simuladorId, Nullable<int> orden, Nullable<long> dineroInicial)
        {
            var fechaInicialParameter = fechaInicial.HasValue ?
                new ObjectParameter("FechaInicial", fechaInicial) :
                new ObjectParameter("FechaInicial", typeof(System.DateTime));
    
            var fechaFinalParameter = fechaFinal.HasValue ?
                new ObjectParameter("FechaFinal", fechaFinal) :
                new ObjectParameter("FechaFinal", typeof(System.DateTime));
    
            var fechaRegistroParameter = fechaRegistro.HasValue ?
                new ObjectParameter("FechaRegistro", fechaRegistro) :
                new ObjectParameter("FechaRegistro", typeof(System.DateTime));
    
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            var ordenParameter = orden.HasValue ?
                new ObjectParameter("Orden", orden) :
                new ObjectParameter("Orden", typeof(int));
    
            var dineroInicialParameter = dineroInicial.HasValue ?
                new ObjectParameter("DineroInicial", dineroInicial) :
                new ObjectParameter("DineroInicial", typeof(long));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_Jugadas_Update", fechaInicialParameter, fechaFinalParameter, fechaRegistroParameter, simuladorIdParameter, ordenParameter, dineroInicialParameter);
        }
    
        /// <summary>
        /// Both inputs are ints, sent as nomLista and idTipo exactly as this import names them. The
        /// rows come back as Sp_Lista_Factor_Result and are readable once.
        /// </summary>
        public virtual ObjectResult<Sp_Lista_Factor_Result> Sp_Lista_Factor(Nullable<int> nomLista, Nullable<int> idTipo)
        {
            var nomListaParameter = nomLista.HasValue ?
                new ObjectParameter("nomLista", nomLista) :
                new ObjectParameter("nomLista", typeof(int));
    
            var idTipoParameter = idTipo.HasValue ?
                new ObjectParameter("idTipo", idTipo) :
                new ObjectParameter("idTipo", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Lista_Factor_Result>("Sp_Lista_Factor", nomListaParameter, idTipoParameter);
        }
    
        /// <summary>
        /// cantidad and banco are passed through as given. For example, (10, null) sends cantidad =
        /// 10 and banco = NULL. The returned Sp_Preguntas_Select_Result rows are whatever the
        /// procedure selects for those values.
        /// </summary>
        public virtual ObjectResult<Sp_Preguntas_Select_Result> Sp_Preguntas_Select(Nullable<int> cantidad, string banco)
        {
            var cantidadParameter = cantidad.HasValue ?
                new ObjectParameter("cantidad", cantidad) :
                new ObjectParameter("cantidad", typeof(int));
    
            var bancoParameter = banco != null ?
                new ObjectParameter("banco", banco) :
                new ObjectParameter("banco", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Preguntas_Select_Result>("Sp_Preguntas_Select", cantidadParameter, bancoParameter);
        }
    
        /// <summary>
        /// empresaId is a string in this import, although other wrappers take an integer empresaId,
        /// so the CLR type must stay as declared here. All five values are sent as ordinary
        /// parameters and the procedure's results come back as strings, one per row.
        /// </summary>
        public virtual ObjectResult<string> Sp_Respuestas_Select(string empresaId, string campo, string tabla, Nullable<int> anio, string tipoAnalisis)
        {
            var empresaIdParameter = empresaId != null ?
                new ObjectParameter("empresaId", empresaId) :
                new ObjectParameter("empresaId", typeof(string));
    
            var campoParameter = campo != null ?
                new ObjectParameter("campo", campo) :
                new ObjectParameter("campo", typeof(string));
    
            var tablaParameter = tabla != null ?
                new ObjectParameter("tabla", tabla) :
                new ObjectParameter("tabla", typeof(string));
    
            var anioParameter = anio.HasValue ?
                new ObjectParameter("anio", anio) :
                new ObjectParameter("anio", typeof(int));
    
            var tipoAnalisisParameter = tipoAnalisis != null ?
                new ObjectParameter("tipoAnalisis", tipoAnalisis) :
                new ObjectParameter("tipoAnalisis", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_Respuestas_Select", empresaIdParameter, campoParameter, tablaParameter, anioParameter, tipoAnalisisParameter);
        }
    
        /// <summary>
        /// Sends a single IdRueda and returns Sp_Rueda_Rueda_SelectDiaHabil_Result rows. The
        /// doubled "Rueda_Rueda" in the name is the import name and has to be kept for the call to
        /// resolve.
        /// </summary>
        public virtual ObjectResult<Sp_Rueda_Rueda_SelectDiaHabil_Result> Sp_Rueda_Rueda_SelectDiaHabil(Nullable<int> idRueda)
        {
            var idRuedaParameter = idRueda.HasValue ?
                new ObjectParameter("IdRueda", idRueda) :
                new ObjectParameter("IdRueda", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Rueda_Rueda_SelectDiaHabil_Result>("Sp_Rueda_Rueda_SelectDiaHabil", idRuedaParameter);
        }
    
        /// <summary>
        /// Dates travel as DateTime and times of day as TimeSpan. For example, horaApertura = new
        /// TimeSpan(9, 0, 0) is sent as 09:00:00, while a null value sends NULL typed as TimeSpan.
        /// diasFestivos is one string and is passed unchanged.
        /// </summary>
        public virtual int Sp_Rueda_Update(Nullable<int> id, Nullable<int> numRueda, Nullable<System.DateTime> fechaApertura, Nullable<System.TimeSpan> horaApertura, Nullable<System.DateTime> fechaCierre, Nullable<System.TimeSpan> horaCierre, Nullable<decimal> capitalPortafolio, Nullable<bool> hasLarga, string diasFestivos, string modificadoPor)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            var numRuedaParameter = numRueda.HasValue ?
                new ObjectParameter("NumRueda", numRueda) :
                new ObjectParameter("NumRueda", typeof(int));
    
            var fechaAperturaParameter = fechaApertura.HasValue ?
                new ObjectParameter("FechaApertura", fechaApertura) :
                new ObjectParameter("FechaApertura", typeof(System.DateTime));
    
            var horaAperturaParameter = horaApertura.HasValue ?
                new ObjectParameter("HoraApertura", horaApertura) :
                new ObjectParameter("HoraApertura", typeof(System.TimeSpan));
    
            var fechaCierreParameter = fechaCierre.HasValue ?
                new ObjectParameter("FechaCierre", fechaCierre) :
                new ObjectParameter("FechaCierre", typeof(System.DateTime));
    
            var horaCierreParameter = horaCierre.HasValue ?
                new ObjectParameter("HoraCierre", horaCierre) :
                new ObjectParameter("HoraCierre", typeof(System.TimeSpan));
    
            var capitalPortafolioParameter = capitalPortafolio.HasValue ?
                new ObjectParameter("CapitalPortafolio", capitalPortafolio) :
                new ObjectParameter("CapitalPortafolio", typeof(decimal));
    
            // A bool? becomes a bool parameter when set. A null hasLarga is sent as NULL rather
            // than false, so the procedure can tell the two apart.
            var hasLargaParameter = hasLarga.HasValue ?
                new ObjectParameter("HasLarga", hasLarga) :
                new ObjectParameter("HasLarga", typeof(bool));
    
            var diasFestivosParameter = diasFestivos != null ?
                new ObjectParameter("DiasFestivos", diasFestivos) :
                new ObjectParameter("DiasFestivos", typeof(string));
    
            var modificadoPorParameter = modificadoPor != null ?
                new ObjectParameter("ModificadoPor", modificadoPor) :
                new ObjectParameter("ModificadoPor", typeof(string));
    
            // Ten parameters are matched to the import by name. The int returned is the
            // affected-row count, not the updated identifier.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_Rueda_Update", idParameter, numRuedaParameter, fechaAperturaParameter, horaAperturaParameter, fechaCierreParameter, horaCierreParameter, capitalPortafolioParameter, hasLargaParameter, diasFestivosParameter, modificadoPorParameter);
        }
    
        /// <summary>
        /// No input; the procedure's single-column result is read as nullable ints.
        /// FirstOrDefault() gives null if the procedure returns no row or a NULL value.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_SelectLastRueda()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_SelectLastRueda");
        }
    
        /// <summary>
        /// Sends only the simulator id and returns the affected-row count. No JSON is supplied by
        /// this method, unlike Sp_Admin_UpdJson above.
        /// </summary>
        public virtual int Sp_UpdJsonByDefault(Nullable<int> simuladorId)
        {
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_UpdJsonByDefault", simuladorIdParameter);
        }
    
        /// <summary>
        /// Three keys are sent: a string user id, an int simulator id and a string group. Any of
        /// them may be NULL at the store if passed as null, and the return value is the reported
        /// row count.
        /// </summary>
        public virtual int Sp_User_DeleteSimulacion(string idUsuario, Nullable<int> idSimulador, string grupo)
        {
            var idUsuarioParameter = idUsuario != null ?
                new ObjectParameter("IdUsuario", idUsuario) :
                new ObjectParameter("IdUsuario", typeof(string));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var grupoParameter = grupo != null ?
                new ObjectParameter("Grupo", grupo) :
                new ObjectParameter("Grupo", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_User_DeleteSimulacion", idUsuarioParameter, idSimuladorParameter, grupoParameter);
        }
    
        /// <summary>
        /// Nine values are sent by name, with grupal and simulacionPrueba as nullable bools that
        /// become NULL rather than false when absent. The procedure's results come back as strings,
        /// one per row, read once.
        /// </summary>
        public virtual ObjectResult<string> Sp_User_InsertSimulacion(string json, string usuario, Nullable<int> pasoId, string grupo, Nullable<int> simuladorId, string subGrupo, Nullable<bool> grupal, Nullable<bool> simulacionPrueba, Nullable<System.DateTime> fechaCreacion)
        {
            var jsonParameter = json != null ?
                new ObjectParameter("Json", json) :
                new ObjectParameter("Json", typeof(string));
    
            var usuarioParameter = usuario != null ?
                new ObjectParameter("Usuario", usuario) :
                new ObjectParameter("Usuario", typeof(string));
    
            var pasoIdParameter = pasoId.HasValue ?
                new ObjectParameter("PasoId", pasoId) :
                new ObjectParameter("PasoId", typeof(int));
    
            var grupoParameter = grupo != null ?
                new ObjectParameter("Grupo", grupo) :
                new ObjectParameter("Grupo", typeof(string));
    
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            var subGrupoParameter = subGrupo != null ?
                new ObjectParameter("SubGrupo", subGrupo) :
                new ObjectParameter("SubGrupo", typeof(string));
    
            var grupalParameter = grupal.HasValue ?
                new ObjectParameter("Grupal", grupal) :
                new ObjectParameter("Grupal", typeof(bool));
    
            var simulacionPruebaParameter = simulacionPrueba.HasValue ?
                new ObjectParameter("SimulacionPrueba", simulacionPrueba) :
                new ObjectParameter("SimulacionPrueba", typeof(bool));
    
            var fechaCreacionParameter = fechaCreacion.HasValue ?
                new ObjectParameter("FechaCreacion", fechaCreacion) :
                new ObjectParameter("FechaCreacion", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_User_InsertSimulacion", jsonParameter, usuarioParameter, pasoIdParameter, grupoParameter, simuladorIdParameter, subGrupoParameter, grupalParameter, simulacionPruebaParameter, fechaCreacionParameter);
        }
    
        /// <summary>
        /// Looks up by a single Id and returns Sp_User_SelectJsonByIdSimulador_Result rows. A null
        /// id is sent as NULL typed as int.
        /// </summary>
        public virtual ObjectResult<Sp_User_SelectJsonByIdSimulador_Result> Sp_User_SelectJsonByIdSimulador(Nullable<int> id)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_User_SelectJsonByIdSimulador_Result>("Sp_User_SelectJsonByIdSimulador", idParameter);
        }
    
        /// <summary>
        /// Two integer keys, IdPaso and IdSimulador, are sent by name. The result rows have type
        /// Sp_User_SelectPaso_Result.
        /// </summary>
        public virtual ObjectResult<Sp_User_SelectPaso_Result> Sp_User_SelectPaso(Nullable<int> idPaso, Nullable<int> idSimulador)
        {
            var idPasoParameter = idPaso.HasValue ?
                new ObjectParameter("IdPaso", idPaso) :
                new ObjectParameter("IdPaso", typeof(int));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_User_SelectPaso_Result>("Sp_User_SelectPaso", idPasoParameter, idSimuladorParameter);
        }
    
        /// <summary>
        /// Sends SimuladorId only and returns Sp_User_SelectPasosSimulador_Result rows, one per row
        /// produced by the procedure.
        /// </summary>
        public virtual ObjectResult<Sp_User_SelectPasosSimulador_Result> Sp_User_SelectPasosSimulador(Nullable<int> simuladorId)
        {
            var simuladorIdParameter = simuladorId.HasValue ?
                new ObjectParameter("SimuladorId", simuladorId) :
                new ObjectParameter("SimuladorId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_User_SelectPasosSimulador_Result>("Sp_User_SelectPasosSimulador", simuladorIdParameter);
        }
    
        /// <summary>
        /// The four inputs mix int, string and bool. For example, (4, "u1", null, true) sends
        /// IdSeccion as NULL typed as string and Grupal as true.
        /// </summary>
        public virtual ObjectResult<Sp_User_SelectSimulacion_Result> Sp_User_SelectSimulacion(Nullable<int> idSimulador, string idUser, string idSeccion, Nullable<bool> grupal)
        {
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var idUserParameter = idUser != null ?
                new ObjectParameter("IdUser", idUser) :
                new ObjectParameter("IdUser", typeof(string));
    
            var idSeccionParameter = idSeccion != null ?
                new ObjectParameter("IdSeccion", idSeccion) :
                new ObjectParameter("IdSeccion", typeof(string));
    
            var grupalParameter = grupal.HasValue ?
                new ObjectParameter("Grupal", grupal) :
                new ObjectParameter("Grupal", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_User_SelectSimulacion_Result>("Sp_User_SelectSimulacion", idSimuladorParameter, idUserParameter, idSeccionParameter, grupalParameter);
        }
    
        /// <summary>
        /// Takes exactly the same inputs as Sp_User_SelectSimulacion but materializes
        /// Sp_User_SelectSimulacion_date_Result. Switching between the two changes the row type,
        /// not the parameters sent.
        /// </summary>
        public virtual ObjectResult<Sp_User_SelectSimulacion_date_Result> Sp_User_SelectSimulacion_date(Nullable<int> idSimulador, string idUser, string idSeccion, Nullable<bool> grupal)
        {
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var idUserParameter = idUser != null ?
                new ObjectParameter("IdUser", idUser) :
                new ObjectParameter("IdUser", typeof(string));
    
            var idSeccionParameter = idSeccion != null ?
                new ObjectParameter("IdSeccion", idSeccion) :
                new ObjectParameter("IdSeccion", typeof(string));
    
            var grupalParameter = grupal.HasValue ?
                new ObjectParameter("Grupal", grupal) :
                new ObjectParameter("Grupal", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_User_SelectSimulacion_date_Result>("Sp_User_SelectSimulacion_date", idSimuladorParameter, idUserParameter, idSeccionParameter, grupalParameter);
        }
    
        /// <summary>
        /// Sends six values, including a nullable fechaActualizacion that becomes NULL if not
        /// given. Returns the affected-row count reported for the update.
        /// </summary>
        public virtual int Sp_User_UpdateSimulacion(string idUsuario, string json, Nullable<int> idSimulador, string idSeccion, Nullable<int> idPaso, Nullable<System.DateTime> fechaActualizacion)
        {
            var idUsuarioParameter = idUsuario != null ?
                new ObjectParameter("IdUsuario", idUsuario) :
                new ObjectParameter("IdUsuario", typeof(string));
    
            var jsonParameter = json != null ?
                new ObjectParameter("Json", json) :
                new ObjectParameter("Json", typeof(string));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var idSeccionParameter = idSeccion != null ?
                new ObjectParameter("IdSeccion", idSeccion) :
                new ObjectParameter("IdSeccion", typeof(string));
    
            var idPasoParameter = idPaso.HasValue ?
                new ObjectParameter("IdPaso", idPaso) :
                new ObjectParameter("IdPaso", typeof(int));
    
            var fechaActualizacionParameter = fechaActualizacion.HasValue ?
                new ObjectParameter("FechaActualizacion", fechaActualizacion) :
                new ObjectParameter("FechaActualizacion", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_User_UpdateSimulacion", idUsuarioParameter, jsonParameter, idSimuladorParameter, idSeccionParameter, idPasoParameter, fechaActualizacionParameter);
        }
    
        /// <summary>
        /// Sends one Id and returns Sp_VarEconomica_Select_Result rows readable once.
        /// </summary>
        public virtual ObjectResult<Sp_VarEconomica_Select_Result> Sp_VarEconomica_Select(Nullable<int> id)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_VarEconomica_Select_Result>("Sp_VarEconomica_Select", idParameter);
        }
    
        /// <summary>
        /// The five period values are doubles. A null period is sent as NULL typed as double, which
        /// differs from sending 0.0, so a caller clearing a value must pass null explicitly. The
        /// int result is the row count.
        /// </summary>
        public virtual int Sp_VarEconomica_Update(Nullable<int> id, Nullable<double> periodo1, Nullable<double> periodo2, Nullable<double> periodo3, Nullable<double> periodo4, Nullable<double> periodo5, Nullable<System.DateTime> modificadoEn, string modificadoPor)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            var periodo1Parameter = periodo1.HasValue ?
                new ObjectParameter("Periodo1", periodo1) :
                new ObjectParameter("Periodo1", typeof(double));
    
            var periodo2Parameter = periodo2.HasValue ?
                new ObjectParameter("Periodo2", periodo2) :
                new ObjectParameter("Periodo2", typeof(double));
    
            var periodo3Parameter = periodo3.HasValue ?
                new ObjectParameter("Periodo3", periodo3) :
                new ObjectParameter("Periodo3", typeof(double));
    
            var periodo4Parameter = periodo4.HasValue ?
                new ObjectParameter("Periodo4", periodo4) :
                new ObjectParameter("Periodo4", typeof(double));
    
            var periodo5Parameter = periodo5.HasValue ?
                new ObjectParameter("Periodo5", periodo5) :
                new ObjectParameter("Periodo5", typeof(double));
    
            var modificadoEnParameter = modificadoEn.HasValue ?
                new ObjectParameter("ModificadoEn", modificadoEn) :
                new ObjectParameter("ModificadoEn", typeof(System.DateTime));
    
            var modificadoPorParameter = modificadoPor != null ?
                new ObjectParameter("ModificadoPor", modificadoPor) :
                new ObjectParameter("ModificadoPor", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_VarEconomica_Update", idParameter, periodo1Parameter, periodo2Parameter, periodo3Parameter, periodo4Parameter, periodo5Parameter, modificadoEnParameter, modificadoPorParameter);
        }
    
        /// <summary>
        /// This delete returns strings from the procedure instead of a row count. Whatever the
        /// procedure selects is read as one string per row.
        /// </summary>
        public virtual ObjectResult<string> Sp_Rueda_Delete(Nullable<int> idRueda)
        {
            var idRuedaParameter = idRueda.HasValue ?
                new ObjectParameter("IdRueda", idRueda) :
                new ObjectParameter("IdRueda", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_Rueda_Delete", idRuedaParameter);
        }
    
        /// <summary>
        /// Sends IdRueda and returns Sp_CargueRueda_ReportCargue_Result rows. The reader is open
        /// until the result is fully read or disposed.
        /// </summary>
        public virtual ObjectResult<Sp_CargueRueda_ReportCargue_Result> Sp_CargueRueda_ReportCargue(Nullable<int> idRueda)
        {
            var idRuedaParameter = idRueda.HasValue ?
                new ObjectParameter("IdRueda", idRueda) :
                new ObjectParameter("IdRueda", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_CargueRueda_ReportCargue_Result>("Sp_CargueRueda_ReportCargue", idRuedaParameter);
        }
    
        /// <summary>
        /// Seven values are sent, with dineroInicial as a decimal and estado as a nullable bool
        /// that becomes NULL when absent. The procedure's results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_JugadaGrupo_Create(Nullable<int> idJugadaFk, string idGrupo, Nullable<System.DateTime> fechaInicio, Nullable<System.DateTime> fechaFin, Nullable<bool> estado, Nullable<decimal> dineroInicial, string creadoPor)
        {
            var idJugadaFkParameter = idJugadaFk.HasValue ?
                new ObjectParameter("IdJugadaFk", idJugadaFk) :
                new ObjectParameter("IdJugadaFk", typeof(int));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var fechaInicioParameter = fechaInicio.HasValue ?
                new ObjectParameter("FechaInicio", fechaInicio) :
                new ObjectParameter("FechaInicio", typeof(System.DateTime));
    
            var fechaFinParameter = fechaFin.HasValue ?
                new ObjectParameter("FechaFin", fechaFin) :
                new ObjectParameter("FechaFin", typeof(System.DateTime));
    
            var estadoParameter = estado.HasValue ?
                new ObjectParameter("Estado", estado) :
                new ObjectParameter("Estado", typeof(bool));
    
            var dineroInicialParameter = dineroInicial.HasValue ?
                new ObjectParameter("DineroInicial", dineroInicial) :
                new ObjectParameter("DineroInicial", typeof(decimal));
    
            var creadoPorParameter = creadoPor != null ?
                new ObjectParameter("CreadoPor", creadoPor) :
                new ObjectParameter("CreadoPor", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_JugadaGrupo_Create", idJugadaFkParameter, idGrupoParameter, fechaInicioParameter, fechaFinParameter, estadoParameter, dineroInicialParameter, creadoPorParameter);
        }
    
        /// <summary>
        /// The single key is named IdJugadaGrupo in this import, unlike the plain Id used by the
        /// other delete wrappers. The procedure's results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_JugadaGrupo_Delete(Nullable<int> idJugadaGrupo)
        {
            var idJugadaGrupoParameter = idJugadaGrupo.HasValue ?
                new ObjectParameter("IdJugadaGrupo", idJugadaGrupo) :
                new ObjectParameter("IdJugadaGrupo", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_JugadaGrupo_Delete", idJugadaGrupoParameter);
        }
    
        /// <summary>
        /// Filters by a string IdGrupo. Passing null sends NULL, not an empty string, and any rows
        /// come back as Sp_JugadaGrupo_Select_Result.
        /// </summary>
        public virtual ObjectResult<Sp_JugadaGrupo_Select_Result> Sp_JugadaGrupo_Select(string idGrupo)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_JugadaGrupo_Select_Result>("Sp_JugadaGrupo_Select", idGrupoParameter);
        }
    
        /// <summary>
        /// The parameter list mirrors Sp_JugadaGrupo_Create, but with Id in place of IdJugadaFk and
        /// ModificadoPor in place of CreadoPor. The procedure's results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_JugadaGrupo_Update(Nullable<int> id, string idGrupo, Nullable<System.DateTime> fechaInicio, Nullable<System.DateTime> fechaFin, Nullable<bool> estado, Nullable<decimal> dineroInicial, string modificadoPor)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var fechaInicioParameter = fechaInicio.HasValue ?
                new ObjectParameter("FechaInicio", fechaInicio) :
                new ObjectParameter("FechaInicio", typeof(System.DateTime));
    
            var fechaFinParameter = fechaFin.HasValue ?
                new ObjectParameter("FechaFin", fechaFin) :
                new ObjectParameter("FechaFin", typeof(System.DateTime));
    
            var estadoParameter = estado.HasValue ?
                new ObjectParameter("Estado", estado) :
                new ObjectParameter("Estado", typeof(bool));
    
            var dineroInicialParameter = dineroInicial.HasValue ?
                new ObjectParameter("DineroInicial", dineroInicial) :
                new ObjectParameter("DineroInicial", typeof(decimal));
    
            var modificadoPorParameter = modificadoPor != null ?
                new ObjectParameter("ModificadoPor", modificadoPor) :
                new ObjectParameter("ModificadoPor", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_JugadaGrupo_Update", idParameter, idGrupoParameter, fechaInicioParameter, fechaFinParameter, estadoParameter, dineroInicialParameter, modificadoPorParameter);
        }
    
        /// <summary>
        /// The integer Option is sent alongside two ids. How each Option value changes the query is
        /// decided inside the procedure, so a new value must be handled there before it is used
        /// here.
        /// </summary>
        public virtual ObjectResult<Sp_CargueRueda_Select_Result> Sp_CargueRueda_Select(Nullable<int> option, Nullable<int> idRueda, Nullable<int> idCargue)
        {
            var optionParameter = option.HasValue ?
                new ObjectParameter("Option", option) :
                new ObjectParameter("Option", typeof(int));
    
            var idRuedaParameter = idRueda.HasValue ?
                new ObjectParameter("IdRueda", idRueda) :
                new ObjectParameter("IdRueda", typeof(int));
    
            var idCargueParameter = idCargue.HasValue ?
                new ObjectParameter("IdCargue", idCargue) :
                new ObjectParameter("IdCargue", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_CargueRueda_Select_Result>("Sp_CargueRueda_Select", optionParameter, idRuedaParameter, idCargueParameter);
        }
    
        /// <summary>
        /// JSON text is sent as a plain string under JsonData, with no parsing or validation here.
        /// The procedure's results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_EstructuJsonGrupo_Create(Nullable<int> idEstructuraFk, string idGrupo, string jsonData, string creadoPor)
        {
            var idEstructuraFkParameter = idEstructuraFk.HasValue ?
                new ObjectParameter("IdEstructuraFk", idEstructuraFk) :
                new ObjectParameter("IdEstructuraFk", typeof(int));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var jsonDataParameter = jsonData != null ?
                new ObjectParameter("JsonData", jsonData) :
                new ObjectParameter("JsonData", typeof(string));
    
            var creadoPorParameter = creadoPor != null ?
                new ObjectParameter("CreadoPor", creadoPor) :
                new ObjectParameter("CreadoPor", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_EstructuJsonGrupo_Create", idEstructuraFkParameter, idGrupoParameter, jsonDataParameter, creadoPorParameter);
        }
    
        /// <summary>
        /// Sends a single Id and reads the procedure's results as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_EstructuJsonGrupo_Delete(Nullable<int> id)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_EstructuJsonGrupo_Delete", idParameter);
        }
    
        /// <summary>
        /// Sends the row id plus the same fields as Create, with ActualizadoPor naming the editor.
        /// The procedure's results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_EstructuJsonGrupo_Update(Nullable<int> id, Nullable<int> idEstructuraFk, string idGrupo, string jsonData, string actualizadoPor)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            var idEstructuraFkParameter = idEstructuraFk.HasValue ?
                new ObjectParameter("IdEstructuraFk", idEstructuraFk) :
                new ObjectParameter("IdEstructuraFk", typeof(int));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var jsonDataParameter = jsonData != null ?
                new ObjectParameter("JsonData", jsonData) :
                new ObjectParameter("JsonData", typeof(string));
    
            var actualizadoPorParameter = actualizadoPor != null ?
                new ObjectParameter("ActualizadoPor", actualizadoPor) :
                new ObjectParameter("ActualizadoPor", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_EstructuJsonGrupo_Update", idParameter, idEstructuraFkParameter, idGrupoParameter, jsonDataParameter, actualizadoPorParameter);
        }
    
        /// <summary>
        /// The three filters are independent. Any null one is sent as NULL of its own type, for
        /// example Tutor as NULL typed as string.
        /// </summary>
        public virtual ObjectResult<Sp_EstructuJsonGrupo_Select_Result> Sp_EstructuJsonGrupo_Select(string idGrupo, Nullable<int> idSimulador, string tutor)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var tutorParameter = tutor != null ?
                new ObjectParameter("Tutor", tutor) :
                new ObjectParameter("Tutor", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_EstructuJsonGrupo_Select_Result>("Sp_EstructuJsonGrupo_Select", idGrupoParameter, idSimuladorParameter, tutorParameter);
        }
    
        /// <summary>
        /// The key parameter is named IdPk_Carge, the exact name this import declares, and binding
        /// depends on it. Like Sp_CargueRueda_Insert, this returns nullable ints rather than a row
        /// count.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_CargueRueda_Update(Nullable<int> idPk_Carge, string nemotecnico, Nullable<decimal> valorCierre, Nullable<int> idRuedaFk, Nullable<int> idCargue, string creadoPor, Nullable<int> numeroRueda)
        {
            var idPk_CargeParameter = idPk_Carge.HasValue ?
                new ObjectParameter("IdPk_Carge", idPk_Carge) :
                new ObjectParameter("IdPk_Carge", typeof(int));
    
            var nemotecnicoParameter = nemotecnico != null ?
                new ObjectParameter("Nemotecnico", nemotecnico) :
                new ObjectParameter("Nemotecnico", typeof(string));
    
            var valorCierreParameter = valorCierre.HasValue ?
                new ObjectParameter("ValorCierre", valorCierre) :
                new ObjectParameter("ValorCierre", typeof(decimal));
    
            var idRuedaFkParameter = idRuedaFk.HasValue ?
                new ObjectParameter("IdRuedaFk", idRuedaFk) :
                new ObjectParameter("IdRuedaFk", typeof(int));
    
            var idCargueParameter = idCargue.HasValue ?
                new ObjectParameter("IdCargue", idCargue) :
                new ObjectParameter("IdCargue", typeof(int));
    
            var creadoPorParameter = creadoPor != null ?
                new ObjectParameter("CreadoPor", creadoPor) :
                new ObjectParameter("CreadoPor", typeof(string));
    
            var numeroRuedaParameter = numeroRueda.HasValue ?
                new ObjectParameter("NumeroRueda", numeroRueda) :
                new ObjectParameter("NumeroRueda", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_CargueRueda_Update", idPk_CargeParameter, nemotecnicoParameter, valorCierreParameter, idRuedaFkParameter, idCargueParameter, creadoPorParameter, numeroRuedaParameter);
        }
    
        /// <summary>
        /// Sends the jugada Id and reads the procedure's results as strings; no row count is
        /// returned.
        /// </summary>
        public virtual ObjectResult<string> Sp_Jugada_Delete(Nullable<int> id)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_Jugada_Delete", idParameter);
        }
    
        /// <summary>
        /// Sends IdSimulador and Orden; a null Orden arrives as NULL typed as int. The procedure's
        /// results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_Jugada_Insert(Nullable<int> idSimulador, Nullable<int> orden)
        {
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var ordenParameter = orden.HasValue ?
                new ObjectParameter("Orden", orden) :
                new ObjectParameter("Orden", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_Jugada_Insert", idSimuladorParameter, ordenParameter);
        }
    
        /// <summary>
        /// Returns Sp_Jugada_SelectByIdSimulador_Result rows for one simulator. A null id is passed
        /// through as NULL.
        /// </summary>
        public virtual ObjectResult<Sp_Jugada_SelectByIdSimulador_Result> Sp_Jugada_SelectByIdSimulador(Nullable<int> idSimulador)
        {
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Jugada_SelectByIdSimulador_Result>("Sp_Jugada_SelectByIdSimulador", idSimuladorParameter);
        }
    
        /// <summary>
        /// Three integer values are sent by name, so the differing order here compared with
        /// Sp_Jugada_Insert does not affect binding. The procedure's results come back as strings.
        /// </summary>
        public virtual ObjectResult<string> Sp_Jugada_Update(Nullable<int> id, Nullable<int> orden, Nullable<int> idSimulador)
        {
            var idParameter = id.HasValue ?
                new ObjectParameter("Id", id) :
                new ObjectParameter("Id", typeof(int));
    
            var ordenParameter = orden.HasValue ?
                new ObjectParameter("Orden", orden) :
                new ObjectParameter("Orden", typeof(int));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("Sp_Jugada_Update", idParameter, ordenParameter, idSimuladorParameter);
        }
    
        /// <summary>
        /// Takes the same schedule fields as Sp_Rueda_Update plus Sis_CreadoPor and IdGrupo, but no
        /// Id. It returns nullable ints instead of a row count; FirstOrDefault() reads the first
        /// one, or null if there is none.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_Rueda_Create(Nullable<int> numRueda, Nullable<System.DateTime> fechaApertura, Nullable<System.TimeSpan> horaApertura, Nullable<System.DateTime> fechaCierre, Nullable<System.TimeSpan> horaCierre, Nullable<decimal> capitalPortafolio, Nullable<bool> hasLarga, string diasFestivos, string sis_CreadoPor, string idGrupo)
        {
            var numRuedaParameter = numRueda.HasValue ?
                new ObjectParameter("NumRueda", numRueda) :
                new ObjectParameter("NumRueda", typeof(int));
    
            var fechaAperturaParameter = fechaApertura.HasValue ?
                new ObjectParameter("FechaApertura", fechaApertura) :
                new ObjectParameter("FechaApertura", typeof(System.DateTime));
    
            var horaAperturaParameter = horaApertura.HasValue ?
                new ObjectParameter("HoraApertura", horaApertura) :
                new ObjectParameter("HoraApertura", typeof(System.TimeSpan));
    
            var fechaCierreParameter = fechaCierre.HasValue ?
                new ObjectParameter("FechaCierre", fechaCierre) :
                new ObjectParameter("FechaCierre", typeof(System.DateTime));
    
            var horaCierreParameter = horaCierre.HasValue ?
                new ObjectParameter("HoraCierre", horaCierre) :
                new ObjectParameter("HoraCierre", typeof(System.TimeSpan));
    
            var capitalPortafolioParameter = capitalPortafolio.HasValue ?
                new ObjectParameter("CapitalPortafolio", capitalPortafolio) :
                new ObjectParameter("CapitalPortafolio", typeof(decimal));
    
            var hasLargaParameter = hasLarga.HasValue ?
                new ObjectParameter("HasLarga", hasLarga) :
                new ObjectParameter("HasLarga", typeof(bool));
    
            var diasFestivosParameter = diasFestivos != null ?
                new ObjectParameter("DiasFestivos", diasFestivos) :
                new ObjectParameter("DiasFestivos", typeof(string));
    
            var sis_CreadoPorParameter = sis_CreadoPor != null ?
                new ObjectParameter("Sis_CreadoPor", sis_CreadoPor) :
                new ObjectParameter("Sis_CreadoPor", typeof(string));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_Rueda_Create", numRuedaParameter, fechaAperturaParameter, horaAperturaParameter, fechaCierreParameter, horaCierreParameter, capitalPortafolioParameter, hasLargaParameter, diasFestivosParameter, sis_CreadoPorParameter, idGrupoParameter);
        }
    
        /// <summary>
        /// A null hasTutor is sent as NULL typed as bool, which is distinct from false. The rows
        /// come back as Sp_Rueda_SelectToEstudiante_Result.
        /// </summary>
        public virtual ObjectResult<Sp_Rueda_SelectToEstudiante_Result> Sp_Rueda_SelectToEstudiante(string idGrupo, Nullable<bool> hasTutor)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var hasTutorParameter = hasTutor.HasValue ?
                new ObjectParameter("HasTutor", hasTutor) :
                new ObjectParameter("HasTutor", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Rueda_SelectToEstudiante_Result>("Sp_Rueda_SelectToEstudiante", idGrupoParameter, hasTutorParameter);
        }
    
        /// <summary>
        /// Sends IdGrupo and reads nullable ints. An empty result and a NULL value both surface as
        /// null through FirstOrDefault().
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_CargueRueda_SelectIdCargue(string idGrupo)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_CargueRueda_SelectIdCargue", idGrupoParameter);
        }
    
        /// <summary>
        /// Writes a log entry through the procedure with six inputs, each sent as NULL when null.
        /// The returned int is only the reported row count.
        /// </summary>
        public virtual int SCISP_InsertLogSimuladores(string user, string userGroup, Nullable<int> idSimulador, string message, string stackTrace, string inner)
        {
            var userParameter = user != null ?
                new ObjectParameter("User", user) :
                new ObjectParameter("User", typeof(string));
    
            var userGroupParameter = userGroup != null ?
                new ObjectParameter("UserGroup", userGroup) :
                new ObjectParameter("UserGroup", typeof(string));
    
            // Only the simulator id is numeric; the other five log fields are free-text strings
            // passed unchanged, so long stack traces reach the store at full length.
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var messageParameter = message != null ?
                new ObjectParameter("Message", message) :
                new ObjectParameter("Message", typeof(string));
    
            var stackTraceParameter = stackTrace != null ?
                new ObjectParameter("StackTrace", stackTrace) :
                new ObjectParameter("StackTrace", typeof(string));
    
            var innerParameter = inner != null ?
                new ObjectParameter("Inner", inner) :
                new ObjectParameter("Inner", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SCISP_InsertLogSimuladores", userParameter, userGroupParameter, idSimuladorParameter, messageParameter, stackTraceParameter, innerParameter);
        }
    
        /// <summary>
        /// Sends IdGrupo and IdSimulador and returns a sequence of nullable ints, which may contain
        /// several values; ToList() collects them all.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_User_SelectPasoIds_Grupo(string idGrupo, Nullable<int> idSimulador)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_User_SelectPasoIds_Grupo", idGrupoParameter, idSimuladorParameter);
        }
    
        /// <summary>
        /// The parameter is named idSimulador with a lower-case first letter, as this import
        /// declares it. The result is read as nullable ints.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_Jugadas_ObtenerTotal(Nullable<int> idSimulador)
        {
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("idSimulador", idSimulador) :
                new ObjectParameter("idSimulador", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_Jugadas_ObtenerTotal", idSimuladorParameter);
        }
    
        /// <summary>
        /// Same input and result shape as Sp_Jugadas_ObtenerTotal, but it calls a different
        /// procedure, so the two cannot be substituted for each other.
        /// </summary>
        public virtual ObjectResult<Nullable<int>> Sp_Jugadas_CantidadJugadas(Nullable<int> idSimulador)
        {
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("idSimulador", idSimulador) :
                new ObjectParameter("idSimulador", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("Sp_Jugadas_CantidadJugadas", idSimuladorParameter);
        }
    
        /// <summary>
        /// Extends the log call above with Json and Error fields, giving eight inputs, each sent as
        /// NULL when null. The return value is the reported row count.
        /// </summary>
        public virtual int Sp_InsertLogSimuladores(string user, string userGroup, Nullable<int> idSimulador, string json, string error, string message, string stackTrace, string inner)
        {
            var userParameter = user != null ?
                new ObjectParameter("User", user) :
                new ObjectParameter("User", typeof(string));
    
            var userGroupParameter = userGroup != null ?
                new ObjectParameter("UserGroup", userGroup) :
                new ObjectParameter("UserGroup", typeof(string));
    
            var idSimuladorParameter = idSimulador.HasValue ?
                new ObjectParameter("IdSimulador", idSimulador) :
                new ObjectParameter("IdSimulador", typeof(int));
    
            var jsonParameter = json != null ?
                new ObjectParameter("Json", json) :
                new ObjectParameter("Json", typeof(string));
    
            var errorParameter = error != null ?
                new ObjectParameter("Error", error) :
                new ObjectParameter("Error", typeof(string));
    
            var messageParameter = message != null ?
                new ObjectParameter("Message", message) :
                new ObjectParameter("Message", typeof(string));
    
            var stackTraceParameter = stackTrace != null ?
                new ObjectParameter("StackTrace", stackTrace) :
                new ObjectParameter("StackTrace", typeof(string));
    
            var innerParameter = inner != null ?
                new ObjectParameter("Inner", inner) :
                new ObjectParameter("Inner", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Sp_InsertLogSimuladores", userParameter, userGroupParameter, idSimuladorParameter, jsonParameter, errorParameter, messageParameter, stackTraceParameter, innerParameter);
        }
    
        /// <summary>
        /// Filters by IdGrupo and an optional HasLarga flag. A null flag is sent as NULL rather
        /// than false. Rows come back as Sp_Rueda_Select_Result.
        /// </summary>
        public virtual ObjectResult<Sp_Rueda_Select_Result> Sp_Rueda_Select(string idGrupo, Nullable<bool> hasLarga)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var hasLargaParameter = hasLarga.HasValue ?
                new ObjectParameter("HasLarga", hasLarga) :
                new ObjectParameter("HasLarga", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Rueda_Select_Result>("Sp_Rueda_Select", idGrupoParameter, hasLargaParameter);
        }
    
        /// <summary>
        /// Sends IdGrupo only and returns SP_ValidaRuedaInicial_Result rows. The upper-case SP
        /// prefix is part of the import name and must be kept exactly.
        /// </summary>
        public virtual ObjectResult<SP_ValidaRuedaInicial_Result> SP_ValidaRuedaInicial(string idGrupo)
        {
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_ValidaRuedaInicial_Result>("SP_ValidaRuedaInicial", idGrupoParameter);
        }
    
        /// <summary>
        /// The integer Option, the ID and an optional Error text are sent to one procedure. The
        /// effect of each Option value is defined in the store, and rows come back as
        /// SP_Email_Notificaciones_Result.
        /// </summary>
        public virtual ObjectResult<SP_Email_Notificaciones_Result> SP_Email_Notificaciones(Nullable<int> option, Nullable<int> iD, string error)
        {
            var optionParameter = option.HasValue ?
                new ObjectParameter("Option", option) :
                new ObjectParameter("Option", typeof(int));
    
            // The parameter name is ID, entirely upper-case, matching this import; it is built
            // from the argument iD.
            var iDParameter = iD.HasValue ?
                new ObjectParameter("ID", iD) :
                new ObjectParameter("ID", typeof(int));
    
            var errorParameter = error != null ?
                new ObjectParameter("Error", error) :
                new ObjectParameter("Error", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Email_Notificaciones_Result>("SP_Email_Notificaciones", optionParameter, iDParameter, errorParameter);
        }
    
        /// <summary>
        /// emailFrom is an int while emailTo, CC and CCO are strings, each passed unchanged. A null
        /// isHTML is sent as NULL rather than false. The int result is the reported row count.
        /// </summary>
        public virtual int SP_Insert_Notificacion(Nullable<int> emailFrom, string emailTo, string cC, string cCO, string subjectMail, string body, Nullable<bool> isHTML, string attached, string createdBy)
        {
            var emailFromParameter = emailFrom.HasValue ?
                new ObjectParameter("EmailFrom", emailFrom) :
                new ObjectParameter("EmailFrom", typeof(int));
    
            var emailToParameter = emailTo != null ?
                new ObjectParameter("EmailTo", emailTo) :
                new ObjectParameter("EmailTo", typeof(string));
    
            // The CC and CCO parameters keep their upper-case names, while the method arguments
            // are cC and cCO.
            var cCParameter = cC != null ?
                new ObjectParameter("CC", cC) :
                new ObjectParameter("CC", typeof(string));
    
            var cCOParameter = cCO != null ?
                new ObjectParameter("CCO", cCO) :
                new ObjectParameter("CCO", typeof(string));
    
            var subjectMailParameter = subjectMail != null ?
                new ObjectParameter("SubjectMail", subjectMail) :
                new ObjectParameter("SubjectMail", typeof(string));
    
            var bodyParameter = body != null ?
                new ObjectParameter("Body", body) :
                new ObjectParameter("Body", typeof(string));
    
            var isHTMLParameter = isHTML.HasValue ?
                new ObjectParameter("IsHTML", isHTML) :
                new ObjectParameter("IsHTML", typeof(bool));
    
            var attachedParameter = attached != null ?
                new ObjectParameter("Attached", attached) :
                new ObjectParameter("Attached", typeof(string));
    
            var createdByParameter = createdBy != null ?
                new ObjectParameter("CreatedBy", createdBy) :
                new ObjectParameter("CreatedBy", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Insert_Notificacion", emailFromParameter, emailToParameter, cCParameter, cCOParameter, subjectMailParameter, bodyParameter, isHTMLParameter, attachedParameter, createdByParameter);
        }
    
        /// <summary>
        /// Besides the integer Opcion, every input is a string, including Calificacion, so any
        /// number-formatting choice is made by the caller before this call. Rows come back as
        /// SP_Calificaciones_Result.
        /// </summary>
        public virtual ObjectResult<SP_Calificaciones_Result> SP_Calificaciones(Nullable<int> opcion, string id_Estudiante, string id_Grupo, string subgrupo, string calificacion)
        {
            var opcionParameter = opcion.HasValue ?
                new ObjectParameter("Opcion", opcion) :
                new ObjectParameter("Opcion", typeof(int));
    
            var id_EstudianteParameter = id_Estudiante != null ?
                new ObjectParameter("Id_Estudiante", id_Estudiante) :
                new ObjectParameter("Id_Estudiante", typeof(string));
    
            var id_GrupoParameter = id_Grupo != null ?
                new ObjectParameter("Id_Grupo", id_Grupo) :
                new ObjectParameter("Id_Grupo", typeof(string));
    
            var subgrupoParameter = subgrupo != null ?
                new ObjectParameter("Subgrupo", subgrupo) :
                new ObjectParameter("Subgrupo", typeof(string));
    
            var calificacionParameter = calificacion != null ?
                new ObjectParameter("Calificacion", calificacion) :
                new ObjectParameter("Calificacion", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Calificaciones_Result>("SP_Calificaciones", opcionParameter, id_EstudianteParameter, id_GrupoParameter, subgrupoParameter, calificacionParameter);
        }
    
        /// <summary>
        /// Opcion, Id_Simulador and Nivel are ints and Pregunta and Creado_Por are strings, all
        /// sent under their underscore names. The results are SP_Preguntas_Result rows, a different
        /// type from Sp_Preguntas_Select_Result above.
        /// </summary>
        public virtual ObjectResult<SP_Preguntas_Result> SP_Preguntas(Nullable<int> opcion, Nullable<int> id_Simulador, Nullable<int> nivel, string pregunta, string creado_Por)
        {
            var opcionParameter = opcion.HasValue ?
                new ObjectParameter("Opcion", opcion) :
                new ObjectParameter("Opcion", typeof(int));
    
            var id_SimuladorParameter = id_Simulador.HasValue ?
                new ObjectParameter("Id_Simulador", id_Simulador) :
                new ObjectParameter("Id_Simulador", typeof(int));
    
            var nivelParameter = nivel.HasValue ?
                new ObjectParameter("Nivel", nivel) :
                new ObjectParameter("Nivel", typeof(int));
    
            var preguntaParameter = pregunta != null ?
                new ObjectParameter("Pregunta", pregunta) :
                new ObjectParameter("Pregunta", typeof(string));
    
            var creado_PorParameter = creado_Por != null ?
                new ObjectParameter("Creado_Por", creado_Por) :
                new ObjectParameter("Creado_Por", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Preguntas_Result>("SP_Preguntas", opcionParameter, id_SimuladorParameter, nivelParameter, preguntaParameter, creado_PorParameter);
        }
    
        /// <summary>
        /// The integer Option selects the procedure's behaviour for the given group, rueda and
        /// DiaRueda. For example, (1, "g", 5, null) sends DiaRueda as NULL typed as int. Rows come
        /// back as Sp_Rueda_Result and can be read once.
        /// </summary>
        public virtual ObjectResult<Sp_Rueda_Result> Sp_Rueda(Nullable<int> option, string idGrupo, Nullable<int> idRueda, Nullable<int> diaRueda)
        {
            var optionParameter = option.HasValue ?
                new ObjectParameter("Option", option) :
                new ObjectParameter("Option", typeof(int));
    
            var idGrupoParameter = idGrupo != null ?
                new ObjectParameter("IdGrupo", idGrupo) :
                new ObjectParameter("IdGrupo", typeof(string));
    
            var idRuedaParameter = idRueda.HasValue ?
                new ObjectParameter("IdRueda", idRueda) :
                new ObjectParameter("IdRueda", typeof(int));
    
            var diaRuedaParameter = diaRueda.HasValue ?
                new ObjectParameter("DiaRueda", diaRueda) :
                new ObjectParameter("DiaRueda", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Sp_Rueda_Result>("Sp_Rueda", optionParameter, idGrupoParameter, idRuedaParameter, diaRuedaParameter);
        }
    }
}
