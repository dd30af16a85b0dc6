/*
 * Loads and saves a student's progress in a communication-strategy simulation. It works with two
 * JSON documents: the scenario JSON for each simulator, and the student's record in DatosVarsJson.
 * Most methods look up the record through _genericDal.ExistUser and deserialize it with Util. Read
 * methods return a part of it, often combined with the scenario data. Save methods change one
 * part, serialize the whole object again and store it with UpdateUser, so every save rewrites the
 * full record. SaveFichaTecnica is the only method here that calls InsertSimulacion; the other
 * saves that check the record return false until it holds non-empty JSON, so the profile sheet has
 * to be saved first. Stages are chosen through Util.SelectTypeComunication(step), and directive
 * and management saves also rescore the submission with getCalificactionDirec.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.ComunicacionEstrategica;

namespace Cytevia.Bl
{
    /// <summary>
    /// Each method reloads the scenario and the student record itself and keeps nothing between
    /// calls, so calls do not depend on each other's order through instance state. The fields below
    /// are created together with each instance.
    /// </summary>
    public class ComunicacionEstrategicaBl : IComunicacionEstrategicaBl
    {
        /// <summary>
        /// Data-access object used by the load and save methods. It reads the scenario JSON
        /// (SelectJsonByIdSimulator), finds the student record (ExistUser), and inserts or updates
        /// that record. The scoring method getCalificactionDirec does not use it.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        /// <summary>
        /// Used only by listTutoResult, to get the students that belong to a group.
        /// </summary>
        private readonly Ado.UsuarioAdo _usuarioAdo = new Ado.UsuarioAdo();
        readonly IGenericBl _genericBI = new GenericBl();
        private readonly JugadaDal _jugada = new JugadaDal();
        /// <summary>
        /// Returns the profile sheet option lists taken from the scenario JSON, as an anonymous
        /// object for serialization.
        /// </summary>
        public object GetListasFichaTecnica(int idSimulador)
        {
            // The scenario is looked up by simulator id alone and no student data is read, so
            // every student of the same simulator gets the same lists.
            var simuData = _genericDal.SelectJsonByIdSimulator(idSimulador);
            var dataJson = Util.GetJsonComunicacionEstrategica(simuData.JsonData);
            // The anonymous object uses lower camel case property names. Those names are the shape
            // the caller serializes, so renaming one changes what clients receive.
            return new
            {
                clasificacion = dataJson.Clasificacion,
                ambito = dataJson.Ambito,
                tamanio = dataJson.Tamanio,
                tiempoConstitucion = dataJson.TiempoConstitucion,
                tipoEmpresa = dataJson.TipoEmpresa
            };
        }
        /// <summary>
        /// Returns the student's saved profile sheet, or null when there is no saved data.
        /// </summary>
        public FichaTecnicaDto GetFichaTecnica(JSimulationUserDto input)
        {
            // The record is keyed by simulator, user, section and the group flag. The input-based
            // methods in this class use these same four values, while the DatosUserDto-based
            // methods take them from dataUser instead.
            var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
            // An empty string counts as no saved data here as well. GetFormOperative and
            // GetFormFeedback test only for null, so they would pass an empty string on to the
            // reader.
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                // Only the FichaTecnica part of the record is returned. The stage answers, scores
                // and flags stored in the same JSON are ignored.
                return Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson).FichaTecnica;
            }
            // Callers get null both when no record exists and when the record holds an empty
            // string, and cannot tell the two apart.
            return null;
        }
        /// <summary>
        /// Builds five feedback entries, one per profile area in a fixed order. Each area picks an
        /// odd Id when its flag is true and the following even Id otherwise.
        /// </summary>
        public List<ModelGenericoDto> GetRetroFichaTecnica(JSimulationUserDto input)
        {
            // ret is only used on the success path. Both failure paths return null instead of this
            // list.
            var ret = new List<ModelGenericoDto>();
            if (input != null)
            {
                var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
                if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
                {

                    // The saved sheet is written back into input, so the caller's object changes
                    // as well.
                    input.FichaTecnica = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson)
                        .FichaTecnica;
                    // The feedback texts come from the scenario, not from the student record. If
                    // an Id between 1 and 10 is missing from RetroFichaTecnica, FirstOrDefault
                    // returns null and that null is added as the entry for its area.
                    var simuData = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);
                    var dataJson = Util.GetJsonComunicacionEstrategica(simuData.JsonData);
                    // logica de comunicaciones
                    ret.Add(input.FichaTecnica.ComunicacionExterna.HasValue && input.FichaTecnica.ComunicacionExterna.Value
                        ? dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 1)
                        : dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 2));
                    // The order of the list is fixed: ComunicacionExterna, ComunicacionInterna,
                    // CulturaOrganizacional, RelacionamientoEstrategico, Marketing. Position 0
                    // therefore always holds Id 1 or 2, and position 2 holds Id 5 or 6.
                    ret.Add(input.FichaTecnica.ComunicacionInterna.HasValue && input.FichaTecnica.ComunicacionInterna.Value
                           ? dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 3)
                           : dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 4));
                    ret.Add(input.FichaTecnica.CulturaOrganizacional.HasValue && input.FichaTecnica.CulturaOrganizacional.Value
                           ? dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 5)
                           : dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 6));
                    ret.Add(input.FichaTecnica.RelacionamientoEstrategico.HasValue && input.FichaTecnica.RelacionamientoEstrategico.Value
                           ? dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 7)
                           : dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 8));
                    // Marketing fills the last slot, so a returned list always has five entries,
                    // although some of them may be null.
                    ret.Add(input.FichaTecnica.Marketing.HasValue && input.FichaTecnica.Marketing.Value
                            ? dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 9)
                           : dataJson.RetroFichaTecnica.FirstOrDefault(x => x.Id == 10));
                    // The input.FichaTecnica read here is the saved one loaded above, not whatever
                    // the caller sent in.
                    return ret;
                }
            }
            // Null means either no input or no saved data. An empty list is never returned.
            return null;
        }
        /// <summary>
        /// Returns the directive forms straight from the scenario JSON, without merging anything
        /// from the student record, so saved answers are not shown. GetForm with a directive step
        /// is the method that returns saved answers. Null input, or a scenario with empty JsonData,
        /// gives null.
        /// </summary>
        public List<FormDto> GetFormDirectivo(JSimulationUserDto input)
        {
            if (input != null)
            {
                var simuData = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);
                // An empty scenario JSON ends the call with null before any parsing happens.
                if (!string.IsNullOrEmpty(simuData.JsonData))
                {
                    var dataJson = Util.GetJsonComunicacionEstrategica(simuData.JsonData);
                    return dataJson.Directive;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the management forms from the scenario JSON unchanged, without the student's
        /// saved answers. GetForm with a management step returns the saved ones. Null input or
        /// empty scenario JSON gives null.
        /// </summary>
        public List<FormDto> GetFormManagement(JSimulationUserDto input)
        {
            if (input != null)
            {
                var simuData = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);
                if (!string.IsNullOrEmpty(simuData.JsonData))
                {
                    var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
                    var dataJson = Util.GetJsonComunicacionEstrategica(simuData.JsonData);
                    return dataJson.Management;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the operative form from the scenario, with its first element replaced by the
        /// student's saved one when there is one.
        /// </summary>
        public List<FormDto> GetFormOperative(JSimulationUserDto input)
        {
            if (input != null)
            {
                var simuData = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);
                if (!string.IsNullOrEmpty(simuData.JsonData))
                {
                    var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
                    var dataJsonUser = new JComunicacionEstrategicaDto();
                    // Operative is null when the scenario JSON has no operative forms. The next
                    // line handles that case with a fallback list.
                    var dataJson = Util.GetJsonComunicacionEstrategica(simuData.JsonData).Operative;
                    // When the scenario has no operative form, a single empty form is used so that
                    // job[0] exists.
                    List<FormDto> job = (dataJson) ?? (new List<FormDto> { new FormDto { User = new List<UsersDto>() } });
                    // This check is for null only, so an empty string is still parsed.
                    if (existUser.DatosVarsJson != null)
                    {
                        // When the scenario's Operative list is not null, it must contain at least
                        // one form, because job[0] is read here. This line gives the form a User
                        // list before the saved form may replace it.
                        if (job[0].User == null)
                        {
                            job[0].User = new List<UsersDto>();
                        }
                        // Operative is read from the student record. If the record has none, the
                        // scenario form at job[0] is returned with its User list ensured.
                        dataJsonUser = Util.GetJsonComunicacionEstrategica(existUser.DatosVarsJson);
                        if (dataJsonUser.Operative != null)
                        {
                            // Only the first operative form comes from the saved data. Further
                            // scenario forms are kept.
                            job[0] = dataJsonUser.Operative[0];
                        }
                    }
                    // job is either the scenario list with its first element swapped for the saved
                    // form, or the single empty-form fallback when the scenario had none.
                    return job;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the student's whole saved JSON when there is one, otherwise the scenario JSON.
        /// </summary>
        public JComunicacionEstrategicaDto GetFormFeedback(JSimulationUserDto input)
        {
            if (input != null)
            {
                // The scenario must have non-empty JSON. Otherwise the call returns null, even
                // when the student has saved data.
                var simuData = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);
                if (!string.IsNullOrEmpty(simuData.JsonData))
                {
                    var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
                    var dataJsonUser = new JComunicacionEstrategicaDto();
                    var dataJson = Util.GetJsonComunicacionEstrategica(simuData.JsonData);
                    // Only null falls back to the scenario. An empty string is handed to the
                    // reader as it is.
                    if (existUser.DatosVarsJson != null)
                    {
                        dataJsonUser = Util.GetJsonComunicacionEstrategica(existUser.DatosVarsJson);
                        return dataJsonUser;
                    }
                    else
                    {
                        return dataJson;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reports whether the directive (2), management (3) or operative (4) stage is finished.
        /// Step types that do not map to one of these return false.
        /// </summary>
        public Boolean GetvalidDirectivo(JSimulationUserDto input, int step, DatosUserDto dataUser)
        {
            // input only has to be non-null. The record itself is found with dataUser's fields,
            // not input's.
            if (input != null)
            {
                var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
                if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
                {
                    var dataJsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                    // The step is mapped to a stage type for each check, and the raw step number
                    // is never compared. SaveUserMatriz and SelectMatriz test step directly
                    // instead.
                    if (Util.SelectTypeComunication(step) == 2)
                    {
                        // SaveFormFinish sets FinishDirective, and only once directive answers
                        // exist. This is also the flag that lets GetForm return the saved
                        // directive answers.
                        return dataJsonUser.FinishDirective;
                    }
                    if (Util.SelectTypeComunication(step) == 3)
                    {
                        return dataJsonUser.FinishManagement;
                    }
                    if (Util.SelectTypeComunication(step) == 4)
                    {
                        return dataJsonUser.FinishOperative;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the scenario forms for the step. For stages with saved answers, it returns the
        /// student's forms instead.
        /// </summary>
        public List<FormDto> GetForm(JSimulationUserDto input, int step)
        {
            if (input != null)
            {
                // The scenario JSON must be present even when only saved answers will be returned.
                // Empty scenario JSON gives null.
                var simuData = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);
                if (!string.IsNullOrEmpty(simuData.JsonData))
                {
                    var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
                    // A student with no record at all gets null from this method, not the scenario
                    // forms. GetFormFeedback falls back to the scenario instead.
                    if (existUser.DatosVarsJson != null)
                    {
                        // The scenario list is chosen by stage type: 3 gives Management, 2 gives
                        // Directive, and any other type gives Operative. For example, a step that
                        // maps to 4, or to a value outside 2 to 4, gets the Operative list.
                        var dataJson = Util.SelectTypeComunication(step) == 3 ?
                            Util.GetJsonComunicacionEstrategica(simuData.JsonData).Management
                            : (Util.SelectTypeComunication(step) == 2 ?
                                Util.GetJsonComunicacionEstrategica(simuData.JsonData).Directive :
                                Util.GetJsonComunicacionEstrategica(simuData.JsonData).Operative);
                        var dataJsonUser = new JComunicacionEstrategicaDto();
                        // An empty record skips every saved-answer branch and leaves the scenario
                        // list chosen above.
                        if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
                        {
                            dataJsonUser = Util.GetJsonComunicacionEstrategica(existUser.DatosVarsJson);
                            // Directive answers are shown only after the stage has been finished.
                            // Management answers are shown as soon as they exist.
                            if (dataJsonUser.Directive != null && Util.SelectTypeComunication(step) == 2 && dataJsonUser.FinishDirective)
                            {
                                // jFo is the list deserialized from the record. Its forms are
                                // reused in the result, so after this loop they carry only their
                                // selected options.
                                var jFo = dataJsonUser.Directive;
                                // A new list is built so that forms with no selection can be left
                                // out. The forms keep their saved order.
                                dataJson = new List<FormDto>();
                                foreach (FormDto t in jFo)
                                {
                                    // Keeps only the selected options and drops forms with none
                                    // selected. The deserialized forms are changed directly.
                                    if (t.Options.Where(x => x.Value == true).Count() > 0)
                                    {
                                        // An option counts as selected only when Value equals
                                        // true. t.Options must be non-null, since Where is called
                                        // on it.
                                        List<PreguntaFormDto> ll = t.Options.Where(x => x.Value == true).ToList();
                                        t.Options = ll;
                                        dataJson.Add(t);
                                    }
                                }
                                return dataJson;
                            }
                            if (dataJsonUser.Management != null && Util.SelectTypeComunication(step) == 3)
                            {
                                // This branch filters the same way as the directive branch. For
                                // example, a saved management form with three options, one of them
                                // selected, comes back holding just that one option.
                                var jFo = dataJsonUser.Management;
                                dataJson = new List<FormDto>();
                                foreach (FormDto t in jFo)
                                {
                                    if (t.Options.Where(x => x.Value == true).Count() > 0)
                                    {
                                        List<PreguntaFormDto> ll = t.Options.Where(x => x.Value == true).ToList();
                                        t.Options = ll;
                                        dataJson.Add(t);
                                    }
                                }
                                return dataJson;
                            }
                            // The operative answers are returned whole. No option filtering is
                            // applied and no finish flag is needed.
                            if (dataJsonUser.Operative != null && Util.SelectTypeComunication(step) == 4)
                            {
                                return dataJsonUser.Operative;
                            }
                        }
                        // Otherwise the scenario forms are returned unfiltered.
                        return dataJson;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the student's record on the first save and overwrites it afterwards. Both paths
        /// store the full JSON built from input and return true.
        /// </summary>
        public Boolean SaveFichaTecnica(JSimulationUserDto input)
        {
            // input must be non-null. It supplies both the record key and all of the data that is
            // stored.
            var existUser = _genericDal.ExistUser(input.IdSimulador, input.IdUsuario, input.IdSeccion, input.HasGrupal);
            // An existing record with empty JSON is also treated as new, so InsertSimulacion runs
            // for it as well.
            if (string.IsNullOrEmpty(existUser.DatosVarsJson))
            {

                var updResultsInfoUser = new DatosUserDto
                {
                    SimulacionPrueba =  input.SimulacionPrueba,
                    Grupo = input.IdSeccion,
                    SubGrupo = input.IdSubgrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(input),
                    Grupal = input.HasGrupal,
                    IdentAlumno = input.IdUsuario,
                    SimuladorId = input.IdSimulador,
                    PasoId = input.IdPaso
                };
                // This insert creates the record. The later save methods here return false until
                // the record exists with non-empty JSON.
                _genericDal.InsertSimulacion(updResultsInfoUser);
            }
            else
            {
                // The update builds the same object as the insert. The new JSON comes only from
                // input; the stored JSON was checked for emptiness but is not merged in.
                var updateInfoUser2 = new DatosUserDto
                {
                    SimulacionPrueba = input.SimulacionPrueba,
                    Grupo = input.IdSeccion,
                    SubGrupo = input.IdSubgrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(input),
                    Grupal = input.HasGrupal,
                    IdentAlumno = input.IdUsuario,
                    SimuladorId = input.IdSimulador,
                    PasoId = input.IdPaso
                };
                _genericDal.UpdateUser(updateInfoUser2);
            }
            return true;
        }
        public bool SaveFormDirective(TransactionDto input)
        {

            var existUser = _genericDal.ExistUser(input.JsonUser.IdSimulador, input.JsonUser.IdUsuario,
                input.JsonUser.IdSeccion, input.JsonUser.HasGrupal);
            return false;
        }
        /// <summary>
        /// Merges one submitted form into the directive or management answers, rescores it and
        /// saves the record. It returns false when the student has no saved data.
        /// </summary>
        public Boolean SaveFormManagement(List<FormDto> input, string IdSeccion, DatosUserDto dataUser, int step)
        {
            // The record is found from dataUser. IdSeccion is used only to filter stored forms by
            // IdForm and as the new PasoId.
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                // The branches are checked in order. With Management null and a type 2 step, the
                // first test fails and the directive test runs next. A step type other than 2 or 3
                // reaches the else branch, where each action is guarded by type, so the lists stay
                // as they are.
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                // On the first save of a type, the input becomes the whole list.
                if (jsonUser.Management == null && Util.SelectTypeComunication(step) == 3)
                {
                    // For example, the first management submission of form 2 stores input as the
                    // whole list. A later submission of form 3 then takes the else branch.
                    jsonUser.Management = input;
                }
                else if (jsonUser.Directive == null && Util.SelectTypeComunication(step) == 2)
                {
                    jsonUser.Directive = input;
                }
                else
                {
                    // On later saves, every stored form whose IdForm equals IdSeccion is dropped
                    // before the input is appended. Resubmitting replaces that form instead of
                    // duplicating it. IdSeccion must be numeric, otherwise int.Parse throws.
                    if (Util.SelectTypeComunication(step) == 2)
                        jsonUser.Directive =
                            jsonUser.Directive.Where(x => x.IdForm != int.Parse(IdSeccion)).ToList();
                    // For example, IdSeccion "3" with stored forms whose IdForm values are 2, 3
                    // and 3 leaves only the form with IdForm 2 before input is appended.
                    if (Util.SelectTypeComunication(step) == 3)
                        jsonUser.Management =
                            jsonUser.Management.Where(x => x.IdForm != int.Parse(IdSeccion)).ToList();
                    // The new forms are appended at the end, so the stored order follows the order
                    // of submission, not IdForm.
                    foreach (var item in input)
                    {
                        // Each input item is appended whatever its own IdForm is. Input forms
                        // whose IdForm differs from IdSeccion are therefore added next to any
                        // stored copies of themselves.
                        if (Util.SelectTypeComunication(step) == 2)
                            jsonUser.Directive.Add(item);
                        if (Util.SelectTypeComunication(step) == 3)
                            jsonUser.Management.Add(item);
                    }
                }
                // The score is computed from this submission only. Scores of other forms already
                // stored in the qualification stay as they were.
                if (Util.SelectTypeComunication(step) == 2)
                {
                    // calif is assigned back so that a qualification created for a null
                    // DirecQualification is kept in the record.
                    var calif = getCalificactionDirec(input, step, jsonUser.DirecQualification);
                    jsonUser.DirecQualification = calif;
                }
                if (Util.SelectTypeComunication(step) == 3)
                {
                    // Management scores go into ManagQualification, separate from the directive
                    // scores, so the two stages never share score lists.
                    var calif = getCalificactionDirec(input, step, jsonUser.ManagQualification);
                    jsonUser.ManagQualification = calif;
                }
                // SimulacionPrueba is not set here, so this update carries its default value.
                var updateInfoUser2 = new DatosUserDto
                {
                    Grupo = dataUser.Grupo,
                    SubGrupo = dataUser.SubGrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(jsonUser),
                    Grupal = dataUser.Grupal,
                    IdentAlumno = dataUser.IdentAlumno,
                    SimuladorId = dataUser.SimuladorId,
                    PasoId = int.Parse(IdSeccion)
                };
                // PasoId is set to IdSeccion parsed as an integer on each save, so it reflects the
                // last form section saved.
                _genericDal.UpdateUser(updateInfoUser2);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Scores one submitted form into the qualification lists and returns the same object it
        /// was given, or a new one when json is null. input must hold at least one form, because
        /// input[0] is read before the loop.
        /// </summary>
        public qualification getCalificactionDirec(List<FormDto> input, int step, qualification json)
        {
            // The object passed in is changed in place, so lists for forms that are not in this
            // submission keep their earlier scores.
            var calif = json == null ? new qualification() : json;
            // Only the lists for the form named by the first entry are cleared. Resubmitting that
            // form rebuilds its scores from scratch, while the other forms keep theirs.
            if (input[0].IdForm == 2)
            {
                // For example, an input whose first form has IdForm 2 empties the three CEI lists,
                // and the loop below then refills them with one entry per form 2 question.
                calif.ComunicacionOperativaCEI = new List<int>();
                calif.ComunicacionTacticaCEI = new List<int>();
                calif.ComunicacionEstrategicaCEI = new List<int>();
            }
            // Form 3 clears both the CII and the CIE lists, although the step 2 branch below fills
            // only the CII ones.
            if (input[0].IdForm == 3)
            {
                // These lists are cleared whatever the step. In step 3, the third pass below
                // refills ComunicacionOperativaCIE, while the tactical and strategic CIE lists
                // stay empty.
                calif.ComunicacionOperativaCII = new List<int>();
                calif.ComunicacionTacticaCII = new List<int>();
                calif.ComunicacionEstrategicaCII = new List<int>();
                calif.ComunicacionOperativaCIE = new List<int>();
                calif.ComunicacionTacticaCIE = new List<int>();
                calif.ComunicacionEstrategicaCIE = new List<int>();
            }
            // Form 4 empties both marketing lists. Either step then refills them, one entry per
            // question in each.
            if (input[0].IdForm == 4)
            {
                calif.ComunicacionMarketingE = new List<int>();
                calif.ComunicacionMarketingO = new List<int>();
            }
            // Each question adds its score to a list in input order, so position n in a list
            // matches the nth scored question of the submission.
            foreach (FormDto item in input)
            {
                // The first item with IdForm 0 or 1 ends the whole loop, not just that item. Items
                // placed after it are never scored.
                if (item.IdForm <= 1)
                {
                    break;
                }
                // optio may be null. Both step branches test for that, so a form with null options
                // adds no entry to any list.
                List<PreguntaFormDto> optio = item.Options;
                // cont is shared by the three passes over form 2 and is reset to 0 before each
                // pass.
                var cont = 0;
                // Step type 2 scores with the directive answer key and type 3 with the management
                // key. The same question Id means different things in each.
                if (Util.SelectTypeComunication(step) == 2 && optio != null)
                {
                    //Evalua comunicacion operativa en comumicacion externa
                    if (item.IdForm == 2)
                    {
                        // Each pass walks all options in order and looks only at those whose Value
                        // is true. The switch on item.Id picks the answer key for this question.
                        cont = 0;
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                            {
                                // Inside these switches, "cont =" keeps only the last selected
                                // option, while "cont +=" adds one for each matching option. For
                                // example, in case 12 selecting options 1 and 4 gives 2. In case
                                // 11 selecting options 2 and then 3 gives 0, because option 3 is
                                // read last.
                                switch (item.Id)
                                {
                                    case 11:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 12:
                                        cont += it.Id == 1 ? 1 : (it.Id == 2 ? 1 : (it.Id == 4 ? 1 : 0));
                                        break;
                                    case 13:
                                        cont = it.Id == 12 ? 1 : 0;
                                        break;
                                    // In the operative pass, question 16 counts option 1. The
                                    // tactical and strategic passes count option 2 for the same
                                    // question.
                                    case 16:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    // Any question Id not listed scores 0 in this list. The count
                                    // is still added, so every question of form 2 gets one entry.
                                    default:
                                        cont = 0;
                                        break;
                                }
                            }
                        }
                        // Exactly one entry per form 2 question is added to each of the three CEI
                        // lists, even when the score is 0.
                        calif.ComunicacionOperativaCEI.Add(cont);
                        // The tactical pass starts again from 0, so nothing from the operative
                        // pass carries over.
                        cont = 0;
                        //Evalua comunicacion tactica en comumicacion externa
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                            {
                                switch (item.Id)
                                {
                                    // In this pass, question 12 adds one each for options 6 and 7.
                                    // Options 1, 2 and 4 of the same question counted in the
                                    // operative list instead.
                                    case 12:
                                        cont += it.Id == 6 ? 1 : (it.Id == 7 ? 1 : 0);
                                        break;
                                    case 13:
                                        // This is an assignment, so only the last selected option
                                        // counts. If option 10 is selected and then option 12, the
                                        // result is 0.
                                        cont = it.Id == 1 ? 1 : (it.Id == 2 ? 1 : (it.Id == 3 ? 1 : (it.Id == 4 ? 1 : (it.Id == 10 ? 1 : 0))));
                                        break;
                                    // Question 15 has no case in the operative pass, so it adds 0
                                    // there and scores only in the tactical and strategic lists.
                                    case 15:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 16:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    default:
                                        cont = 0;
                                        break;
                                }
                            }
                        }
                        // For example, question 12 with options 1, 6 and 7 selected gives 1 in the
                        // operative list and 2 in the tactical list.
                        calif.ComunicacionTacticaCEI.Add(cont);
                        cont = 0;
                        //Evalua comunicacion estrategica en comumicacion externa
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                            {
                                switch (item.Id)
                                {
                                    // Question 11 uses the same option 2 rule in the operative and
                                    // strategic lists, so selecting option 2 scores in both.
                                    case 11:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    // For example, question 12 with options 3 and 5 selected adds
                                    // 2 to the strategic list and 0 to the operative and tactical
                                    // lists.
                                    case 12:
                                        cont += it.Id == 3 ? 1 : (it.Id == 5 ? 1 : 0);
                                        break;
                                    case 13:
                                        // This chain adds one for each selected option among 5, 6,
                                        // 7, 8, 9 and 11. Three such options give 3.
                                        cont += it.Id == 5 ? 1 : (it.Id == 6 ? 1 : it.Id == 7 ? 1 : it.Id == 8 ? 1 : it.Id == 9 ? 1 : it.Id == 11 ? 1 : 0);
                                        break;
                                    case 15:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 16:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    default:
                                        cont = 0;
                                        break;
                                }
                            }
                        }
                        calif.ComunicacionEstrategicaCEI.Add(cont);
                    }
                    //tabla operativa
                    if (item.IdForm == 3)
                    {
                        // cont2 is declared separately for each form branch, and the lines below
                        // reset it between passes.
                        var cont2 = 0;
                        // Questions below 24 and those above 23 use separate answer keys, and both
                        // feed the same two CII lists.
                        if (item.Id < 24)
                        {
                            foreach (PreguntaFormDto it in optio)
                            {
                                if (it.Value == true)
                                {
                                    switch (item.Id)
                                    {
                                        // Questions 18, 19, 20 and 23 count option 2 in the
                                        // operative list and option 1 in the strategic list, so a
                                        // single selected option scores in at most one of the two.
                                        case 18:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 19:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 20:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 22:
                                            // For question 22, any one of options 1, 2 or 3 scores
                                            // 1.
                                            cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                            break;
                                        case 23:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        default:
                                            cont2 = 0;
                                            break;
                                    }
                                    // Unlike form 2, this adds inside the option loop, so each
                                    // question adds one entry per selected option and nothing when
                                    // none is selected. A question with two selected options adds
                                    // two entries.
                                    calif.ComunicacionOperativaCII.Add(cont2);
                                }
                            }
                            // Every case in these passes assigns rather than adds, so each entry
                            // is 0 or 1 and reflects just the one option it was added for.
                            cont2 = 0;
                            // For example, question 18 with options 1 and 2 both selected adds 0
                            // and then 1 to the operative list, and 1 and then 0 to the strategic
                            // list.
                            foreach (PreguntaFormDto it in optio)
                            {
                                if (it.Value == true)
                                {
                                    switch (item.Id)
                                    {
                                        case 18:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 19:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 20:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 21:
                                            // Question 21 scores only in the strategic list.
                                            // Question 22 scores only in the operative list above.
                                            cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : 0;
                                            break;
                                        case 23:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        default:
                                            cont2 = 0;
                                            break;
                                    }
                                    calif.ComunicacionEstrategicaCII.Add(cont2);
                                }
                            }
                        }
                        // The two conditions split the Ids with no overlap: 23 and below use the
                        // block above, 24 and above use this one, so no question is scored twice.
                        cont2 = 0;
                        // Questions 24 to 29 use the same pattern: option 2 counts as operative
                        // and option 1 as strategic.
                        if (item.Id > 23)
                        {
                            foreach (PreguntaFormDto it in optio)
                            {
                                if (it.Value == true)
                                {
                                    switch (item.Id)
                                    {
                                        // For example, question 26 with option 2 selected adds 1
                                        // to the operative list and 0 to the strategic list.
                                        case 24:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 25:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 26:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 27:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 28:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        case 29:
                                            cont2 = it.Id == 2 ? 1 : 0;
                                            break;
                                        // Form 3 questions above 29 still add a 0 to both lists
                                        // for each selected option.
                                        default:
                                            cont2 = 0;
                                            break;
                                    }
                                    // Again one entry per selected option, not one per question.
                                    calif.ComunicacionOperativaCII.Add(cont2);
                                }
                            }
                            cont2 = 0;
                            foreach (PreguntaFormDto it in optio)
                            {
                                if (it.Value == true)
                                {
                                    switch (item.Id)
                                    {
                                        case 24:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 25:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 26:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 27:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 28:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        case 29:
                                            cont2 = it.Id == 1 ? 1 : 0;
                                            break;
                                        default:
                                            cont2 = 0;
                                            break;
                                    }
                                    calif.ComunicacionEstrategicaCII.Add(cont2);
                                }
                            }
                        }
                    }
                    //Tabla de marketing
                    if (item.IdForm == 4)
                    {
                        // For marketing, option 2 scores in the E list and option 1 in the O list.
                        // One entry per question goes into each list.
                        var cont2 = 0;
                        foreach (PreguntaFormDto it in optio)
                        {
                            // Because of the assignment, only the last selected option decides the
                            // score of a question.
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    // Questions 31 to 34 and 36 to 39 share one rule. Question 35
                                    // has no case, so it scores 0 in both lists.
                                    case 31:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 32:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 33:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 34:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 36:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 37:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 38:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 39:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    default:
                                        cont2 = 0;
                                        break;
                                }
                        }
                        // A question Id that is not listed leaves cont2 at 0 here, because the
                        // default branch resets it.
                        calif.ComunicacionMarketingE.Add(cont2);
                        // For example, question 31 with option 2 selected adds 1 to the E list and
                        // 0 to the O list. With option 1 selected, it is the other way round.
                        cont2 = 0;
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    case 31:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 32:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 33:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 34:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 36:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 37:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 38:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 39:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    default:
                                        // Here the default branch does not reset cont2. Since
                                        // cont2 starts at 0 for each question, an unlisted
                                        // question still adds 0.
                                        break;
                                }
                        }
                        // ComunicacionMarketingE is filled before ComunicacionMarketingO in step
                        // 2. Step 3 fills them in the opposite order.
                        calif.ComunicacionMarketingO.Add(cont2);
                    }
                }
                //Si se esta evaluando en comunicaciones internas
                if (Util.SelectTypeComunication(step) == 3 && optio != null)
                {
                    //Evalua comunicacion operativa en comumicacion externa
                    if (item.IdForm == 2)
                    {
                        // Step type 3 uses its own answer key for form 2. An Id such as 110
                        // appears only in this branch.
                        cont = 0;
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                            {
                                switch (item.Id)
                                {
                                    // Questions 4 and 10 count option 2 as operative and option 1
                                    // as strategic. They have no case in the tactical pass, so
                                    // they add 0 there.
                                    case 4:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 10:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 110:
                                        // Question 110 and questions 11 to 13 add one for each
                                        // selected option among 1, 2 and 3. Selecting all three
                                        // gives 3.
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 11:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 12:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 13:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 14:
                                        // Question 14 adds one for each selected option from 1 to
                                        // 7, so it can reach 7.
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : it.Id == 4 ? 1 : it.Id == 5 ? 1 : it.Id == 6 ? 1 : it.Id == 7 ? 1 : 0)));
                                        break;
                                    // Questions 18 to 26 use assignments, so only the last
                                    // selected option decides, as with question 11 in step 2.
                                    case 18:
                                        cont = it.Id == 4 ? 1 : 0;
                                        break;
                                    case 19:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 20:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 21:
                                        cont = it.Id == 3 ? 1 : 0;
                                        break;
                                    case 22:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 23:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 24:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 25:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 26:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    default:
                                        cont = 0;
                                        break;
                                }
                            }
                        }
                        // As in step 2, each form 2 question adds exactly one entry to each CEI
                        // list.
                        calif.ComunicacionOperativaCEI.Add(cont);
                        // In this tactical pass, questions 4, 10, 110, 20 and 22 to 26 have no
                        // case and add 0.
                        cont = 0;
                        //Evalua comunicacion tactica en comumicacion externa
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                            {
                                switch (item.Id)
                                {
                                    // For example, question 11 with options 1 and 3 selected gives
                                    // 2 in the operative, tactical and strategic lists alike.
                                    case 11:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 12:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 13:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 14:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : it.Id == 4 ? 1 : it.Id == 5 ? 1 : it.Id == 6 ? 1 : it.Id == 7 ? 1 : 0)));
                                        break;
                                    case 15:
                                        // Questions 15 and 18 are assignments, so the last
                                        // selected option decides. Option 1 or 2 counts here.
                                        cont = it.Id == 1 ? 1 : (it.Id == 2 ? 1 : 0);
                                        break;
                                    case 18:
                                        cont = it.Id == 1 ? 1 : (it.Id == 2 ? 1 : 0);
                                        break;
                                    // Question 19 counts option 1 here and option 2 in the
                                    // operative list. It has no case in the strategic pass.
                                    case 19:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    // Question 21 gives each list its own option: 3 for operative,
                                    // 2 for tactical and 1 for strategic, so one selection scores
                                    // in exactly one list.
                                    case 21:
                                        cont = it.Id == 2 ? 1 : 0;
                                        break;
                                    default:
                                        cont = 0;
                                        break;
                                }
                            }
                        }
                        calif.ComunicacionTacticaCEI.Add(cont);
                        cont = 0;
                        //Evalua comunicacion estrategica en comumicacion externa
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                            {
                                switch (item.Id)
                                {
                                    case 4:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 10:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 110:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 11:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 12:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 13:
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0)));
                                        break;
                                    case 14:
                                        // The accumulating questions use the same rule in the
                                        // tactical and strategic lists, so each selection there
                                        // counts in both.
                                        cont += it.Id == 1 ? 1 : ((it.Id == 2 ? 1 : (it.Id == 3 ? 1 : it.Id == 4 ? 1 : it.Id == 5 ? 1 : it.Id == 6 ? 1 : it.Id == 7 ? 1 : 0)));
                                        break;
                                    // Questions 15 and 18 count option 3 here. In the tactical
                                    // list they counted option 1 or 2, and in the operative list
                                    // question 18 counts option 4.
                                    case 15:
                                        cont = it.Id == 3 ? 1 : 0;
                                        break;
                                    case 18:
                                        cont = it.Id == 3 ? 1 : 0;
                                        break;
                                    // Questions 20 and 22 to 26 mirror the operative pass: option
                                    // 1 scores here and option 2 scores there.
                                    case 20:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 21:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 22:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 23:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 24:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 25:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 26:
                                        cont = it.Id == 1 ? 1 : 0;
                                        break;
                                    default:
                                        cont = 0;
                                        break;
                                }
                            }
                        }
                        calif.ComunicacionEstrategicaCEI.Add(cont);
                    }
                    //tabla operativa
                    if (item.IdForm == 3)
                    {
                        // Form 3 in step 3 fills three lists: operative CII, strategic CII and
                        // operative CIE. Each question adds one entry to each list.
                        var cont2 = 0;
                        // All three passes read the same options. Only the answer key in each
                        // switch changes.
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    // Question 27 counts option 2 in the operative CII list,
                                    // scores 0 in the strategic CII list, and counts option 1 in
                                    // the operative CIE list. Question 33 follows the same
                                    // pattern.
                                    case 27:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 32:
                                        // Question 32 adds one for each selected option among 1 to
                                        // 4, in both the operative CII and CIE lists.
                                        cont2 += (it.Id == 1 ? 1 : (it.Id == 2 ? 1 : (it.Id == 3 ? 1 : it.Id == 4 ? 1 : 0)));
                                        break;
                                    case 33:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    // Questions 34 to 37 use one rule in all three passes: the
                                    // last selected option scores 1 when it is 1, 2 or 3.
                                    case 34:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 35:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 36:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 37:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    // Question 38 counts a different option in each pass: 1 here,
                                    // 2 in the strategic CII list, and 3 in the operative CIE
                                    // list.
                                    case 38:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 39:
                                        // Question 39 adds one for each selected option among 1 to
                                        // 5, and it does so in all three lists. Two selections
                                        // give 2 in each list.
                                        cont2 += it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : it.Id == 4 ? 1 : (it.Id == 5 ? 1 : 0);
                                        break;
                                    case 40:
                                        // Questions 40, 41 and 45 always score 0 in the operative
                                        // CII list, whatever is selected.
                                        cont2 = 0;
                                        break;
                                    case 41:
                                        cont2 = 0;
                                        break;
                                    // Questions 43 and 44 count option 2 here, score 0 in the
                                    // strategic CII list, and count option 1 in the operative CIE
                                    // list.
                                    case 43:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 44:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 45:
                                        cont2 = 0;
                                        break;
                                    // Question 42, and any other Id without a case, still adds one
                                    // 0 entry to each list.
                                    default:
                                        cont2 = 0;
                                        break;
                                }
                        }
                        // Unlike form 3 in step 2, the add comes after the option loop, so a
                        // question with nothing selected still adds a 0.
                        calif.ComunicacionOperativaCII.Add(cont2);
                        cont2 = 0;
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    case 27:
                                        // Questions 27, 32, 33, 43 and 44 always score 0 in the
                                        // strategic CII list.
                                        cont2 = 0;
                                        break;
                                    case 32:
                                        cont2 = 0;
                                        break;
                                    case 33:
                                        cont2 = 0;
                                        break;
                                    case 34:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 35:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 36:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 37:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 38:
                                        cont2 = it.Id == 2 ? 1 : 0;
                                        break;
                                    case 39:
                                        cont2 += it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : it.Id == 4 ? 1 : (it.Id == 5 ? 1 : 0);
                                        break;
                                    // Questions 40 and 41 count option 1 or 2 in the strategic CII
                                    // list and option 3 in the operative CIE list.
                                    case 40:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : 0;
                                        break;
                                    case 41:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : 0;
                                        break;
                                    case 43:
                                        cont2 = 0;
                                        break;
                                    case 44:
                                        cont2 = 0;
                                        break;
                                    // Question 45 scores 0 in the operative CII list, but options
                                    // 1 to 3 score in the other two lists.
                                    case 45:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    default:
                                        cont2 = 0;
                                        break;
                                }
                        }
                        calif.ComunicacionEstrategicaCII.Add(cont2);
                        cont2 = 0;
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    case 27:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    // Question 32 accumulates here exactly as in the operative CII
                                    // pass, so both lists get the same count. For example, options
                                    // 2 and 4 selected give 2 in each of those lists and 0 in the
                                    // strategic CII list.
                                    case 32:
                                        cont2 += (it.Id == 1 ? 1 : (it.Id == 2 ? 1 : (it.Id == 3 ? 1 : it.Id == 4 ? 1 : 0)));
                                        break;
                                    case 33:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 34:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 35:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 36:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 37:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    case 38:
                                        cont2 = it.Id == 3 ? 1 : 0;
                                        break;
                                    case 39:
                                        cont2 += it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : it.Id == 4 ? 1 : (it.Id == 5 ? 1 : 0);
                                        break;
                                    case 40:
                                        cont2 = it.Id == 3 ? 1 : 0;
                                        break;
                                    case 41:
                                        cont2 = it.Id == 3 ? 1 : 0;
                                        break;
                                    case 43:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 44:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 45:
                                        cont2 = it.Id == 1 ? 1 : it.Id == 2 ? 1 : it.Id == 3 ? 1 : 0;
                                        break;
                                    default:
                                        cont2 = 0;
                                        break;
                                }
                        }
                        // The third pass fills ComunicacionOperativaCIE. Nothing in this method
                        // fills the tactical or strategic CIE lists.
                        calif.ComunicacionOperativaCIE.Add(cont2);
                        cont2 = 0;
                    }
                    //Tabla de marketing
                    if (item.IdForm == 4)
                    {
                        // In step 3 the first marketing pass fills the O list and uses question
                        // Ids 48 to 54.
                        var cont2 = 0;
                        // In step 3, both marketing passes add after the option loop, so each
                        // question gives exactly one entry per list.
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    // Question 48 scores when the last selected option is 2 or 3.
                                    case 48:
                                        cont2 = it.Id == 2 ? 1 : (it.Id == 3 ? 1 : 0);
                                        break;
                                    case 49:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 50:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 51:
                                        // Questions 51 and 52 count every selected option,
                                        // whatever its Id. Three selections give 3.
                                        cont2++;
                                        break;
                                    case 52:
                                        cont2++;
                                        break;
                                    // Questions 53 and 54 count option 3, while questions 49 and
                                    // 50 count option 1.
                                    case 53:
                                        cont2 = it.Id == 3 ? 1 : 0;
                                        break;
                                    case 54:
                                        cont2 = it.Id == 3 ? 1 : 0;
                                        break;
                                    default:
                                        cont2 = 0;
                                        break;
                                }
                        }
                        // Form 4 questions numbered 31 to 39 have no case in this pass, so they
                        // add 0 to the O list.
                        calif.ComunicacionMarketingO.Add(cont2);
                        cont2 = 0;
                        // The second pass fills the E list using the Ids 31 to 39 from the step 2
                        // key. Form 4 questions outside those Ids add 0.
                        foreach (PreguntaFormDto it in optio)
                        {
                            if (it.Value == true)
                                switch (item.Id)
                                {
                                    case 31:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 32:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 33:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 34:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 36:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 37:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 38:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    case 39:
                                        cont2 = it.Id == 1 ? 1 : 0;
                                        break;
                                    // Questions 48 to 54 from the first pass have no case here, so
                                    // they add 0 to the E list.
                                    default:
                                        break;
                                }
                        }
                        // For example, question 31 with option 1 selected in step 3 adds 0 to the
                        // O list and 1 to the E list.
                        calif.ComunicacionMarketingE.Add(cont2);
                    }
                }
            }

            // The form marker is derived from the step, not from the forms. Step 3 stores 2.
            calif.IdForm = step - 1;
            return calif;
        }
        /// <summary>
        /// Saves the operative answers. The first save stores the whole list. Later saves replace
        /// only the User list of the first form.
        /// </summary>
        public Boolean SaveUserOperative(List<FormDto> input, string IdSeccion, DatosUserDto dataUser, int step)
        {
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                // Only step type 4 changes Operative. Any other type leaves it untouched but still
                // rewrites the record and returns true.
                if (jsonUser.Operative == null && Util.SelectTypeComunication(step) == 4)
                {
                    jsonUser.Operative = input;
                }
                else if (Util.SelectTypeComunication(step) == 4)
                {
                    // Both jsonUser.Operative[0] and input[0] must exist. The other forms in input
                    // and the other properties of input[0] are not used on this path.
                    jsonUser.Operative[0].User = input[0].User;
                }
                // IdSeccion must parse as an integer, because it becomes PasoId, as in the other
                // save methods.
                var updateInfoUser2 = new DatosUserDto
                {
                    Grupo = dataUser.Grupo,
                    SubGrupo = dataUser.SubGrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(jsonUser),
                    Grupal = dataUser.Grupal,
                    IdentAlumno = dataUser.IdentAlumno,
                    SimuladorId = dataUser.SimuladorId,
                    PasoId = int.Parse(IdSeccion)
                };
                _genericDal.UpdateUser(updateInfoUser2);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Replaces the questions of user iduser in the first operative form, leaving out the entry
        /// with Id 5554.
        /// </summary>
        public Boolean SaveFormUser(List<FormDto> input, string IdSeccion, DatosUserDto dataUser, int iduser)
        {
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                // Operative[0].User must already be non-null, because this method does not create
                // it.
                if (jsonUser.Operative[0].User.Where(x => x.Id == iduser).FirstOrDefault() == null)
                {
                    // For example, iduser 7 not yet present adds an entry with Id 7 at the end of
                    // the list. Calling again with iduser 7 replaces that entry's Question list
                    // instead of adding a second entry.
                    jsonUser.Operative[0].User.Add(new UsersDto { Id = iduser, Question =
                     input.Where(x => x.Id != 5554).ToList() });
                }
                else
                {
                    // Only the first entry with this Id is updated, and its question list is
                    // replaced rather than merged.
                    jsonUser.Operative[0].User.Where(x => x.Id == iduser).FirstOrDefault().Question =
                       input.Where(x => x.Id != 5554).ToList();
                }
                var updateInfoUser2 = new DatosUserDto
                {
                    Grupo = dataUser.Grupo,
                    SubGrupo = dataUser.SubGrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(jsonUser),
                    Grupal = dataUser.Grupal,
                    IdentAlumno = dataUser.IdentAlumno,
                    SimuladorId = dataUser.SimuladorId,
                    PasoId = int.Parse(IdSeccion)
                };
                _genericDal.UpdateUser(updateInfoUser2);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Marks a stage as finished. The flag stays set, because nothing here clears it.
        /// </summary>
        public Boolean SaveFormFinish(string IdSeccion, DatosUserDto dataUser, int step)
        {
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                // A flag is set only when that stage's answers already exist. Finishing a stage
                // with no saved answers leaves the flag false, but still rewrites the record and
                // returns true.
                if (jsonUser.Directive != null && Util.SelectTypeComunication(step) == 2)
                {
                    // Once this is set, GetForm returns the saved directive answers, and
                    // GetvalidDirectivo reports true for step type 2.
                    jsonUser.FinishDirective = true;
                }
                if (jsonUser.Management != null && Util.SelectTypeComunication(step) == 3)
                {
                    jsonUser.FinishManagement = true;
                }
                if (jsonUser.Operative != null && Util.SelectTypeComunication(step) == 4)
                {
                    jsonUser.FinishOperative = true;
                }
                var updateInfoUser2 = new DatosUserDto
                {
                    Grupo = dataUser.Grupo,
                    SubGrupo = dataUser.SubGrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(jsonUser),
                    Grupal = dataUser.Grupal,
                    IdentAlumno = dataUser.IdentAlumno,
                    SimuladorId = dataUser.SimuladorId,
                    PasoId = int.Parse(IdSeccion)
                };
                _genericDal.UpdateUser(updateInfoUser2);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Step 1 stores the matrix and step 2 the inventory matrix. Other steps save the record
        /// unchanged.
        /// </summary>
        public Boolean SaveUserMatriz(MatrizFormDto input, string IdSeccion, DatosUserDto dataUser, int step)
        {
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                // Here step is compared directly rather than through SelectTypeComunication, so 1
                // and 2 are raw step values.
                if (step == 1)
                {
                    // The new matrix replaces any earlier one for this step. SelectMatriz reads
                    // the same property back.
                    jsonUser.Matriz = input;
                }
                if (step == 2)
                {
                    jsonUser.MatrizInventary = input;
                }
                var updateInfoUser2 = new DatosUserDto
                {
                    Grupo = dataUser.Grupo,
                    SubGrupo = dataUser.SubGrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(jsonUser),
                    Grupal = dataUser.Grupal,
                    IdentAlumno = dataUser.IdentAlumno,
                    SimuladorId = dataUser.SimuladorId,
                    PasoId = int.Parse(IdSeccion)
                };
                _genericDal.UpdateUser(updateInfoUser2);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns an empty matrix when there is no saved data or the step is not 1 or 2. It
        /// returns null when that matrix was never saved.
        /// </summary>
        public MatrizFormDto SelectMatriz(DatosUserDto dataUser, int step)
        {
            var dataresult = new MatrizFormDto();
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                if (step == 1)
                {
                    // The assignment replaces the default even when the stored matrix is null,
                    // which is how null can be returned.
                    dataresult = jsonUser.Matriz;
                }
                if (step == 2)
                {
                    dataresult = jsonUser.MatrizInventary;
                }
            }
            return dataresult;
        }
        /// <summary>
        /// The image list replaces the stored one completely, and iduser is not used.
        /// </summary>
        public Boolean SaveFormUserImg(List<listImg> listImg, string IdSeccion, DatosUserDto dataUser, int iduser)
        {
            // The record is keyed by dataUser only, so every image save for a student writes to
            // the same listImg.
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, dataUser.Grupal);
            if (!string.IsNullOrEmpty(existUser.DatosVarsJson))
            {
                var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                jsonUser.listImg = listImg;
                var updateInfoUser2 = new DatosUserDto
                {
                    Grupo = dataUser.Grupo,
                    SubGrupo = dataUser.SubGrupo,
                    DatosVarsJson = Util.SetJsonComunicacionEstrategicaUser(jsonUser),
                    Grupal = dataUser.Grupal,
                    IdentAlumno = dataUser.IdentAlumno,
                    SimuladorId = dataUser.SimuladorId,
                    PasoId = int.Parse(IdSeccion)
                };
                // As in the other save methods, an image save also sets PasoId from the parsed
                // IdSeccion.
                _genericDal.UpdateUser(updateInfoUser2);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lists every student of the group with their stage flags and answers.
        /// </summary>
        public List<tutorResultadosDto> listTutoResult(DatosUserDto dtoUser)
        {
            var dataResult = new List<tutorResultadosDto>();
            // Students come from the group in dtoUser.Grupo. An empty group gives an empty list,
            // not null.
            List<UserDto> l = _usuarioAdo.SelectListUserByGrupo(dtoUser.Grupo);
            foreach (UserDto item in l)
            {
                // One result object is built per student, in the order that SelectListUserByGrupo
                // returns them.
                var retro = new tutorResultadosDto();
                retro.Id_User = item.Id;
                retro.Nombre_Estudiante = item.Nombre;
                // The lookup always uses individual mode (false) and the student's own group, not
                // the group given in dtoUser.
                var existUser = _genericDal.ExistUser(dtoUser.SimuladorId, item.Id, item.Grupo, false);


                // Students with no saved record get every flag set to false, and their answer
                // fields stay unset.
                if (existUser.DatosVarsJson != null)
                {
                    // Only null counts as missing here, so a record holding an empty string is
                    // handed to the reader.
                    var jsonUser = Util.GetJsonComunicacionEstrategicaUser(existUser.DatosVarsJson);
                    retro.Directivo = jsonUser.FinishDirective;
                    // Directive and Management are passed through as stored, including null,
                    // without the option filtering that GetForm applies.
                    retro.Directive = jsonUser.Directive != null ? jsonUser.Directive : null;
                    retro.Gestion = jsonUser.FinishManagement;
                    retro.Managment = jsonUser.Management != null ? jsonUser.Management : null;
                    retro.Img = jsonUser.listImg;
                    retro.FichaTecnica = jsonUser.FichaTecnica;
                }
                else
                {
                    retro.Directivo = false;
                    retro.Gestion = false;
                    // Retroalimentacion_General is set only for students without a record. For the
                    // others, it keeps the default of the result type.
                    retro.Retroalimentacion_General = false;
                }
                dataResult.Add(retro);
            }
            return dataResult;
        }
    }
}
