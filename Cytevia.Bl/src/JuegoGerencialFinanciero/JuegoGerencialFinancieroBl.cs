/*
 * Business logic for a managerial financial game that keeps its state as JSON in three places. The
 * simulator-wide structure is read with SelectJsonByIdSimulator and written with UpdJsonSimulador.
 * Each group has its own parametrization copy, reached through _genericBI. Each user's progress is
 * kept in DatosVarsJson and written with UpdateUser. InsertStage and InsertInfoGame edit the
 * configuration. GetInfoSimulation builds the current play, its last closing and its projections,
 * and can auto-save through savePlayEnd. savePlayEnd keeps the Jugadas, UltimosCierres and
 * Proyecciones lists aligned, one entry per play at index NumeroJugada - 1.
 */
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using Cytevia.Dto.JuegoGerencialFinanciero;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EstimacionVentasDto = Cytevia.Dto.JuegoGerencialFinanciero.EstimacionVentasDto;
using System.Data.SqlClient;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// Appends a base scenario to the simulator's parametrization JSON and writes the whole
        /// JSON back. Returns false when building or saving the JSON throws. The read on the first
        /// line runs outside the try, so a failure there reaches the caller as an exception.
        /// </summary>
        public bool InsertStage(EscenarioBaseDto stage)
        {

            // When no simulator id is given, the incoming Id is used as the simulator id. This
            // must run before Id is overwritten with the new position below.
            if (stage.IdSimulador==0)
            {
                stage.IdSimulador = stage.Id;
            }

            var result = Util.GetDataJsonJuegoGerencial(_genericDal.SelectJsonByIdSimulator(stage.IdSimulador).JsonData);
            try
            {
                // A structure without parametrization gets one with an empty scenario list, so the
                // Count and Add below work.
                if (result.Parametrizacion == null)
                {
                    result.Parametrizacion = new ParametrizacionJuegoGerencialDto();
                    result.Parametrizacion.EscenariosBase = new List<EscenarioBaseDto>();
                }
                // Ids follow list position: with 3 stored scenarios the new one gets Id 4.
                stage.Id = result.Parametrizacion.EscenariosBase.Count() + 1;
                result.Parametrizacion.EscenariosBase.Add(stage);
                var json = new EstructJsonDto
                {
                    SimuladorId = stage.IdSimulador,
                    JsonData = Util.SetDataToJsonJuegoGerencial(result)
                };
                _genericDal.UpdJsonSimulador(json);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Saves game info and base scenarios for a group. It then creates or updates that group's
        /// date records (JugadaGrupo) for the current play, and creates or updates the group JSON.
        /// Returns false when any step inside the try throws.
        /// </summary>
        public bool InsertInfoGame(ParametrizacionJuegoGerencialDto param,DatosUserDto dtoUser)
        {
            var infoGame = param.InformacionJuego;
            var json = _genericDal.SelectJsonByIdSimulator(infoGame.IdSimulador).JsonData;

            //if simulation lost, compatibility with new script
            if (dtoUser.IdSimulacion==0)
            {
                // The fallback must happen before SelectIdJugada, which looks up the play id from
                // IdSimulacion.
                dtoUser.IdSimulacion = dtoUser.SimuladorId;
            }
           
            var game = Util.GetDataToJsonEstructureJuegoGerencial(json);
            try
            {
                game.InformacionJuego = infoGame;
                game.EscenariosBase = param.EscenariosBase;

                var jsonSim = _genericDal.SelectJsonByIdSimulator(dtoUser.SimuladorId);
                // The group JSON written at the end is this serialization of param, not of the
                // game object changed above.
                var data = Util.SetDataToJsonEstructureJuegoGerencial(param);
                var newJson = new EstructJsonDto();
                newJson.SimuladorId = infoGame.IdSimulador;
                newJson.JsonData = Util.SetDataToJsonEstructureJuegoGerencial(param);

                //Registration game dates
                int idJugada = SelectIdJugada(dtoUser.IdSimulacion);
                // Keeps only the group's records for the current play id, so the branch below
                // chooses between updating those records and inserting new ones.
                var jugadaGrupo = _jugada.SelectJugadaGrupo(dtoUser.Grupo).Where(x => x.IdJugada == idJugada).ToList();
                _genericBI.SelectJsonGrupo(dtoUser.Grupo, dtoUser.SimuladorId, dtoUser.IdentAlumno);
                List<JugadaGrupoDto> jugadaGrupoDto = new List<JugadaGrupoDto>();


                //if today more later ini status always true
                var ss = DateTime.Now;
                // Now is round-tripped through the dateFormat() string. Each comparison below
                // therefore works at the precision that format keeps, and both sides are
                // normalized the same way.
                DateTime currentDate = Convert.ToDateTime(ss.ToString(dateFormat()));
                // Existing records are updated by position: the i-th date in Fechas updates the
                // i-th record. Because of the filter above, every record matches idJugada, so the
                // check inside holds for each one.
                if (jugadaGrupo.Count != 0)
                {
                    //Update dates
                    int i = 0;
                    foreach (var item in infoGame.Fechas)
                    {
                        if (jugadaGrupo[i].IdJugada == idJugada)
                        {
                            var feche = new JugadaGrupoDto
                            {
                                Id = jugadaGrupo[i].Id,
                                IdJugada = idJugada,
                                IdGrupo = dtoUser.Grupo,
                                FechaInicio = item.FechaInicio,
                                FechaFin = item.FechaFin,
                                Estado = item.Estado,
                                DineroInicial=0
                            };

                            // Estado is kept as sent. CreadoPor is set to the student only when
                            // the period has both started and ended before now. For example, a
                            // period that ended yesterday gets it, while one ending tomorrow does
                            // not.
                            ss = item.FechaInicio;
                            if (Convert.ToDateTime(ss.ToString(dateFormat())) <= currentDate)
                            {
                                ss = item.FechaFin;
                                if (Convert.ToDateTime(ss.ToString(dateFormat())) < currentDate)
                                {
                                    feche.CreadoPor = dtoUser.IdentAlumno;

                                }

                            }

                            _jugada.UpdateJugadaGrupo(feche);
                            jugadaGrupoDto.Add(feche);

                            i++;
                        }

                    }

                }
                else
                {
                    //Insert dates
                    foreach (var item in infoGame.Fechas)
                    {
                        var fech = new JugadaGrupoDto
                        {
                            IdJugada = idJugada,
                            IdGrupo = dtoUser.Grupo,
                            FechaInicio = item.FechaInicio,
                            FechaFin = item.FechaFin
                        };
                        ss = item.FechaInicio;
                        var date = fech;
                        date.Estado = false;
                        if (Convert.ToDateTime(ss.ToString(dateFormat())) <= currentDate)
                        {
                            ss = item.FechaFin;
                            if (Convert.ToDateTime(ss.ToString(dateFormat())) >= currentDate)
                            {

                                date.Estado = true;
                            }
                        }
                        date.CreadoPor = dtoUser.IdentAlumno;
                        date.DineroInicial = 0;
                        var dto = date;
                        _jugada.InsertJugadaGrupo(dto);
                        jugadaGrupoDto.Add(dto);
                    }

                }


                //pass update json Grupo
                var jsonD = _genericBI.SelectJsonGrupo(dtoUser.Grupo, dtoUser.SimuladorId, dtoUser.IdentAlumno);

                var json2 = new EstructuJsonGrupoDto
                {
                    IdEstructura = jsonSim.IdEstruct,
                    IdGrupo = dtoUser.Grupo,
                    JsonData = data,
                    CreadoEn = DateTime.Now,
                    CreadoPor = jsonD == null ? dtoUser.IdentAlumno : jsonD.CreadoPor,
                    ActualizadoPor = jsonD == null ? null : dtoUser.IdentAlumno,
                    IdSimulador = dtoUser.SimuladorId
                    
                };
                // An update keeps the original CreadoPor and Id and records the student as
                // ActualizadoPor. A create sets CreadoPor to the student and leaves ActualizadoPor
                // null.
                if (jsonD != null)
                {
                    json2.Id = jsonD.Id;
                    _genericBI.UpdateJsonGrupo(json2);
                }
                else
                {
                    _genericBI.CreateJsonGrupo(json2);
                }
               
                return true;
            }
            catch
            {
                return false;
            }
            
        }

        /// <summary>
        /// Builds what the user sees for the current play. It loads the user's saved JSON and the
        /// simulator structure, and overlays the group parametrization. It picks the play number,
        /// then assembles the last closing, the play and the projections. When the current play is
        /// finished but not saved, it saves it itself.
        /// </summary>
        public SimulacionJuegoGerencialDto GetInfoSimulation(DatosUserDto dataUser, int idSimulator, string usuario)
        {
            var simulationData = SelectDatosSimulation(dataUser.SimuladorId, usuario,dataUser.Grupo);
            // A user with no saved data gets an empty JSON object, so the later parse receives
            // text rather than null.
            if (simulationData.DatosVarsJson == null)
            {
                simulationData.DatosVarsJson = "{}";
            }
            JugadaGerencialDto oPlay = new JugadaGerencialDto();  
            var oStructure = Util.GetDataJsonJuegoGerencial(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
            var jsonSim = _genericBI.SelectJsonGrupo(dataUser.Grupo, dataUser.SimuladorId, null);

            // Group-level parametrization, when present, replaces the simulator's, so all later
            // scenario and cycle lookups use the group's settings.
            if (jsonSim.JsonData!=null)
            {
                //param de grupo
                var param = Util.GetDataToJsonEstructureJuegoGerencial(jsonSim.JsonData);
                oStructure.Parametrizacion = param;
            }

            var actualPlayNumber = GetActualPlayNumber(oStructure, dataUser);
           
            bool saveAutomatic = false;
            JugadaGerencialDto oPlayA = new JugadaGerencialDto();
            EstructuraJuegoGerencialDto oStructureLast = new EstructuraJuegoGerencialDto();


            // When the simulator structure carries no plays, plays, projections and closings come
            // from the user's saved JSON. They are reused only when it has NumeroJugada > 0 and
            // both Jugadas and UltimosCierres are non-null. Every other case starts with empty
            // lists.
            if (oStructure.Jugadas == null)
            {
                // valid if the data is From estructure Advanced
                oStructureLast= Util.GetDataJsonJuegoGerencial(simulationData.DatosVarsJson); 
                if (oStructureLast == null)
                {
                    oStructure.Jugadas = new List<JugadaGerencialDto>();
                    oStructure.Proyecciones = new List<ProyeccionesGerencialDto>();
                    oStructure.UltimosCierres = new List<UltimoCierreDto>();

                }
                else if (oStructureLast.NumeroJugada>0 & oStructureLast.Jugadas==null & oStructureLast.UltimosCierres == null)
                {
                    oStructure.Jugadas = new List<JugadaGerencialDto>();
                    oStructure.Proyecciones = new List<ProyeccionesGerencialDto>();
                    oStructure.UltimosCierres = new List<UltimoCierreDto>();
                }
                else if (oStructureLast.NumeroJugada > 0 & oStructureLast.Jugadas != null & oStructureLast.UltimosCierres != null)
                {
                    oStructure.Jugadas = oStructureLast.Jugadas;
                    oStructure.Proyecciones = oStructureLast.Proyecciones;
                    oStructure.UltimosCierres = oStructureLast.UltimosCierres;
                }
                else
                {
                    oStructure.Jugadas = new List<JugadaGerencialDto>();
                    oStructure.Proyecciones = new List<ProyeccionesGerencialDto>();
                    oStructure.UltimosCierres = new List<UltimoCierreDto>();
                }

                // A current play that is finished but whose Guardado is null or false triggers an
                // automatic save below. For example, play 3 finished with Guardado null gives
                // saveAutomatic true.
                oPlayA = oStructure.Jugadas == null ? new JugadaGerencialDto() : oStructure.Jugadas.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber));
                if (oPlayA != null && oPlayA.Finalizada == true)
                {
                    if (oPlayA.Guardado==null| oPlayA.Guardado ==false)
                    {
                        saveAutomatic = true;
                    }
                }

                //If oPlayA is null, take the previous play
                if (oPlayA == null)
                {
                    oPlayA = oStructure.Jugadas == null ? new JugadaGerencialDto() : oStructure.Jugadas.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber - 1));

                }
            }

            var paramEco    = oStructure.Parametrizacion;
            // The active base scenario is the first one with Estado true.
            var scenBase    = paramEco.EscenariosBase.Where(x => x.Estado).FirstOrDefault();
            var econCycle   = validEconomicCycle(actualPlayNumber,oStructure);
            var play        = new List<JugadaGerencialDto>();

            if (oStructure.Jugadas == null)
            {
                //Combine Data to get Challenge Advanced
                var jsonLast = Util.GetDataJsonGerencial(simulationData.DatosVarsJson);

                var playStage = new JugadaGerencialDto
                {
                    IdSimulador         = jsonLast.IdSimulador,
                    FechaCreacion       = jsonLast.FechaCreacion,
                    PasoId              = jsonLast.PasoId,
                    NumeroJugada        = jsonLast.NumeroJugada,
                    Finalizada          = jsonLast.Finalizada,
                    Marketing           = jsonLast.Marketing,
                    ProduccionLogistica = jsonLast.ProduccionLogistica,
                    Finanzas            = jsonLast.Finanzas,
                    TalentoHumano       = jsonLast.TalentoHumano,
                    Estimaciones        = jsonLast.Estimaciones
                };
                play.Add(playStage);

                oStructure.Jugadas  = play;
            }

            // Closing for the current play: built from the scenario at play 1, otherwise the
            // stored closing of the previous play. It can be null when that entry is missing,
            // which is handled further down.
            var lastClosures    = GetLastClosing(oStructure.UltimosCierres, scenBase, actualPlayNumber, econCycle, paramEco);
            var simulationActual = new SimulacionJuegoGerencialDto();
            // The new play is derived from the previous play's estimations and the closing's
            // financial statements. Both are passed null-conditionally.
            var actualPlay = GetInfoPlay(oPlayA?.Estimaciones, lastClosures?.EstadosFinancieros,paramEco.InformacionJuego, oStructure.Jugadas, actualPlayNumber);
            
            //Value project actual Play                
            simulationActual = new SimulacionJuegoGerencialDto
            {
                Parametrizacion = oStructure.Parametrizacion,
                UltimoCierre    = lastClosures,                
                Jugada          = actualPlay,
                Proyecciones    = GetProjections(paramEco.InformacionJuego, scenBase.InformacionGeneral, oStructure, actualPlayNumber, econCycle)
            };

            // When the saved state's play number differs from the current one, and this is beyond
            // play 1 with no auto-save pending, the closing is replaced by validCierre. That call
            // takes the previous play, the projections and the first stored closing.
            if ((oStructureLast != null)
                && (!saveAutomatic)
                && (oStructureLast.NumeroJugada != actualPlayNumber)
                && (actualPlayNumber > 1)
                && (oStructure.Jugadas.Count != 0))
            {
                simulationActual.UltimoCierre = validCierre(simulationActual.UltimoCierre
                                                            , simulationActual.Proyecciones
                                                            , actualPlayNumber
                                                            , oStructure.Jugadas.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber - 1))
                                                            , paramEco
                                                            , simulationActual.Jugada
                                                            , dataUser
                                                            , oStructure.UltimosCierres[0]
                                                            , usuario);
            }
            // Ensures a closing object always exists and carries the current play number, even
            // when none was found.
            if (simulationActual.UltimoCierre != null)
            {
                    simulationActual.UltimoCierre.NumeroJugada = actualPlayNumber;
            }
            else
            {
                simulationActual.UltimoCierre = new UltimoCierreDto();
                simulationActual.UltimoCierre.NumeroJugada = actualPlayNumber;
            }
            simulationActual.Jugada.NumeroJugada = actualPlayNumber;
            simulationActual.Proyecciones.NumeroJugada = actualPlayNumber;

            //save play automatic
            if (saveAutomatic)
            {
                simulationActual.Jugada.Guardado = true;
                if (actualPlayNumber == 1)
                {
                    simulationActual.UltimoCierre= validSaveUitlmoCierre(simulationActual.UltimoCierre
                        , simulationActual.Jugada
                        , actualPlayNumber
                        , simulationActual.Proyecciones);
                }
                else
                {
                    simulationActual.UltimoCierre = validCierre(simulationActual.UltimoCierre
                                                                 , simulationActual.Proyecciones
                                                                 , actualPlayNumber
                                                                 , oStructure.Jugadas.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber - 1))
                                                                 , paramEco
                                                                 , simulationActual.Jugada
                                                                 , dataUser
                                                                 , oStructure.UltimosCierres[0]
                                                                 , usuario);
                }
                // savePlayEnd loads the stored data by IdentAlumno, so it is set to usuario first.
                // This changes the caller's dataUser object.
                dataUser.IdentAlumno = usuario;
                savePlayEnd(dataUser, simulationActual, true);
            }

            //  actual play finished and saved to show pass play
            if (actualPlay.Finalizada & !saveAutomatic && oStructureLast.NumeroJugada== actualPlayNumber)
            {
                simulationActual = new SimulacionJuegoGerencialDto
                {
                    Parametrizacion = oStructure.Parametrizacion,
                    UltimoCierre    = oStructure.UltimosCierres.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber)),
                    Jugada          = oStructure.Jugadas.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber)),
                    Proyecciones    = oStructure.Proyecciones.FirstOrDefault(x => x.NumeroJugada.Equals(actualPlayNumber))
                };

                // A ranking is attached only from play 2 onward.
                if (actualPlayNumber>1)
                {
                    simulationActual.UltimoCierre.Ranking = ListRanking(dataUser.SimuladorId,dataUser.Grupo,dataUser, actualPlayNumber);
                }

            }
            // PasoId always comes from the user's simulation record, whichever branch built the
            // result.
            simulationActual.Jugada.PasoId = simulationData.PasoId;
            return simulationActual;
        }
        

        /// <summary>
        /// Parses the play JSON and stores it as the user's DatosVarsJson with the finished flag
        /// applied.
        /// </summary>
        public void savePlay(DatosUserDto dataUser, Jugada play, bool isFinal)
        {
            var json = Util.GetDataJsonGerencial(play.DatosJson);
            // Sets the flag on the incoming play and on the JSON saved below.
            play.Finalizada = isFinal;
            json.Finalizada = isFinal;

            dataUser.DatosVarsJson = Util.SetDataToJsonGerencial(json);

            _genericDal.UpdateUser(dataUser);
        }

        /// <summary>
        /// Accepts either a full simulation JSON or a bare play JSON and saves it through
        /// savePlayEnd. Returns Valor 1 on success, or Valor 0 with the exception message.
        /// </summary>
        public ListaDto InsertSimulation(DatosUserDto dataUser, Jugada play, bool isFinal)
        {
            ListaDto result = new ListaDto();

            try
            {
                var lastSaveJson = Util.GetSimulacionJuegoGerencial(play.DatosJson);
                // A bare play JSON has no Jugada section, so the whole text is read as a play.
                // Empty projections and parametrization are supplied because savePlayEnd writes
                // Proyecciones.NumeroJugada and may read Parametrizacion.
                if (lastSaveJson.Jugada == null)
                {
                    JugadaGerencialDto jug = Util.GetDataJsonGerencial(play.DatosJson);
                    lastSaveJson.Jugada     = jug;
                    lastSaveJson.Proyecciones = new ProyeccionesGerencialDto();
                    lastSaveJson.Parametrizacion = new ParametrizacionJuegoGerencialDto();
                }

                // The finished flag comes from play.Finalizada.
                savePlayEnd(dataUser, lastSaveJson, play.Finalizada);
                result.Valor = 1;

                return result;
            }
            catch (Exception e)
            {

                result.Valor = 0;
                result.Texto = e.Message;
                return result;
            }
            
        }

        /// <summary>
        /// Merges one play, with its closing and projections, into the user's stored structure and
        /// writes it back. The play number from simulacion.Jugada decides whether a slot is
        /// created, replaced or appended.
        /// </summary>
        public void savePlayEnd(DatosUserDto dataUser, SimulacionJuegoGerencialDto simulacion,bool isFinal)
        {
            var sim         = SelectDatosSimulation(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);
            var stucture    = Util.GetDataJsonJuegoGerencial(sim.DatosVarsJson);
            var jsonAdvanced = Util.GetDataJsonJuegoGerencial(_genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData);
            var playOnDataBase = simulacion.Jugada.NumeroJugada;

            simulacion.Jugada.Finalizada        = isFinal;
           
            simulacion.Proyecciones.NumeroJugada = playOnDataBase;

            var structureAdv                    = new EstructuraJuegoGerencialDto();

            // For play 1 with no stored plays, a new structure is built from the incoming
            // parametrization, which must not be null. When it lacks economic cycles, they are
            // derived from the simulator's configured cycle.
            if (playOnDataBase== 1 && stucture.Jugadas == null)
            {
                structureAdv = new EstructuraJuegoGerencialDto
                {
                    IdSimulador     = 27,
                    NumeroJugada    = playOnDataBase,
                    Parametrizacion = simulacion.Parametrizacion
                };
                // The lists are created before the three Adds below, which put play 1 at index 0
                // of each.
                if (structureAdv.Jugadas == null)
                {
                    structureAdv.Jugadas = new List<JugadaGerencialDto>();
                }
                if (structureAdv.Proyecciones == null)
                {
                    structureAdv.Proyecciones = new List<ProyeccionesGerencialDto>();
                }
                if (structureAdv.UltimosCierres == null)
                {
                    structureAdv.UltimosCierres = new List<UltimoCierreDto>();
                }
                if (structureAdv.Parametrizacion.CiclosEconomicos==null)
                {
                    structureAdv.Parametrizacion.CiclosEconomicos = primaryEconomicCycle(jsonAdvanced.Parametrizacion.InformacionJuego.CicloEconomico);
                }

                structureAdv.Jugadas.Add(simulacion.Jugada);
                structureAdv.Proyecciones.Add(simulacion.Proyecciones);
                structureAdv.UltimosCierres.Add(simulacion.UltimoCierre);
            }
            else
            {
                // The stored structure is reused, and it is assumed to hold one entry per play in
                // order.
                structureAdv = stucture;

                // A list count equal to the play number means this play's slot already exists, so
                // it is replaced at index n-1. For example, n = 3 with 3 stored plays replaces
                // index 2. Otherwise the entries are appended: with 2 stored and n = 3, they
                // become the third entries.
                if (structureAdv.Jugadas.Count== playOnDataBase)
                {
                    if (structureAdv.Jugadas.FirstOrDefault(x => x.NumeroJugada ==playOnDataBase).NumeroJugada ==playOnDataBase)
                    {
                        structureAdv.NumeroJugada                       = playOnDataBase;
                        structureAdv.Jugadas[playOnDataBase - 1]        = simulacion.Jugada;
                        structureAdv.UltimosCierres[playOnDataBase - 1] = simulacion.UltimoCierre;
                        structureAdv.Proyecciones[playOnDataBase - 1]   = simulacion.Proyecciones;

                        // post play Valid Modify N°Play to Play data
                        jsonAdvanced.Jugadas = structureAdv.Jugadas;
                        var groupJson   = _genericBI.SelectJsonGrupo(dataUser.Grupo, dataUser.SimuladorId, null);
                        var df2 = Util.GetDataToJsonEstructureJuegoGerencial(groupJson.JsonData);
                        var scenBase    = df2.EscenariosBase.Where(x => x.Estado).FirstOrDefault();
                        var econCycle = validEconomicCycle(playOnDataBase, jsonAdvanced);
                        // The closing and projections supplied by the caller are then recomputed
                        // from the group parametrization and its active scenario. For n > 1,
                        // GetLastClosing returns the stored entry numbered n-1. So at n = 3, index
                        // 2 receives the closing numbered 2.
                        var lastClosures = GetLastClosing(structureAdv.UltimosCierres, scenBase, playOnDataBase,econCycle,df2);
                        structureAdv.UltimosCierres[playOnDataBase - 1] = lastClosures;                       
                        var project = GetProjections(df2.InformacionJuego, scenBase.InformacionGeneral, structureAdv,playOnDataBase, econCycle);
                       
                        structureAdv.Proyecciones[playOnDataBase - 1]   = project;

                    };

                }
                else
                {
                    structureAdv.NumeroJugada = playOnDataBase;

                    simulacion.Jugada.NumeroJugada = playOnDataBase;
                    simulacion.Proyecciones.NumeroJugada = playOnDataBase;
                    // Appended projections start with an empty sales estimation.
                    simulacion.Proyecciones.EstimacionVentas = new EstimacionVentasDto();
                    structureAdv.Proyecciones.Add(simulacion.Proyecciones);

                    structureAdv.Jugadas.Add(simulacion.Jugada);
                    // A missing closing is replaced by an empty one carrying the play number, so
                    // the three lists stay the same length.
                    if (simulacion.UltimoCierre!=null)
                    {
                        simulacion.UltimoCierre.NumeroJugada = playOnDataBase;
                        structureAdv.UltimosCierres.Add(simulacion.UltimoCierre);
                    }
                    else
                    {
                        UltimoCierreDto cierre = new UltimoCierreDto();
                        cierre.NumeroJugada= playOnDataBase;
                        structureAdv.UltimosCierres.Add(cierre);
                    }
                }  
            }
            // The whole structure is serialized back into the user's record, replacing the
            // previous JSON.
            dataUser.DatosVarsJson = Util.SetDataToJsonJuegoGerencial(structureAdv);

            _genericDal.UpdateUser(dataUser);
        }

        /// <summary>
        /// Returns a new play holding only the Marketing section of the input. When Actualizar is 1
        /// and ValorJugada is non-zero, the seller commission's ValorInicial is set to ValorJugada:
        /// ValorJugada 5 with ValorInicial 3 becomes 5. With ValorJugada 0 it stays unchanged.
        /// </summary>
        public JugadaGerencialDto validPlay(JugadaGerencialDto play)
        {
            JugadaGerencialDto validedPlay = new JugadaGerencialDto();

            //modify price commision

            var marketing = play.Marketing;

            if (marketing.Actualizar == 1 && marketing.ComisionVendedores.ValorJugada != 0)
            {
                marketing.ComisionVendedores.ValorInicial = marketing.ComisionVendedores.ValorJugada;
            }


            validedPlay.Marketing = marketing;

            return validedPlay;
        }

        /// <summary>
        /// At play 1, or when no closings are stored, builds a closing from the scenario's
        /// financial situation, its general information and the given economic cycle. Play 1
        /// ignores stored closings entirely. Otherwise it returns the stored closing numbered
        /// actualPlay - 1: play 4 takes closing 3. It returns null when none matches.
        /// </summary>
        private UltimoCierreDto GetLastClosing(List<UltimoCierreDto> lastClosures, EscenarioBaseDto selectedStage, int actualPlay,CicloEconomicoDto economicCycle,ParametrizacionJuegoGerencialDto parametrizacion)
        {
            UltimoCierreDto lastClosureDto;
            if (actualPlay == 1)
            {
                lastClosureDto = new UltimoCierreDto
                {
                    EstadosFinancieros  = selectedStage.SituacionFinanciera,
                    InformacionGeneral  = selectedStage.InformacionGeneral,
                    IndicadoresEconomicos = economicCycle,
                    NumeroJugada = actualPlay
                };
            }
            else if (lastClosures==null)
            {
                lastClosureDto = new UltimoCierreDto
                {
                    EstadosFinancieros  = selectedStage.SituacionFinanciera,
                    InformacionGeneral  = selectedStage.InformacionGeneral,
                    IndicadoresEconomicos = economicCycle,
                    NumeroJugada = actualPlay
                };
            }
            else
            {
                lastClosureDto = lastClosures.FirstOrDefault(x => x.NumeroJugada == (actualPlay - 1));
            }

            return lastClosureDto;
        }

    }
}
