/*
 * Keeps each student's tourism-product simulation as a single JSON document per simulator, student
 * and group, and exposes its sections for reading and writing. Configuration reads parse the
 * simulator's JsonData, while per-student reads parse the stored DatosVarsJson through
 * Util.GetDataUserProductoTuristico and return one property. Writes follow one read-modify-write
 * path: ExistUser fetches the record, the JSON is parsed, one section is replaced or appended to,
 * and the whole object is serialized back into dataUser.DatosVarsJson and stored with UpdateUser.
 * InsertSimulationUser creates the record that the other writers update. Most writers catch
 * exceptions and return false.
 */
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.ProductoTuristico;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Cytevia.Bl.ProductoTuristico
{
    public class ProductoTuristicoBI : IProductoTuristicoBI
    {
        /// <summary>
        /// Every lookup by SimuladorId, IdentAlumno and Grupo, and every insert or update below,
        /// goes through this one DAL instance.
        /// </summary>
        readonly GenericDal _genericDal = new GenericDal();
        readonly IGenericBl _genericBI = new GenericBl();
        readonly SimuladoresEntities _simuladores = new SimuladoresEntities();
        /// <summary>
        /// Parses the whole parametrization JSON of simulator idSimulador. The two methods below
        /// re-read and re-parse it to return one list each.
        /// </summary>
        public ProductoTuristicoDto selectParametrizacion(int idSimulador)
        {
            return Util.GetProductoTuristico(_genericDal.SelectJsonByIdSimulator(idSimulador).JsonData);
        }

        public List<SegmentacionMercadoDto> selectSegmentacion(int idSimulador)
        {
            return Util.GetProductoTuristico(_genericDal.SelectJsonByIdSimulator(idSimulador).JsonData).segmentacionMercado;
        }
        public List<DistribucionProductoDto> selectDistribucionProducto(int idSimulador)
        {
            return Util.GetProductoTuristico(_genericDal.SelectJsonByIdSimulator(idSimulador).JsonData).distribucionProducto;
        }
        public List<QuestionProductoInventarioDto> selectInventarioTuristico(DatosUserDto dataUser)
        {
            List<QuestionProductoInventarioDto> data = new List<QuestionProductoInventarioDto>();
            // Reads the student's own saved JSON, not the simulator parametrization.
            var dataObj = Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson);
            data = dataObj.inventarioTusristico;
            return data;
        }
        public List<CuestionarioViajeroDto> selectCuestionarioViajero(DatosUserDto dataUser)
        {
            List<CuestionarioViajeroDto> data = new List<CuestionarioViajeroDto>();
            var dataObj = Util.GetProductoTuristico(_genericDal.SelectJsonByIdSimulator(36).JsonData);
            data = dataObj.cuestionariosViajeros;
            return data;
        }

        public DefincionProductoDto selectDefinicionProducto(DatosUserDto dataUser)
        {
            DefincionProductoDto data = new DefincionProductoDto();
            var dataObj = Util.GetProductoTuristico(_genericDal.SelectJsonByIdSimulator(36).JsonData);
            data.defincionProducto = dataObj.defincionProducto;
            return data;
        }

        /// <summary>
        /// Returns the answer tallies stored under conteoRespuestas.
        /// CountCuestionarioRespuestasViajero rebuilds them and GuardarComentariosViajero
        /// overwrites them.
        /// </summary>
        public List<CuestionarioViajeroDto> selectConteoCuestionarioViajero(DatosUserDto dataUser)
        {
            List<CuestionarioViajeroDto> data = new List<CuestionarioViajeroDto>();
            var dataObj = Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson);
            data = dataObj.conteoRespuestas;
            return data;
        }
        /// <summary>
        /// Returns the raw traveller questionnaires appended by SaveCuestionarioViajero, which are
        /// the input to the tally.
        /// </summary>
        public List<cuestionariosViajeros> selectCuestionariosViajero(DatosUserDto dataUser)
        {
            List<cuestionariosViajeros> data = new List<cuestionariosViajeros>();
            var dataObj = Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson);
            data = dataObj.cuestionarioViajero;
            return data;
        }

        /// <summary>
        /// Creates or overwrites the student's whole JSON document with data. The existence check
        /// only picks InsertSimulacion or UpdateUser, and both branches store the same serialized
        /// value, so sections saved earlier are replaced by whatever data holds.
        /// </summary>
        public bool InsertSimulationUser(DatosUserDto dataUser, DataUserProductoTuristicoDto data)
        {
            ListaDto mensaje = new ListaDto();

            try
            {
                var existeUsuario = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                // A record whose DatosVarsJson is null is treated as absent, the same test the
                // math simulation uses.
                if (existeUsuario.DatosVarsJson == null)
                {
                    dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(data);
                    _genericDal.InsertSimulacion(dataUser);
                    return true;
                }
                else
                {
                    dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(data);
                    _genericDal.UpdateUser(dataUser);
                    return true;
                }
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Appends one inventory form and saves the full document back. When the stored list
        /// exists, the form is added to it, so a student with two forms ends with three. Otherwise
        /// a one-element list is built and attached.
        /// </summary>
        public bool UpdateSimulationUser(DatosUserDto dataUser, QuestionProductoInventarioDto data)
        {
            ListaDto mensaje = new ListaDto();
            List<QuestionProductoInventarioDto> listaInventario = new List<QuestionProductoInventarioDto>();
            DatosUserDto objData;
            DataUserProductoTuristicoDto dataUserProducto;

            try { 
                objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            if (Util.GetDataUserProductoTuristico(objData.DatosVarsJson).inventarioTusristico != null)
            {
                    // The JSON is parsed again here, and this second instance is the one modified
                    // and saved.
                    dataUserProducto = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                    dataUserProducto.inventarioTusristico.Add(data);
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataUserProducto);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            else
            {
                listaInventario.Add(data);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                 // The one-element list is serialized and parsed back into the typed list before
                 // being assigned to the section.
                 var dataListaInventario = Util.SetDataUserInventarioTuristico(listaInventario);
                dataObj.inventarioTusristico = Util.GetDataUserInventarioTuristicoList(dataListaInventario);
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            }

            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Replaces the questions of one saved inventory form in place. idFormulario is parsed as
        /// the zero-based position in the list, so "1" edits the second form. A non-numeric value
        /// or a position outside the list throws, and the method returns false.
        /// </summary>
        public bool EditSimulationUser(DatosUserDto dataUser, QuestionProductoInventarioDto data)
        {
            ListaDto mensaje = new ListaDto();
            List<QuestionProductoInventarioDto> listaInventario = new List<QuestionProductoInventarioDto>();

            try
            {
                var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                var dataObjAux = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);

                var index = int.Parse(data.idFormulario);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                // Only preguntas is swapped; the form's position in the list and its other fields
                // stay as stored.
                dataObj.inventarioTusristico[index].preguntas = data.preguntas;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Counts the saved inventory forms and returns 0 when the list has never been created.
        /// </summary>
        public int CountInventario(DatosUserDto dataUser)
        {
            var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
            int cont = 0;
            if (dataObj.inventarioTusristico != null)
            {
                cont = dataObj.inventarioTusristico.Count();
                return cont;
            }
            else
            {
                return cont;
            }
        }
        /// <summary>
        /// Counts the saved traveller questionnaires and returns 0 when the list has never been
        /// created.
        /// </summary>
        public int CountCustionarioViajero(DatosUserDto dataUser)
        {
            var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
            int cont = 0;
            if (dataObj.cuestionarioViajero != null)
            {
                cont = dataObj.cuestionarioViajero.Count();
                return cont;
            }
            else
            {
                return cont;
            }
        }

        /// <summary>
        /// Overwrites the stored survey count, which SeleccionNumeroEncuestas reads back.
        /// </summary>
        public bool NumeroEncuestas(DatosUserDto dataUser, int numeroEncuestas)
        {
            ListaDto mensaje = new ListaDto();
            try
            {
                var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                dataObj.numeroEncuestas = numeroEncuestas;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Appends one traveller questionnaire using the same two branches as UpdateSimulationUser.
        /// It adds to the existing list, or creates a one-element list through the questionnaire
        /// JSON helpers.
        /// </summary>
        public bool SaveCuestionarioViajero(DatosUserDto dataUser, cuestionariosViajeros data)
        {
            ListaDto mensaje = new ListaDto();

            List<cuestionariosViajeros> listaInventario = new List<cuestionariosViajeros>();
            DatosUserDto objData;
            DataUserProductoTuristicoDto dataUserProducto;
            try
            {
                objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                if (Util.GetDataUserProductoTuristico(objData.DatosVarsJson).cuestionarioViajero != null){
                    dataUserProducto = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                    dataUserProducto.cuestionarioViajero.Add(data);
                    dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataUserProducto);
                    _genericDal.UpdateUser(dataUser);
                    return true;
                }
                else
                {
                    listaInventario.Add(data);
                    var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                    var dataListaInventario = Util.SetDataUserCuestionarioViajero(listaInventario);
                    dataObj.cuestionarioViajero = Util.GetDataUserCuestionarioViajero(dataListaInventario);
                    dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                    _genericDal.UpdateUser(dataUser);
                    return true;
                }
            }

            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Replaces the whole defincionProducto section with a new object that has only the
        /// attraction ids set. A value written earlier by GuardarFormularioDefinicionProducto is
        /// therefore not carried over, so this must run before that method for both to be kept.
        /// </summary>
        public bool SaveDefinicionProductoAtractivo(DatosUserDto dataUser, List<string> atractivos)
        {
            ListaDto mensaje = new ListaDto();
            DefincionProductoDto defincionProducto = new DefincionProductoDto();
            defincionProducto.idAtractivo = atractivos;
            try
            {
                var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                dataObj.defincionProducto = defincionProducto;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the answer tallies from every saved traveller questionnaire. The first
        /// questionnaire is the template: each selected option gets conteoSelect equal to its
        /// numeric value for "number" questions, or 1 otherwise. Each later questionnaire adds onto
        /// the matching question and option. For example, a choice option picked in two of three
        /// questionnaires ends at 2, and number answers 4, 2 and 5 sum to 11. The document is saved
        /// after every questionnaire, and errors are not caught here.
        /// </summary>
        public bool CountCuestionarioRespuestasViajero(DatosUserDto dataUser)
        {
            DatosUserDto objData;
            objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
            List<cuestionariosViajeros> listCuestionarios = dataObj.cuestionarioViajero;
            List<CuestionarioViajeroDto> cuestionario = new List<CuestionarioViajeroDto>();
            CuestionarioViajeroDto CuestionarioViajero = new CuestionarioViajeroDto();
            List<Options> opciones = new List<Options>();
            Options options = new Options();
            // Clearing the tallies makes the first loop pass take the template branch. Counts are
            // then recomputed from scratch instead of being added to previous totals.
            dataObj.conteoRespuestas = null;
            foreach (var item in listCuestionarios)
            {

                if (dataObj.conteoRespuestas == null)
                {
                    foreach (var itemValores in item.cuestionariosViajero)
                    {
                        foreach (var itemSelect in itemValores.options)
                        {
                            if (itemSelect.select)
                            {
                                // "number" questions tally the entered value and other types tally
                                // one per selection. A number that cannot be parsed throws out of
                                // the method.
                                if (itemValores.type == "number")
                                {
                                    itemSelect.conteoSelect = int.Parse(itemSelect.value);
                                }
                                else
                                {
                                    itemSelect.conteoSelect = 1;
                                }
                            }
                        }
                        cuestionario.Add(itemValores);
                    }
                    // The template list becomes conteoRespuestas through the count JSON helpers
                    // and is saved at once; later questionnaires increment this list.
                    string dataListaInventario = Util.SetDataUserCountCuestionarioViajero(cuestionario);
                    dataObj.conteoRespuestas = Util.GetDataUserCountCuestionarioViajero(dataListaInventario);
                    dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                    _genericDal.UpdateUser(dataUser);

                }
                else
                {
                    foreach (var valores in item.cuestionariosViajero)
                    {
                        foreach (var select in valores.options)
                        {
                            if (select.select)
                            {
                                // Matches by question id, then by option id. First throws if a
                                // later questionnaire has a question id missing from the template.
                                // A missing option is skipped by the Count check below.
                                var valor = dataObj.conteoRespuestas.Where(x => x.id == valores.id).First().options.Where(z => z.id == select.id);
                                if (valor.Count() > 0)
                                {
                                    if (valores.type == "number")
                                    {
                                        // Accumulates the same way as the template branch: it adds
                                        // the entered number or adds one.
                                        valor.First().conteoSelect = valor.First().conteoSelect + int.Parse(select.value);
                                    }
                                    else
                                    {
                                        valor.First().conteoSelect = valor.First().conteoSelect + 1;
                                    }
                                }
                            }
                        }
                    }
                    dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                    _genericDal.UpdateUser(dataUser);
                }
            }
            // Reached only when every questionnaire was tallied. A questionnaire list that is null
            // makes the loop throw instead.
            return true;
        }


        /// <summary>
        /// Overwrites conteoRespuestas with the caller's list as given. A later
        /// CountCuestionarioRespuestasViajero clears and rebuilds it, discarding these values.
        /// </summary>
        public bool GuardarComentariosViajero(DatosUserDto dataUser, List<CuestionarioViajeroDto> cuestionarios)
        {
            ListaDto mensaje = new ListaDto();
            try
            {
                var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);

                dataObj.conteoRespuestas = cuestionarios;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the survey count saved by NumeroEncuestas.
        /// </summary>
        public int SeleccionNumeroEncuestas(DatosUserDto dataUser)
        {
            var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
            int cont = 0;
            var value = dataObj.numeroEncuestas;
            if (value != null)
            {
                cont = dataObj.numeroEncuestas;
                return cont;
            }
            else
            {
                return cont;
            }
        }

        /// <summary>
        /// Returns the stored region, or an empty string when none is stored.
        /// </summary>
        public string SeleccionRegion(DatosUserDto dataUser)
        {
            var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
            string cont = "";
            var value = dataObj.region;
            if (value != null)
            {
                cont = dataObj.region;
                return cont;
            }
            else
            {
                return cont;
            }
        }

        /// <summary>
        /// Returns the attraction ids saved by SaveDefinicionProductoAtractivo. A missing
        /// defincionProducto section throws here, since this read is not wrapped in try.
        /// </summary>
        public List<string> definicionProductoItinerario(DatosUserDto dataUser)
        {
            var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
            return dataObj.defincionProducto.idAtractivo;
        }
        /// <summary>
        /// Updates only the inner defincionProducto field and keeps the attraction ids. The section
        /// must already exist, so SaveDefinicionProductoAtractivo has to run first; otherwise the
        /// null access is caught and false is returned.
        /// </summary>
        public bool GuardarFormularioDefinicionProducto(DatosUserDto dataUser, DefincionProductoDto defincionProducto)
        {
            ListaDto mensaje = new ListaDto();
            DefincionProductoDto defincionProductoAux = defincionProducto;
            try
            {
                var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                dataObj.defincionProducto.defincionProducto = defincionProductoAux.defincionProducto;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Saves one kind of tourist service. The first save stores the whole servicio object,
        /// whatever tipoServicio is. After that only the section named by tipoServicio is copied,
        /// so "fluvial" replaces TrasladoFluvial and leaves the others. An unrecognised key changes
        /// nothing but still rewrites the document.
        /// </summary>
        public bool GuardarServiciosProductoTuristico(DatosUserDto dataUser, ServiciosTuristicosDto servicio, string tipoServicio)
        {
            ListaDto mensaje = new ListaDto();
            try
            {
                var objData = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
                var dataObj = Util.GetDataUserProductoTuristico(objData.DatosVarsJson);
                // This null check alone decides between storing the whole object and merging one
                // section.
                if (dataObj.ServicioTuristico == null)
                {
                    dataObj.ServicioTuristico = servicio;
                }else
                    switch (tipoServicio)
                    {
                        case "terrestre":
                            dataObj.ServicioTuristico.TrasladoTerrestre = servicio.TrasladoTerrestre;
                            break;
                        case "fluvial":
                            dataObj.ServicioTuristico.TrasladoFluvial = servicio.TrasladoFluvial;
                            break;
                        case "alojamiento":
                            dataObj.ServicioTuristico.ProveedoresAlojamiento = servicio.ProveedoresAlojamiento;
                            break;
                        case "alimentacion":
                            dataObj.ServicioTuristico.ProveedoresAlimentacion = servicio.ProveedoresAlimentacion;
                            break;
                        case "guia":
                            dataObj.ServicioTuristico.guiaTuristico = servicio.guiaTuristico;
                            break;
                        case "eventos":
                            dataObj.ServicioTuristico.Eventos = servicio.Eventos;
                            break;
                        case "operadores":
                            dataObj.ServicioTuristico.OperadoresTuristicos = servicio.OperadoresTuristicos;
                            break;
                        case "poliza":
                            dataObj.ServicioTuristico.Polizas = servicio.Polizas;
                            break;
                        default:
                            break;
                    }
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Replaces the market segmentation section. The lookup and parse run before the try, so a
        /// failure there throws instead of returning false.
        /// </summary>
        public bool GuardaSegmentacion(DatosUserDto dataUser, List<SegmentacionMercadoDto> segmentacion)
        {
            ListaDto mensaje = new ListaDto();
            var dataObj = Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson);
            try
            {
                dataObj.segmentacionMercado = segmentacion;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Works like GuardaSegmentacion for the distribution section, including the lookup outside
        /// the try.
        /// </summary>
        public bool GuardaDistribucionProducto(DatosUserDto dataUser, List<DistribucionProductoDto> distribucion)
        {
            ListaDto mensaje = new ListaDto();
            var dataObj = Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson);
            try
            {
                dataObj.distribucionProducto = distribucion;
                dataUser.DatosVarsJson = Util.SetDataUserProductoTuristico(dataObj);
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception ex)
            {
                mensaje.Valor = 0;
                mensaje.Texto = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Each of these readers fetches and parses the student's document and returns one section
        /// as stored.
        /// </summary>
        public FichaTecnicaDto selectFichaTecnica(DatosUserDto dataUser)
        {
            return Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson).fichaTecnica;
        }

        public DefincionProductoDto definicionProducto(DatosUserDto dataUser)
        {
            return Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson).defincionProducto;
        }

        public ServiciosTuristicosDto selectServiciosTuristicos(DatosUserDto dataUser)
        {
            return Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson).ServicioTuristico;
        }
        public List<SegmentacionMercadoDto> selectSegmentacionMercado(DatosUserDto dataUser)
        {
            return Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson).segmentacionMercado;
        }
        public List<DistribucionProductoDto> selectDistribucion(DatosUserDto dataUser)
        {
            return Util.GetDataUserProductoTuristico(_genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo).DatosVarsJson).distribucionProducto;
        }
    }
}
