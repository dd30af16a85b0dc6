/*
 * Keeps each student's simulation state as a JSON string stored through the data layer.
 * SelectDataSimulation loads a student's record; when none exists it seeds one with the
 * simulator's JSON, overwrites that with a team roster from SelectTeam, inserts it and reloads by
 * calling itself with primerInicio set to true. GetControlInternoTablas copies questionnaire
 * tables from the first subgroup peer that already has them and saves the merged state for the
 * current student. UpdateDataSimulation passes edited data straight to the update call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Cytevia.Dal;
using Cytevia.Dto;

namespace Cytevia.Bl
{
        public class AuditoriaOperativaBl : IAuditoriaOperativaBl
        {

                /// <summary>
                /// Filler names that SelectTeam takes by roster position: with two real students,
                /// indexes 2 to 4 add "Marcela", "Eduardo" and "Laura", giving five names.
                /// </summary>
                private string[] fakeNameStudents = { "Liliana", "Augusto", "Marcela", "Eduardo", "Laura" };
                /// <summary>
                /// Each instance creates its own data access objects.
                /// </summary>
                private readonly GenericDal _genericDal = new GenericDal();
                private readonly AuditoriaOperativaDal _auditoriaOperativa = new AuditoriaOperativaDal();
                private readonly Ado.UsuarioAdo _usuarioAdo = new Ado.UsuarioAdo();


                public DatosSimulacionDto SelectDataSimulation(DatosUserDto data, bool primerInicio)
                {
                        var simulacionDataDto = new DatosSimulacionDto();
                        var existUser = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);

                        // A null JSON value means the student has no saved record yet for this
                        // simulator and group.
                        if (existUser.DatosVarsJson != null)
                        {
                                simulacionDataDto.PrimerInicio = primerInicio;
                                simulacionDataDto.DatosVarsJson = existUser.DatosVarsJson;
                                simulacionDataDto.IdSimulacion = existUser.IdSimulacion;
                                simulacionDataDto.IdentAlumno = existUser.IdentAlumno;
                        }
                        else
                        {
                                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                                // SelectTeam replaces the JSON set on the line above with one that
                                // holds only the team roster.
                                data = this.SelectTeam(data);
                                _genericDal.InsertSimulacion(data);
                                // The second call finds the inserted row and returns it flagged as
                                // a first start.
                                return SelectDataSimulation(data, true);
                        }
                        return simulacionDataDto;
                }

                public void UpdateDataSimulation(DatosUserDto data)
                {
                        _genericDal.UpdateUser(data);
                }

                public DatosUserDto SelectTeam(DatosUserDto data)
                {

                        // Keeps only the names of students in the same group and subgroup; the
                        // query runs when ToList is called on the next line.
                        var students = this._usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).Select(student => student.Nombre);
                        var listAll = students.ToList();


                        var result = new AuditoriaOperativaDto()
                        {
                                ResourceData = new AuditoriaOperativaDto.ResourceDataDto()
                        };

                        // Pads the roster to exactly five names; a subgroup of five or more is
                        // left as it is.
                        if (listAll != null && listAll.Count < 5)
                        {
                                for (int i = listAll.Count; i < 5; i++)
                                {
                                        listAll.Add(fakeNameStudents[i]);
                                }
                        }

                        result.ResourceData.Team = new List<string>();
                        result.ResourceData.Team = listAll;
                        // The serialized roster becomes the student's whole JSON state, with only
                        // Team filled in.
                        data.DatosVarsJson = Util.GetJsonFromObject(result);

                        return data;
                }

                public AuditoriaOperativaDto GetControlInternoTablas(AuditoriaOperativaDto simulationData, DatosUserDto dataUser)
                {
                        // Buscar los otros usuarios y tomar el resultado del primero que ya lo tenga
                        foreach (var student in this._usuarioAdo.SelectListUserByGrupo(dataUser.Grupo).Where(x => x.SubGrupo == dataUser.SubGrupo).ToList())
                        {
                                // Skips the current student so only peers' saved states are
                                // checked.
                                if (student.Id != dataUser.IdentAlumno)
                                {
                                        // Get data de los usuario
                                        var dataChat = _genericDal.ExistUser(dataUser.SimuladorId, student.Id, dataUser.Grupo, false);
                                        if (!string.IsNullOrEmpty(dataChat.DatosVarsJson))
                                        {
                                                // A peer counts only if its saved state already
                                                // holds the questionnaire tables; the first one in
                                                // list order wins, and break stops the search.
                                                if (Util.GetObjectFromJson<AuditoriaOperativaDto>(dataChat.DatosVarsJson).ResourceData.ControlInternoPorAreasPreguntas != null)
                                                {
                                                        var otroDatoSimular = Util.GetObjectFromJson<AuditoriaOperativaDto>(dataChat.DatosVarsJson);
                                                        simulationData.ResourceData.ControlInternoPorAreasPreguntas = otroDatoSimular.ResourceData.ControlInternoPorAreasPreguntas;
                                                        break;

                                                }
                                        }

                                }
                        }

                        // Guardar en el actual usuario el resultado de los cuestionarios
                        dataUser.DatosVarsJson = Util.GetJsonFromObject(simulationData);
                        this._genericDal.UpdateUser(dataUser);

                        // The same object that was passed in, now possibly holding a peer's
                        // tables.
                        return simulationData;

                }
        }
}
