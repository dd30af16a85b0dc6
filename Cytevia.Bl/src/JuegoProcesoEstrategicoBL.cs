/*
 * Runs a strategic-process simulation game. It draws on three sources: the simulator's
 * parametrization JSON, the group's copy of that JSON with per-group round dates, and the
 * student's own game JSON. It also reads case workbooks one sheet at a time into DataTables. Most
 * public calls first load or create the student's simulation row through SelectDatosSimulation,
 * then merge group and simulator settings through parametrizacionPro. Answers enter through
 * InsertSimulation, which grades them with QualifyPlay and stores the scores; GetCalification and
 * GetCalificationReporte later fold those scores into round grades. Case upload, game start and
 * case edits write the simulator JSON and then copy it into the group JSON. The step number picks
 * the sheet, the move type and the builder or grader used.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Cytevia.Dal;
using Cytevia.Dto;
using System.Web;
using Cytevia.Ado;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    /// <summary>
    /// Holds no game state of its own. The fields are data-access helpers only, and every public
    /// call reloads what it needs from storage, so results reflect the stored JSON at the moment of
    /// the call.
    /// </summary>
    public class JuegoProcesoEstrategicoBl : IJuegoProcesoEstrategicoBl
    {
        #region Variables

        /// <summary>
        /// Data access for the simulator JSON, group JSON reads, step definitions and the student's
        /// simulation row (lookup, insert and update).
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        /// <summary>
        /// Group-level JSON access (select, create, update), and the group round rows used by
        /// GetParametrization.
        /// </summary>
        private readonly IGenericBl _genericBI = new GenericBl();
        /// <summary>
        /// Used only to fetch the reference lists that QualifyMatrix and QualifyMpc check
        /// classification answers against.
        /// </summary>
        private readonly DiagnosticoEmpresarialDal _diagnosticDal = new DiagnosticoEmpresarialDal();
        /// <summary>
        /// Reads one named sheet of a case workbook into a DataTable. Every builder below indexes
        /// that table by fixed row and column positions, so the workbook layout is part of the
        /// contract.
        /// </summary>
        private readonly JuegoProcesoEstrategicoDal _procesoDal = new JuegoProcesoEstrategicoDal();
        /// <summary>
        /// Round records of a simulator, plus the per-group rows holding each round's start date,
        /// end date and open flag.
        /// </summary>
        private readonly JugadaDal _jugada = new JugadaDal();

        #endregion

        #region Public Metodos

        /// <summary>
        /// Returns the URL of the step stored as the student's current PasoId. It returns an empty
        /// string when no case is assigned yet (IdCaso 0) or the step does not exist. GetStep
        /// records a visit, so even this read saves the user row.
        /// </summary>
        public string GetLastStep(DatosUserDto dataUser)
        {
            // Replaces the caller's object with the stored row, so PasoId and DatosVarsJson come
            // from storage.
            dataUser = SelectDatosSimulation(dataUser);
            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);

            var step = GetStep(dataUser.SimuladorId, dataUser.PasoId, dataUser) as SeccionJugadaDto;

            if (dataGame.IdCaso.Equals(0) || step == null)
                return "";

            return step.UrlPaso;
        }

        /// <summary>
        /// Returns a two-item list: the active case's name first, then its PDF path. A student
        /// without a case gets one assigned before the lookup.
        /// </summary>
        public List<string> GetPdf(DatosUserDto dataUser)
        {
            dataUser = SelectDatosSimulation(dataUser);
            var casePdf = new List<string>();
            var parametri = parametrizacionPro(dataUser.SimuladorId, dataUser);
            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);

            // IdCaso 0 means no case yet. AssignCase stores one in the game JSON and bumps the
            // active case's assignment counter.
            if (dataGame.IdCaso.Equals(0))
                AssignCase(parametri, dataGame, dataUser);


            // Both values come from the case flagged Activo, not from the id stored in the game
            // data. First throws when no case is active.
            casePdf.Add(parametri.Casos.First(x => x.Activo).Nombre);
            casePdf.Add(parametri.Casos.First(x => x.Activo).RutaPdf);

            return casePdf;

        }

        /// <summary>
        /// Tells the page what to do with a step. Valor stays 0 unless set to 1 (open or answered)
        /// or 2 (feedback not released yet). Texto is null, 'countdown', 'feedback', 'unrealized',
        /// 'realized', or the URL of the first pending step. Role 4 gets a window from now until
        /// tomorrow, and gets feedback once every step of the round is saved. While the round is
        /// open, the call also closes earlier group rounds whose dates have passed.
        /// </summary>
        public ListaDto GetAvailability(int stepNumber, DatosUserDto dataUser, bool isFeedback)
        {
            // Texto starts as null, and that null decides below whether the general availability
            // checks run at all.
            var valueDto = new ListaDto { Valor = 0 };
            // Loaded with the caller's RolId and Grupo, before dataUser is replaced. When a group
            // JSON exists, the round dates come from the group's rows.
            var paramet = parametrizacionPro(dataUser.SimuladorId, dataUser);
            // stepNumber must belong to a configured section, because sectionMove is dereferenced
            // below without a null check.
            var sectionMove = paramet.SeccionJugadas.FirstOrDefault(x => x.PasoId == stepNumber);
            // Captured from the caller before dataUser is replaced by the stored row.
            var rolId = dataUser.RolId;
            dataUser = SelectDatosSimulation(dataUser);

            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);

            // Saved plays of the student; their PasoId and NumeroJugada values decide which steps
            // count as done.
            var sectionFinish = dataGame.Jugadas;

            ListFechas dateMove;


            if (dataGame.IdCaso.Equals(0))
                AssignCase(paramet, dataGame, dataUser);


            var caso = paramet.Casos.First(x => x.Activo);
            // Date window of the round this step belongs to. First throws when Fechas has no entry
            // for that round.
            dateMove = paramet.Fechas.First(x => x.Jugada == sectionMove.NumeroJugada);

            var fechaInicioMove = dateMove.FechaInicio;
            // This single value of now is used for every comparison in the call, so all checks
            // agree with each other.
            var dateNow = Convert.ToDateTime(DateTime.Now);

            // Inclusive window: the round is open when FechaInicio <= now <= FechaFin. Both sides
            // pass through the current culture's text form before comparing.
            if (Convert.ToDateTime(dateMove.FechaInicio.ToString()) <= dateNow && Convert.ToDateTime(dateMove.FechaFin.ToString()) >= dateNow)
            {

                // Id of the simulator's first round record, used to select this simulator's rows
                // among the group's rows.
                var value = SelectIdJugada(dataUser.SimuladorId);
                // Group rows in the order the data layer returns them. A row's position in this
                // list stands for its round number.
                var lastGrupalJugada = _jugada.SelectJugadaGrupo(dataUser.Grupo)
                                        .Where(x => x.IdJugada == value).ToList();
                // Sets Estado only on this in-memory date entry.
                dateMove.Estado = true;

                // Jugada - 1 indexes the group rows by position, so the list needs at least that
                // many rows; round 3, for example, reads element 2.
                var jugadaGrupaltemp = new JugadaGrupoDto
                {
                    Id = lastGrupalJugada[dateMove.Jugada - 1].Id,
                    IdJugada = value,
                    IdGrupo = dataUser.Grupo,
                    FechaInicio = dateMove.FechaInicio,
                    FechaFin = dateMove.FechaFin,
                    Estado = dateMove.Estado,
                    DineroInicial = 0
                };

                var i = 0;
                // Closes earlier rounds whose window has passed and whose row was modified before
                // the current round began. i counts only the rows it updates, and the Id written
                // is that of the row being tested.
                foreach (var row in lastGrupalJugada)
                {
                    // A row is closed only when all four tests pass: its window ended before now,
                    // and its ModificadoEn is older than both the start and the end of the current
                    // round. A row already modified during this round is left as is.
                    if (Convert.ToDateTime(row.FechaInicio.ToString()) < dateNow &&
                        Convert.ToDateTime(row.FechaFin.ToString()) < dateNow &&
                        Convert.ToDateTime(dateMove.FechaInicio.ToString()) > row.ModificadoEn &&
                        Convert.ToDateTime(dateMove.FechaFin.ToString()) > row.ModificadoEn)
                    {
                        var jugadaGrupaltemp2 = new JugadaGrupoDto
                        {
                            Id = row.Id,
                            IdJugada = value,
                            IdGrupo = dataUser.Grupo,
                            FechaInicio = row.FechaInicio,
                            FechaFin = row.FechaFin,
                            Estado = false,
                            DineroInicial = 0
                        };
                        // Saves Estado false for that row and keeps its own dates.
                        _jugada.UpdateJugadaGrupo(jugadaGrupaltemp2);
                        i = i + 1;
                    }
                }
            }
            DateTime endMoveTime;
            DateTime beginMoveTime;
            // The window used below starts at the round's start, and its end defaults to now.
            beginMoveTime = Convert.ToDateTime(fechaInicioMove.ToString());
            endMoveTime = dateNow;
            // Round 6 is the last one, so its end stays at now. For rounds 1 to 5 the end is the
            // next round's start; round 2, for example, ends when round 3's FechaInicio arrives.
            if (sectionMove.NumeroJugada != 6)
                endMoveTime = paramet.Fechas.First(x => x.Jugada == sectionMove.NumeroJugada + 1).FechaInicio;

            // Role 4 gets a window from now to one day later, so the countdown branch below cannot
            // fire for it.
            if (rolId == 4)
            {
                beginMoveTime = dateNow;
                endMoveTime = dateNow.AddDays(1);
            }

            if (rolId == 4)
            {
                // For role 4, a feedback request only reports whether this step was saved: Valor 1
                // if it was, 0 otherwise.
                if (isFeedback)
                {
                    if (sectionFinish.Any(x => x.PasoId == stepNumber))
                        valueDto.Valor = 1;

                    return valueDto;
                }

                //Listado de pasos por jugada
                var secciones = paramet.SeccionJugadas.Where(x => x.NumeroJugada == sectionMove.NumeroJugada).ToList();
                // Listado de jugadas realizadas por jugada
                var jugadasByMove = sectionFinish.Where(x => x.NumeroJugada == sectionMove.NumeroJugada).ToList();

                // Validamos si estan completas las jugadas para enviarle feedback
                if (secciones.Count == jugadasByMove.Count)
                {
                    // Compares counts, not ids. A round with 4 steps and 4 saved plays of that
                    // round sets 'feedback', which skips the general checks below.
                    valueDto.Texto = "feedback";
                }
            }

            // Reached by everyone except role 4 users who have saved every step of the round.
            if (valueDto.Texto == null)
            {
                if (isFeedback)
                {
                    // Feedback is held back (Valor 2) while the round's end is still ahead. After
                    // that, Valor is 1 if the step was saved and 0 otherwise. Example: asking
                    // about round 2 before round 3 starts returns 2.
                    if (Convert.ToDateTime(endMoveTime.ToString()) > dateNow)
                        valueDto.Valor = 2;
                    else if (sectionFinish.Any(x => x.PasoId == stepNumber))
                        valueDto.Valor = 1;

                    return valueDto;

                }

                // The date entry was already required above, so move is expected to be non-null
                // here.
                var move = paramet.Fechas.FirstOrDefault(x => x.Jugada == sectionMove.NumeroJugada);


                // Before the round starts, the page shows a countdown.
                if (dateNow < beginMoveTime)
                    valueDto.Texto = "countdown";
                else if (!move.Estado && rolId != 4)
                {
                    // A round whose Estado is false sends users other than role 4 to feedback when
                    // this step was saved. If it was not saved, Texto becomes 'unrealized'.
                    valueDto.Texto = "feedback";

                    if (!sectionFinish.Any(x => x.PasoId == stepNumber))
                        valueDto.Texto = "unrealized";

                }
                else
                {
                    // Open round: Valor is 1. The loop below then finds the first unsaved step of
                    // this round, in SeccionJugadas order.
                    valueDto.Valor = 1;

                    var stepsMove = paramet.SeccionJugadas.Where(x => x.NumeroJugada == sectionMove.NumeroJugada).ToList();

                    // 0 means nothing is pending, which relies on no real step having PasoId 0.
                    var sectionPending = 0;

                    foreach (var play in stepsMove)
                    {
                        if (!sectionFinish.Any(x => x.PasoId == play.PasoId))
                        {
                            sectionPending = play.PasoId;
                            break;
                        }
                    }

                    // All steps saved gives 'realized'. A pending step other than the requested
                    // one gives its URL so the page can redirect. When the requested step is
                    // itself the first pending one, Texto stays null.
                    if (sectionPending == 0)
                        valueDto.Texto = "realized";
                    else if (sectionPending != stepNumber)
                    {
                        // GetStep also records a visit for the pending step.
                        var stepInfo = GetStep(dataUser.SimuladorId, sectionPending, dataUser) as SeccionJugadaDto;
                        valueDto.Texto = stepInfo.UrlPaso;
                    }
                }
            }

            return valueDto;
        }

        /// <summary>
        /// Lists every round date entry with its dates in the current culture's short pattern. Each
        /// entry carries its grade from GetCalification, rounded to two places, and Activo 1 when
        /// now falls inside its window.
        /// </summary>
        public List<ListaFechasDto> GetCalendar(DatosUserDto dataUser)
        {
            dataUser = SelectDatosSimulation(dataUser);

            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            var data = _genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData;
            var paramet = parametrizacionPro(dataUser.SimuladorId, dataUser);
            // Parsed with the current culture; throws when FechaInicio is missing or not a date.
            var dateStart = DateTime.Parse(paramet.FechaInicio);
            var aux = dateStart.ToString();

            if (dataGame.IdCaso.Equals(0))
                AssignCase(paramet, dataGame, dataUser);


            // Requires an active case; First throws when none is flagged.
            var daysValue = paramet.Casos.First(x => x.Activo).IntervaloJugadas;

            var listFechas = new List<ListaFechasDto>();

            foreach (var jugada in paramet.Fechas)
            {
                decimal sumRating = 0;
                var jugadas = 0;
                for (int i = 0; i < dataGame.Jugadas.Count; i++)
                {
                    if (jugada.Jugada == dataGame.Jugadas[i].NumeroJugada)
                    {
                        jugadas++;
                        if (dataGame.Jugadas[i].CalificacionPasos != null)
                        {
                            foreach (var rating in dataGame.Jugadas[i].CalificacionPasos)
                            {
                                sumRating += Convert.ToDecimal(rating.Calificacion);
                            }
                        }
                    }
                }

                var calificacion = sumRating * 100;
                // GetCalification reloads the student and applies that round's weights. Math.Round
                // to two places turns 83.456 into 83.46.
                var calificacion2 = Math.Round(GetCalification(jugada.Jugada, dataUser), 2);

                // Id carries the round number, taken from the date entry.
                var listaFechasInt = new ListaFechasDto
                {
                    Id = jugada.Jugada,
                    FechaInicio = jugada.FechaInicio.ToString(dateFormat()),
                    FechaFin = jugada.FechaFin.ToString(dateFormat()),
                    Calificacion = calificacion2 == 0 ? 0 : calificacion2,
                    Activo = Convert.ToDateTime(jugada.FechaInicio.ToString()) <= Convert.ToDateTime(DateTime.Now.ToString()) &&
                        Convert.ToDateTime(jugada.FechaFin.ToString()) >= Convert.ToDateTime(DateTime.Now.ToString()) ? 1 : 0
                };


                listFechas.Add(listaFechasInt);
            }
            return listFechas;
        }

        /// <summary>
        /// Builds what a step displays. Steps 24 and 25 reuse the sheets of steps 5 and 7 but
        /// return the longer factor list. Step 23 returns the CPE matrix. Other steps go to the
        /// builder for their sheet, and unknown steps return null. Factor counts and the workbook
        /// come from the group parametrization, whose case list is replaced by the simulator's.
        /// </summary>
        public object GetData(DatosUserDto dtoUser, int stepNumber, bool isFeedback)
        {
            var dataGame = Util.GetDataJsonJuego(SelectDatosSimulation(dtoUser).DatosVarsJson);
            var data = _genericDal.SelectJsonByIdSimulator(dtoUser.SimuladorId).JsonData;
            
            // Reads JsonData with no null check on the returned object, so the group must have a
            // JSON record for this simulator.
            var grupalJsonProceso = _genericDal.SelectJsonGrupo(dtoUser.Grupo, dtoUser.SimuladorId, null).JsonData;
            int step = stepNumber;


            // Creando 2 pasos con la misma data del la hoja excel de paso 5 y 7
            if (step == 24)
            {
                step = 5;
            }
            if (step == 25)
            {
                step = 7;
            }


            var paramet = Util.GetDataJsonProceso(data).Parametrizacion;
            var grupalParametrizacion = Util.GetDataJsonProceso(grupalJsonProceso).Parametrizacion;
            // Cases, and with them the workbook path, come from the simulator JSON, which SaveCase
            // and BeginGame keep up to date.
            grupalParametrizacion.Casos = paramet.Casos;

            // Move type of the remapped step. When it is 0 the factor counts below stay 0.
            var idType = Util.SelectTypeOfMove(step);

            // First throws when no case is active.
            var idCaseAssigned = grupalParametrizacion.Casos.First(x => x.Activo).Id;
            var path = grupalParametrizacion.Casos.First(x => x.Id == idCaseAssigned).RutaExcel;


            // Leaves path at the RutaExcel of the last active case in list order, so with several
            // active cases the last one wins.
            foreach (var x in grupalParametrizacion.Casos)
            {
                if (!x.Activo) continue;
                path = x.RutaExcel;
            }





            // Step 23 reads several sheets itself, so it returns before the single-sheet read
            // below.
            if (step == 23)
                return GetMatrixCPE(path);

            var quantityFactorsCorrect = 0;
            var quantityFactorsSpecific = 0;

            if (idType != 0)
            {
                // CantidadRegistros is how many correct rows sit at the top of the sheet;
                // RegistrosEspecificos is how many rows marked 'especifico' follow them.
                quantityFactorsCorrect = grupalParametrizacion.Tipos.First(x => x.Id == idType).CantidadRegistros;
                quantityFactorsSpecific = grupalParametrizacion.Tipos.First(x => x.Id == idType).RegistrosEspecificos;
            }

            // The sheet name comes from the remapped step, so 24 and 25 read the same sheets as 5
            // and 7.
            var factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(step), path);

            // Trayendo el nuevo excel de analisis
            if (stepNumber == 24)
                return GetAnalysisFactorsComplet(factors);


            // Tests the unmapped stepNumber to tell 24 and 25 apart from 5 and 7, which share
            // their sheets.
            if (stepNumber == 25)
                return GetAnalysisFactorsComplet(factors);


            switch (step)
            {
                case 1:
                case 2:
                case 4:
                    // Steps 1, 2 and 4 return the correct rows mixed with random distractor rows,
                    // in shuffled order.
                    return GetRandomFactors(factors, path, dtoUser.SimuladorId, idType, quantityFactorsCorrect, quantityFactorsSpecific);
                case 3:
                    // Step 3 is built from the student's own round 1 answers to steps 1 and 2, not
                    // from the workbook.
                    return GetExternFactors(dataGame.Jugadas.Where(x => x.NumeroJugada == 1).ToList());
                case 5:
                case 7:
                    return GetAnalysisFactors(factors);
                case 6:
                case 8:
                case 18:
                case 20:
                    // Steps 18 and 20 include column 7 as Factor (allData true); steps 6 and 8
                    // leave it blank.
                    var continueFinlar = false;

                    if (new[] { 18, 20 }.Contains(step))
                        continueFinlar = true;

                    return GetMatrix(factors, idType, continueFinlar);
                case 9:
                    return GetMpc(factors);
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    return GetDofa(factors);
                case 19:
                case 21:
                    return GetSpace(factors, step);
                case 22:
                    // Feedback shows the workbook's answer graph. Otherwise the student's own
                    // SPACE averages are returned.
                    if (isFeedback)
                        return GetCorrectGraphicSpace(factors);
                    else
                        return GetGraphicSpace(dtoUser);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the start date of the round that holds the step, formatted yyyy-MM-dd. The date
        /// comes from parametrizacionPro, so it reflects the group rows when a group JSON exists.
        /// </summary>
        public string GetInitDate(int stepNumber, DatosUserDto dataUser)
        {
            dataUser = SelectDatosSimulation(dataUser);
            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            var data = _genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData;
            var paramet = parametrizacionPro(dataUser.SimuladorId, dataUser);
            var sectionMove = paramet.SeccionJugadas.FirstOrDefault(x => x.PasoId == stepNumber);
            // Requires an active case; First throws otherwise.
            var daysValue = paramet.Casos.First(x => x.Activo).IntervaloJugadas;

            // sectionMove must exist for this step, or this line throws.
            var dateStartMove = paramet.Fechas.First(x => x.Jugada == sectionMove.NumeroJugada).FechaInicio;

            return Convert.ToDateTime(dateStartMove.ToString()).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Merges the stored step definition with its section (round number and step list) and its
        /// move type from the group parametrization, falling back to the simulator JSON. It then
        /// records the visit. Returns null when no step has that number.
        /// </summary>
        public object GetStep(int idSimulator, int stepNumber, DatosUserDto dataUser)
        {
            var step = _genericDal.GetPaso(stepNumber, idSimulator);
            // InsertSimulation and GetLastStep read a null result as the end of the step list.
            if (step == null) return null;
            var idType = Util.SelectTypeOfMove(stepNumber);

            var findUser = _genericDal.SelectJsonByIdSimulator(idSimulator);
            var data = findUser.JsonData;

            var grupalData = _genericDal.SelectJsonGrupo(dataUser.Grupo, idSimulator, null).JsonData;
            // When the group's JsonData is null, the simulator's JSON is used.
            var paramet = Util.GetDataJsonProceso(grupalData ?? data).Parametrizacion;            

            // A section must exist for the step, because its NumeroJugada and Pasos are copied
            // without a null check.
            var section = paramet.SeccionJugadas.FirstOrDefault(x => x.PasoId == stepNumber);
            var type = paramet.Tipos.FirstOrDefault(x => x.Id == idType);

            var stepInteraction = new SeccionJugadaDto
            {
                Paso = step.Paso,
                Descripcion = step.Descripcion,
                PasoId = step.PasoId,
                Texto = step.Texto,
                Title = step.Title,
                UrlPaso = step.UrlPaso,
                UrlVideo = step.UrlVideo,
                Tipo = type,
                NumeroJugada = section.NumeroJugada,
                Pasos = section.Pasos
            };
            // finishPlay false only marks the step as entered and refreshes its last-visit time.
            updateJugadaVista(dataUser, stepInteraction, false);


            return stepInteraction;
        }

        /// <summary>
        /// Returns false when the step was not saved. Otherwise it returns the saved play and the
        /// correct factors: read from the workbook for steps 1, 2, 4, 19 and 21, rebuilt from the
        /// student's answers for step 3, and empty for any other step.
        /// </summary>
        public object GetFeedback(DatosUserDto dataUser, int idStep, int numberStepMove)
        {
            var dataGame = Util.GetDataJsonJuego(SelectDatosSimulation(dataUser).DatosVarsJson);
            var moveUser = dataGame.Jugadas;

            // The return type is object so that the same method can return false or the feedback
            // DTO.
            if (!moveUser.Any(x => x.PasoId == idStep))
                return false;

            var paramet = parametrizacionPro(dataUser.SimuladorId, dataUser);

            var idType = Util.SelectTypeOfMove(idStep);
            var quantityFactorsCorrect = 0;
            if (idType != 0)
            {
                quantityFactorsCorrect = paramet.Tipos.First(x => x.Id == idType).CantidadRegistros;
            }

            var path = "";
            var factors = new DataTable();
            var match = new List<FactorDiagnosticoDto>();

            switch (idStep)
            {
                case 1:
                case 2:
                case 4:
                    path = paramet.Casos.First(x => x.Activo).RutaExcel;
                    factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                    // allData true keeps the answer columns Factor, Dofa and Ranking, which are
                    // blank when the step is shown.
                    match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                    break;
                case 3:
                    // Step 3's correct set comes from the student's own steps 1 and 2, whatever
                    // round they were saved in.
                    match = GetExternFactors(dataGame.Jugadas);
                    break;
                case 19:
                    path = paramet.Casos.First(x => x.Activo).RutaExcel;
                    factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                    match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                    break;
                case 21:
                    path = paramet.Casos.First(x => x.Activo).RutaExcel;
                    factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                    match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                    break;
            }

            // JugadaRealizada is the first saved play with this step id.
            return new RetroalimentacionAnalisisDto
            {
                JugadaRealizada = moveUser.First(x => x.PasoId == idStep),
                FactoresCorrectos = match
            };
        }

        /// <summary>
        /// Tutor-side variant of GetFeedback. It returns the correct factors, the student's
        /// submitted factors as FactorDiagnosticoUserDto items, the round number and a JSON text of
        /// the student's data. Returns false when the step was not saved.
        /// </summary>
        public object GetFeedbackUser(DatosUserDto dataUser, int idStep, int jugada)
        {
            var dataGame = Util.GetDataJsonJuego(SelectDatosSimulation(dataUser).DatosVarsJson);
            var moveUser = dataGame.Jugadas;       


            if (!moveUser.Any(x => x.PasoId == idStep))
                return false;                

            var paramet = parametrizacionPro(dataUser.SimuladorId, dataUser);

            var idType = Util.SelectTypeOfMove(idStep);
            var quantityFactorsCorrect = 0;
            if (idType != 0)
            {
                quantityFactorsCorrect = paramet.Tipos.First(x => x.Id == idType).CantidadRegistros;
            }

            var path = "";
            var factors = new DataTable();
            var match = new List<FactorDiagnosticoDto>();
            var matchUser = new List<FactorDiagnosticoUserDto>();
            var jsonMoveUser = "";


            // Rounds 3 to 5 read the step's sheet and keep the saved play's DatosJson text; all
            // three branches do the same work.
            if (jugada == 3 || jugada == 4 || jugada == 5)
            {
                switch (jugada)
                {
                    case 3:
                        
                        // The Any check above ensures this First finds a play.
                        var move3 = moveUser.First(x => x.PasoId == idStep);
                       
                        path = paramet.Casos.First(x => x.Activo).RutaExcel;
                        factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                        match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                        jsonMoveUser = move3.DatosJson;
                        break;
                    case 4:
                        
                        var move4 = moveUser.First(x => x.PasoId == idStep);
                      
                        path = paramet.Casos.First(x => x.Activo).RutaExcel;
                        factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                        match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                        jsonMoveUser = move4.DatosJson;
                        break;
                    case 5:
                        
                        var move5 = moveUser.First(x => x.PasoId == idStep);
                       
                        path = paramet.Casos.First(x => x.Activo).RutaExcel;
                        factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                        match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                        jsonMoveUser = move5.DatosJson;
                        break;
                }
            }

            // Round 6 joins every saved play's DatosJson with commas inside brackets. Three plays
            // a, b and c give "[a,b,c]".
            if (jugada == 6)
            {               
                jsonMoveUser = "[";
                int i = 1;
                foreach (var item in moveUser)
                {
                    if (i < moveUser.Count)
                        jsonMoveUser+=item.DatosJson+",";
                    else
                        jsonMoveUser += item.DatosJson;
                    i++;
                }              
                jsonMoveUser += "]";
            }

            // For steps 1 to 4 this replaces jsonMoveUser with the move type as text and looks up
            // the play whose PasoId equals that type id.
            switch (idStep)
            {
                case 1:
                case 2:
                case 4:
                    var move1 = moveUser.First(x => x.PasoId == idType);
                    path = paramet.Casos.First(x => x.Activo).RutaExcel;
                    factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(idStep), path);
                    match = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                    jsonMoveUser = Convert.ToString(idType);

                    // Copies each factor the student saved in that play's DatosJson.
                    matchUser = GetCorrectFactorsUser(move1, idType, quantityFactorsCorrect, true);
                    break;
                case 3:
                    jsonMoveUser = Convert.ToString(idType);
                    
                    var move = moveUser.First(x => x.PasoId == idType);
                    match = GetExternFactors(dataGame.Jugadas);
                    matchUser = GetCorrectFactorsUser(move, idType, quantityFactorsCorrect, true);
                    break;               
            }

            return new RetroalimentacionAnalisisUserDto
            {

                JugadaRealizada = matchUser,
                FactoresCorrectos = match,
                Jugada = jugada,
                JsonJugadaUsuario = jsonMoveUser
            };
        }

        /// <summary>
        /// Grades one round from the stored step scores. Rounds 1 to 5 use their own weighting
        /// helper, round 6 is fixed at 100, and any other number gives 0. Missing game data or a
        /// null plays list also gives 0.
        /// </summary>
        public decimal GetCalification(int moveNumber, DatosUserDto dataUser)
        {
            dataUser = SelectDatosSimulation(dataUser);
            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            if (dataGame == null) return 0;
            if (dataGame.Jugadas == null) return 0;
            // Only plays tagged with this round feed the helper, and an empty list makes each
            // helper return 0.
            var currentMove = dataGame.Jugadas.Where(x => x.NumeroJugada == moveNumber).ToList();

            switch (moveNumber)
            {
                case 1:
                    return GetCalificationOne(currentMove);
                case 2:
                    return GetCalificationTwo(currentMove);
                case 3:
                    return GetCalificationThree(currentMove);
                case 4:
                    return GetCalificationFour(currentMove);
                case 5:
                    return GetCalificationFive(currentMove);
                case 6:
                    return 100;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns six Calificacion entries, one per round 1 to 6, computed with the same helpers
        /// as GetCalification. With no game data or no plays list, it returns six zero entries
        /// whose Jugada is 0.
        /// </summary>
        public List<Calificacion> GetCalificationReporte(DatosUserDto dataUser)
        {
            dataUser = SelectDatosSimulation(dataUser);
            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            var listCalification = new List<Calificacion>();
            // Scratch holder whose Rating is overwritten for each round. A new entry is built from
            // it each time, so the entries in the list are separate objects.
            var temp1 = new Calificacion { Jugada = 0, Rating = 0 };

            if (dataGame == null || dataGame.Jugadas == null)
            {
                // Runs for i = 1 to 6, giving six placeholder entries.
                for (int i = 1; i < 7; i++)
                {
                    temp1 = new Calificacion { Jugada = 0, Rating = 0 };
                    listCalification.Add(temp1);
                }
                return listCalification;
            }
                
               
            // One pass per round 1 to 6, each filtering the plays of that round.
            for (int i = 1; i < 7; i++)
            {
                var currentMove = dataGame.Jugadas.Where(x => x.NumeroJugada == i).ToList();
                if (i == 1)
                {
                    temp1.Rating = GetCalificationOne(currentMove);
                }
                   
                if (i == 2)
                {
                    temp1.Rating = GetCalificationTwo(currentMove);
                }
                  
                if (i == 3)
                {
                    temp1.Rating = GetCalificationThree(currentMove);
                }

                if (i == 4)
                {
                    temp1.Rating = GetCalificationFour(currentMove);
                }
                   
                if (i == 5)
                {
                    temp1.Rating = GetCalificationFive(currentMove);
                }
                  
                if (i == 6)
                {
                    // Round 6 is fixed at 100, as in GetCalification.
                    temp1.Rating = 100;
                }
                         
                var temp2 = new Calificacion { Jugada = i, Rating = temp1.Rating };
                listCalification.Add(temp2);              

            }
            return listCalification;
        }

        /// <summary>
        /// For the round that contains idStep, returns its step count and its lowest and highest
        /// PasoId. A round with steps 5 to 8 gives Valor 4, CantidadMinima 5 and CantidadMaxima 8.
        /// </summary>
        public ListaPlusDto GetQuantitySections(DatosUserDto dataUser, int idStep)
        {
            var sections = parametrizacionPro(dataUser.SimuladorId, dataUser).SeccionJugadas;
            // First throws when idStep is in no section.
            var jugada = sections.First(x => x.PasoId == idStep).NumeroJugada;

            var listSections = sections.Where(x => x.NumeroJugada == jugada).ToList();

            var numeroBase = listSections.OrderBy(x => x.PasoId).First().PasoId;
            var numeroTop = listSections.OrderByDescending(x => x.PasoId).First().PasoId;

            return new ListaPlusDto
            {
                Valor = listSections.Count,
                CantidadMaxima = numeroTop,
                CantidadMinima = numeroBase
            };
        }

        /// <summary>
        /// Uploads a case. It checks the file types and the name, saves both files, appends the
        /// case to the simulator JSON and writes that JSON to the group. It then checks the
        /// workbook sheets for steps 1 to 22; if one fails, it removes the case again through
        /// updateGame and answers 'error'. Answers carry Valor 'success', 'warning' or 'error', and
        /// any exception gives the generic error answer.
        /// </summary>
        public ListStringDto SaveCase(HttpPostedFile pdfFile, HttpPostedFile excelFile, string caseName,
                                      int interval, int idSimulator, int activo, DatosUserDto dtoUser)
        {
            var answer = new ListStringDto();

            try
            {
                var findUser = _genericDal.SelectJsonByIdSimulator(idSimulator);
                var data = findUser.JsonData;
                // Keeps at most the first 15 characters of the base name and turns spaces into
                // underscores. 'Caso práctico final.pdf' becomes 'Caso_práctico_f' before
                // RemoveDiacritics and the extension are applied.
                string fileName = new string(Path.GetFileNameWithoutExtension(pdfFile.FileName).Take(15).ToArray()).Replace(" ", "_");
                fileName = Util.RemoveDiacritics(fileName) + Path.GetExtension(pdfFile.FileName);

                string excelName = new string(Path.GetFileNameWithoutExtension(excelFile.FileName).Take(15).ToArray()).Replace(" ", "_");
                excelName = Util.RemoveDiacritics(excelName) + Path.GetExtension(excelFile.FileName);

                // ?? guards against a null extension. Comparisons ignore case, so '.PDF' and
                // '.XLSX' pass.
                var pdfExtension = Path.GetExtension(pdfFile.FileName) ?? "";
                var excelExtension = Path.GetExtension(excelFile.FileName) ?? "";
                var excelExtensions = new[] { ".xlsx", ".xlsm", ".xls" };

                if (!string.Equals(pdfExtension, ".pdf", StringComparison.OrdinalIgnoreCase) ||
                    !excelExtensions.Any(x => string.Equals(x, excelExtension, StringComparison.OrdinalIgnoreCase)))
                {
                    answer.Texto = "El caso debe ser un archivo PDF y los datos un libro de Excel";
                    answer.Valor = "warning";
                    return answer;
                }

                var parametri = Util.GetDataJsonProceso(data);
                var cases = parametri.Parametrizacion.Casos;

                // The new id is the list count plus one, so 3 existing cases give id 4. It also
                // names the upload folder.
                var lastId = 1;
                // Validar que no se cree un caso con el mismo nombre anterior
                if (cases.Count > 0)
                {
                    lastId = cases.Count + 1;
                    // The new name is trimmed; the comparison with stored names is exact and
                    // case-sensitive.
                    var exist = cases.Any(x => x.Nombre == caseName.Trim());

                    if (exist)
                    {
                        answer.Texto = "Ya existe un caso con ese nombre";
                        answer.Valor = "warning";
                        return answer;
                    }
                }


                // PathUploads is concatenated directly, so the setting must end with a path
                // separator.
                var filePath = ConfigurationManager.AppSettings["PathUploads"] + idSimulator.ToString() + "\\Casos-" + dtoUser.IdentAlumno + "\\" + lastId.ToString() + "\\";

                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }


                // Both files are written before any sheet is checked.
                pdfFile.SaveAs(filePath + fileName);
                excelFile.SaveAs(filePath + excelName);

                var caseTemp = new CasoDto
                {
                    Id = lastId,
                    Nombre = caseName.Trim(),
                    IntervaloJugadas = interval,
                    RutaExcel = filePath + excelName,
                    RutaPdf = filePath + fileName,
                    Activo = activo == 1 ? true : false
                };
                // cases is the list inside parametri, so Add already changes the parametrization
                // that gets serialized below.
                cases.Add(caseTemp);
                parametri.Parametrizacion.Casos = cases;


                var estructJson = new EstructJsonDto
                {
                    SimuladorId = idSimulator,
                    JsonData = Util.SetDataToJsonProceso(parametri)
                };

                // The simulator JSON is saved first. The same JSON then updates the group's
                // record, or creates it when there is none.
                _genericDal.UpdJsonSimulador(estructJson);

                //actualizar grupal

                var jsonGrupoIni = _genericBI.SelectJsonGrupo(dtoUser.Grupo, findUser.SimuladorId, dtoUser.IdentAlumno);

                // CreadoPor is kept from an existing group record; ActualizadoPor is filled only
                // when updating one.
                var grupalJsonProceso = new EstructuJsonGrupoDto
                {
                    IdEstructura = findUser.IdEstruct,
                    IdGrupo = dtoUser.Grupo,
                    JsonData = Util.SetDataToJsonProceso(parametri),
                    CreadoEn = Convert.ToDateTime(DateTime.Now.ToString()),
                    CreadoPor = jsonGrupoIni == null ? dtoUser.IdentAlumno : jsonGrupoIni.CreadoPor,
                    ActualizadoPor = jsonGrupoIni == null ? null : dtoUser.IdentAlumno,
                    IdSimulador = dtoUser.SimuladorId
                };

                if (jsonGrupoIni != null)
                {
                    grupalJsonProceso.Id = jsonGrupoIni.Id;
                    _genericBI.UpdateJsonGrupo(grupalJsonProceso);
                }
                else
                {
                    _genericBI.CreateJsonGrupo(grupalJsonProceso);
                }

                //// Trayendo el excel de analisis
                for (int i = 1; i < 23; i++)
                {
                    // Reads the sheet for each step from 1 to 22. validExcel then runs that step's
                    // builder and reports whether it threw.
                    var factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(i), filePath + excelName);

                    var validacionexcel = validExcel(i, factors, filePath + excelName, dtoUser);

                    if (validacionexcel == false)
                    {
                        answer.Texto = "El excel tiene campos vacíos.";
                        answer.Valor = "error";
                        // Removes the new case by its stored workbook path and saves through
                        // updateGame, which rewrites the simulator JSON and the group JSON if one
                        // exists. The uploaded files stay on disk.
                        parametri.Parametrizacion.Casos = cases.Where(x => x.RutaExcel != filePath + excelName).ToList();
                        updateGame(parametri.Parametrizacion, dtoUser);
                        return answer;
                    }
                }

                answer.Texto = "Se ha guardado el caso correctamente";
                answer.Valor = "success";
                return answer;
            }
            catch (Exception e)
            {
                // Any exception, such as a null file argument or an IO failure, ends here with the
                // generic error answer.
                answer.Texto = "Ha ocurrido un error al guardar el caso";
                answer.Valor = "error";
                return answer;
            }
        }

        /// <summary>
        /// Returns true when the builder for stepNumber runs over the sheet without throwing. It
        /// returns false on any exception or on an unknown step. Step 3 has no sheet to check and
        /// passes. The builders' results are discarded; only the absence of an exception counts.
        /// </summary>
        public bool validExcel(int stepNumber, DataTable factors, string path, DatosUserDto dtoUser)
        {
            try
            {
                // Passed to GetRandomFactors, whose generic-factor read takes the workbook from
                // path.
                var idSimulator = 11;
                var paramet = parametrizacionPro(dtoUser.SimuladorId, dtoUser);

                var idType = Util.SelectTypeOfMove(stepNumber);
                // Loads or creates the caller's simulation row, even though only the sheet is
                // being checked.
                var dataGame = Util.GetDataJsonJuego(SelectDatosSimulation(dtoUser).DatosVarsJson);

                var quantityFactorsCorrect = 0;
                var quantityFactorsSpecific = 0;

                if (idType != 0)
                {
                    quantityFactorsCorrect = paramet.Tipos.First(x => x.Id == idType).CantidadRegistros;
                    quantityFactorsSpecific = paramet.Tipos.First(x => x.Id == idType).RegistrosEspecificos;
                }

                var match = new List<FactorDiagnosticoDto>();

                switch (stepNumber)
                {
                    case 1:
                    case 2:
                    case 4:
                        // Parses correct rows, specific rows and the Pestel rows 26 to 35; any bad
                        // cell makes the whole step invalid.
                        GetRandomFactors(factors, path, idSimulator, idType, quantityFactorsCorrect, quantityFactorsSpecific);
                        break;                    
                    case 3:
                        break;
                    case 5:
                    case 7:
                        GetAnalysisFactors(factors);
                        break;
                    case 6:
                    case 8:
                    case 18:
                    case 20:
                        var continueFinlar = false;

                        if (new[] { 18, 20 }.Contains(stepNumber))
                            continueFinlar = true;

                        GetMatrix(factors, idType, continueFinlar);
                        break;
                    case 9:
                        GetMpc(factors);
                        break;
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                        GetDofa(factors);
                        break;
                    case 19:
                    case 21:
                        GetSpace(factors, stepNumber);
                        break;
                    case 22:
                        // Step 22 is checked against the layout of the answer graph.
                        GetCorrectGraphicSpace(factors);
                        break;
                    default:
                        // Step numbers without a builder count as invalid.
                        return false;
                }

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts or reschedules the game for a group. It stores the start date, cases and round
        /// dates in the simulator JSON, then writes one group row per round: existing rows are
        /// updated by position, otherwise new rows are inserted. Finally it copies the JSON to the
        /// group record and returns the rows written. Exceptions are rethrown with their message
        /// only.
        /// </summary>
        public List<JugadaGrupoDto> BeginGame(ParametrizacionProcesoDto parametrization, List<ListFechas> fechas,
                                              DatosUserDto dtoUser)
        {
            try
            {
                var idSimulator = parametrization.IdSimulador;
                var dateStart = parametrization.FechaInicio;

                var findUser = _genericDal.SelectJsonByIdSimulator(idSimulator);

                var paramet = Util.GetDataJsonProceso(findUser.JsonData);
                paramet.Parametrizacion.FechaInicio = dateStart;
                paramet.Parametrizacion.IdSimulador = idSimulator;
                paramet.Parametrizacion.Casos = parametrization.Casos;

                for (int i = 0; i < parametrization.Casos.Count; i++)
                {
                    paramet.Parametrizacion.Casos[i].Activo = parametrization.Casos[i].Activo;
                }


                DateTime dateNow = DateTime.Now;
                DateTime nowHourDateTime = Convert.ToDateTime(dateNow.ToString());

                foreach (var item in fechas)
                {
                    var hourStart = new TimeSpan(0, 0, 0);
                    var hourEnd = new TimeSpan(0, 0, 0);

                    // Both dates are cut to midnight. A round from the 3rd to the 10th runs from
                    // 3rd 00:00 to 10th 00:00, so the 10th itself falls outside the window.
                    item.FechaInicio = item.FechaInicio.Date + hourStart;
                    item.FechaFin = item.FechaFin.Date + hourEnd;

                    // The round whose window contains now gets Estado true; other rounds keep the
                    // Estado the caller sent.
                    if (Convert.ToDateTime(item.FechaInicio.ToString()) <= nowHourDateTime &&
                        Convert.ToDateTime(item.FechaFin.ToString()) >= nowHourDateTime)
                    {
                        fechas.Where(x => x.Jugada == item.Jugada).FirstOrDefault().Estado = true;

                    }
                }

                paramet.Parametrizacion.Fechas = fechas;
                var dataJson = Util.SetDataToJsonProceso(paramet);

                var estructJson = new EstructJsonDto
                {
                    SimuladorId = idSimulator,
                    JsonData = dataJson
                };

                _genericDal.UpdJsonSimulador(estructJson);


                _genericBI.SelectJsonGrupo(dtoUser.Grupo, idSimulator, dtoUser.IdentAlumno);

                // sección para Fecha de jugadas
                var idJugada = SelectIdJugada(idSimulator);

                // Existing group rows for this simulator's round id. When any exist, they are
                // overwritten in the order of fechas.
                var lastGrupalJugada = _jugada.SelectJugadaGrupo(dtoUser.Grupo)
                                        .Where(x => x.IdJugada == idJugada).ToList();

                var fechasAlumno = new List<JugadaGrupoDto>();

                if (lastGrupalJugada.Count != 0)
                {
                    int x = 0;
                    foreach (var fecha in fechas)
                    {
                        // Each fecha updates the row at the same position and keeps that row's Id;
                        // the third fecha, for example, updates the third row.
                        if (lastGrupalJugada[x].IdJugada == idJugada)
                        {
                            var jugadaGrupal = new JugadaGrupoDto
                            {
                                Id = lastGrupalJugada[x].Id,
                                IdJugada = idJugada,
                                IdGrupo = dtoUser.Grupo,
                                FechaInicio = fecha.FechaInicio,
                                FechaFin = fecha.FechaFin,
                                Estado = fecha.Estado,
                                DineroInicial = 0
                            };

                            // CreadoPor is filled only for rounds whose end has already passed.
                            if (Convert.ToDateTime(fecha.FechaInicio.ToString()) <= nowHourDateTime &&
                                Convert.ToDateTime(fecha.FechaFin.ToString()) < nowHourDateTime)
                            {
                                jugadaGrupal.CreadoPor = dtoUser.IdentAlumno;
                            }

                            _jugada.UpdateJugadaGrupo(jugadaGrupal);

                            fechasAlumno.Add(jugadaGrupal);

                            x = x + 1;

                        }
                    }
                }
                else
                {
                    foreach (var fecha in fechas)
                    {
                        var jugadaGrupal = new JugadaGrupoDto
                        {
                            IdJugada = idJugada,
                            IdGrupo = dtoUser.Grupo,
                            FechaInicio = fecha.FechaInicio,
                            FechaFin = fecha.FechaFin,
                            Estado = fecha.Estado,
                            CreadoPor = dtoUser.IdentAlumno,
                            DineroInicial = 0
                        };

                        // New rows get CreadoPor and leave Id to the data layer.
                        _jugada.InsertJugadaGrupo(jugadaGrupal);
                        fechasAlumno.Add(jugadaGrupal);
                    }
                }

                // The group record is created or updated with the same JSON just saved for the
                // simulator.
                var jsonGrupoIni = _genericBI.SelectJsonGrupo(dtoUser.Grupo, findUser.SimuladorId, dtoUser.IdentAlumno);

                var grupalJsonProceso = new EstructuJsonGrupoDto
                {
                    IdEstructura = findUser.IdEstruct,
                    IdGrupo = dtoUser.Grupo,
                    JsonData = dataJson,
                    CreadoEn = Convert.ToDateTime(DateTime.Now.ToString()),
                    CreadoPor = jsonGrupoIni == null ? dtoUser.IdentAlumno : jsonGrupoIni.CreadoPor,
                    ActualizadoPor = jsonGrupoIni == null ? null : dtoUser.IdentAlumno,
                    IdSimulador = idSimulator
                };

                if (jsonGrupoIni != null)
                {
                    grupalJsonProceso.Id = jsonGrupoIni.Id;
                    _genericBI.UpdateJsonGrupo(grupalJsonProceso);
                }
                else
                {
                    _genericBI.CreateJsonGrupo(grupalJsonProceso);
                }


                return (fechasAlumno);


            }
            catch (Exception e)
            {
                // Only the message survives; the inner exception's type and stack are not kept.
                throw new Exception(e.Message);
            }
        }
        
        /// <summary>
        /// Replaces the case list in the simulator JSON and, when the group has a JSON record,
        /// writes the same JSON to it. Returns false on any exception.
        /// </summary>
        public bool updateGame(ParametrizacionProcesoDto parametrization, DatosUserDto dtoUser)
        {
            try
            {
                var findUser = _genericDal.SelectJsonByIdSimulator(parametrization.IdSimulador);

                var paramet = Util.GetDataJsonProceso(findUser.JsonData);
                paramet.Parametrizacion.IdSimulador = parametrization.IdSimulador;
                paramet.Parametrizacion.Casos = parametrization.Casos;

                var estructJson = new EstructJsonDto
                {
                    SimuladorId = parametrization.IdSimulador,
                    JsonData = Util.SetDataToJsonProceso(paramet)
                };

                _genericDal.UpdJsonSimulador(estructJson);


                var jsonGrupoIni = _genericBI.SelectJsonGrupo(dtoUser.Grupo, findUser.SimuladorId, dtoUser.IdentAlumno);

                if (jsonGrupoIni != null)
                {
                    // Unlike SaveCase and BeginGame, this path only updates an existing group
                    // record, and it sets ActualizadoEn instead of CreadoEn.
                    var grupalJsonProceso = new EstructuJsonGrupoDto
                    {
                        Id = jsonGrupoIni.Id,
                        IdEstructura = findUser.IdEstruct,
                        IdGrupo = dtoUser.Grupo,
                        JsonData = estructJson.JsonData,
                        ActualizadoEn = Convert.ToDateTime(DateTime.Now.ToString()),
                        ActualizadoPor = dtoUser.IdentAlumno
                    };

                    _genericBI.UpdateJsonGrupo(grupalJsonProceso);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tutor view of one student's round. It reloads that student's simulation row and returns
        /// GetFeedbackUser results for each saved play of the round. Round 6 yields a single entry
        /// built from the first play, or a null entry when there are none.
        /// </summary>
        public RetroalimentacionTutorUserDto GetResultPlay(string usuario, int jugada, string idGrupo)
        {
            var usuarios = new UsuarioAdo().SelectListUserByGrupo(idGrupo).Select(X => X.Id == usuario).FirstOrDefault();



            // SEcción de Jugada

            var dto = new DatosUserDto();
            dto.Grupo = idGrupo;
            dto.IdentAlumno = usuario;
            // The simulator id is set here, not taken from the caller.
            dto.SimuladorId = 11;


            dto = SelectDatosSimulation(dto);
            var dataGame = Util.GetDataJsonJuego(dto.DatosVarsJson);


            // Plays of the requested round, in stored order.
            var resul = dataGame.Jugadas.Where(x => x.NumeroJugada == jugada).ToList();


            var resultPlay = new RetroalimentacionTutorUserDto
            {
                Jugada = new List<RetroalimentacionAnalisisUserDto>()
            };


            if (jugada == 6)
            {
                // dynamic is used because GetFeedbackUser returns object.
                dynamic tempRes = resul.Count == 0 ? null : GetFeedbackUser(dto, resul[0].PasoId, jugada);
                resultPlay.Jugada.Add(tempRes);
            }else
            {
                foreach (var item in resul)
                {
                    dynamic tempRes = GetFeedbackUser(dto, item.PasoId, jugada);
                    resultPlay.Jugada.Add(tempRes);
                }
            }
            return resultPlay;
        }

        /// <summary>
        /// Builds one report row per user of the group, with the six round ratings from
        /// GetCalificationReporte. Returns an empty list when the group has no users.
        /// </summary>
        public List<ReporteProcesoDto> SelectReport(int idSimulator, string idGrupo)
        {
            //find users
            var listUsers = new UsuarioAdo().SelectListUserByGrupo(idGrupo);

            var reporte = new List<ReporteProcesoDto>();

            if (listUsers != null && listUsers.Count > 0)
            {
                foreach (var user in listUsers)
                {
                    // Grupal false is set for the lookup. A user without a simulation row gets one
                    // created by SelectDatosSimulation inside GetCalificationReporte.
                    var usuario = new DatosUserDto
                    {
                        SimuladorId = idSimulator,
                        IdentAlumno = user.Id,
                        Grupo = user.Grupo,
                        Grupal = false
                    };

                    var rating = new List<Calificacion>();

                    rating = GetCalificationReporte(usuario);

                    var userReporte = new ReporteProcesoDto
                    {
                        Nombre = user.Nombre,
                        Ratings = rating,
                        Id = user.Id
                    };

                    reporte.Add(userReporte);
                }
            }

            return (reporte);
        }                

        /// <summary>
        /// Saves one step answer. It rejects duplicates, grades the play with QualifyPlay, appends
        /// it with a timestamp, saves the row with PasoId set to this step and marks the visit
        /// finished. Valor tells the caller what comes next: 0 for a duplicate, 1 when the next
        /// step is in the same round (Texto holds its URL), 2 when the round or the step list ends.
        /// </summary>
        public ListaDto InsertSimulation(JugadaProcesoDto dataToInsert, DatosUserDto dataUser)
        {
            var response = new ListaDto();
            dataUser = SelectDatosSimulation(dataUser);
            var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            var listMoves = dataGame.Jugadas;

            // A game JSON without a plays list starts with an empty one.
            if (listMoves == null)
                listMoves = new List<JugadaProcesoDto>();

            // Only a match on all three keys counts as a duplicate; step 12 with a different
            // NumeroPasoJugada is accepted.
            var jugadaExist = listMoves.Any(x => x.PasoId == dataToInsert.PasoId && x.NumeroJugada == dataToInsert.NumeroJugada
                                && x.NumeroPasoJugada == dataToInsert.NumeroPasoJugada);

            if (jugadaExist)
            {
                response.Valor = 0;
                response.Texto = "La jugada ya había sido guardada anteriormente";
                return response;
            }
            // Grading runs before the save so CalificacionPasos is stored with the play. It reads
            // the active case's workbook.
            QualifyPlay(dataToInsert, dataGame.IdCaso, dataUser);

            // Stored as text in the current culture's format.
            dataToInsert.FechaCreacion = DateTime.Now.ToString();
            listMoves.Add(dataToInsert);
            dataGame.Jugadas = listMoves;

            dataUser.DatosVarsJson = Util.SetDataJsonJuego(dataGame);
            dataUser.PasoId = dataToInsert.PasoId;

            _genericDal.UpdateUser(dataUser);

            // Looks up a step definition using NumeroJugada as the step number.
            var stepInfo = _genericDal.GetPaso(dataToInsert.NumeroJugada, dataToInsert.IdSimulador);

            // Paso is the answered step's id, so the visit entry for that step is the one marked
            // finished.
            var stepInteraction = new SeccionJugadaDto
            {
                Paso = dataUser.PasoId,
                Descripcion = stepInfo.Descripcion,
                PasoId = stepInfo.PasoId,
                Texto = stepInfo.Texto,
                Title = stepInfo.Title,
                UrlPaso = stepInfo.UrlPaso,
                UrlVideo = stepInfo.UrlVideo                
            };
            updateJugadaVista(dataUser, stepInteraction, true);

            // Looks at the following step number; GetStep also records a visit for it.
            dynamic step = GetStep(dataToInsert.IdSimulador, dataToInsert.PasoId + 1, dataUser);

            // After step 8, a step 9 in another round gives Valor 2, while a step 9 in the same
            // round gives Valor 1 and its URL.
            if (step == null || step.NumeroJugada != dataToInsert.NumeroJugada)
                response.Valor = 2;
            else if (step.NumeroJugada == dataToInsert.NumeroJugada)
            {
                response.Valor = 1;
                response.Texto = step.UrlPaso;
            }

            return response;
        }
        #endregion
        #region Private Methods

        public string ActiveCaso(string idCaso)
        {
            return "true";
        }

        /// <summary>
        /// Loads the student's simulation row for simulator, student and group. When that row has
        /// no game JSON, it seeds DatosVarsJson from the simulator's DataJuego template, inserts a
        /// new simulation row and returns the caller's object. Most public methods call it first so
        /// they work on stored data.
        /// </summary>
        private DatosUserDto SelectDatosSimulation(DatosUserDto data)
        {
            // dataTemp is the same object as data, so the caller's DTO itself gets the seeded
            // JSON.
            var dataTemp = data;
            var response = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);
            // A stored row that has game JSON is returned in place of the caller's object.
            if (response.DatosVarsJson != null)
                return response;

            var paramet = Util.GetDataJsonProceso(_genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData);
            dataTemp.DatosVarsJson = Util.SetDataJsonJuego(paramet.DataJuego);

            _genericDal.InsertSimulacion(dataTemp);
            return dataTemp;
        }

        /// <summary>
        /// Builds the factor list for steps 1, 2 and 4. It starts from the correct rows. For types
        /// other than 4 it adds two random generic Pestel rows and three random specific rows; for
        /// type 4 it adds up to ten random specific rows. The whole list is then shuffled. A null
        /// or empty table gives an empty list.
        /// </summary>
        private List<FactorDiagnosticoDto> GetRandomFactors(DataTable factors, string path, int idSimulator,
                                                            int idTipo, int quantityFactorsCorrect, int quantityFactorsSpecific)
        {
            var response = new List<FactorDiagnosticoDto>();

            if (factors != null && factors.Rows.Count > 0)
            {
                // Called without allData, so Factor, Dofa and Ranking stay blank for the student
                // to fill in.
                var factoresCorrectos = GetCorrectFactors(factors, idTipo, quantityFactorsCorrect);
                var factoresEspecificos = GetSpecificFactors(factors, idTipo, quantityFactorsCorrect, quantityFactorsSpecific);

                if (idTipo != 4)
                {
                    // Ordering by Guid.NewGuid() shuffles, and Take keeps the first few. With 10
                    // generic rows this adds 2 of them; with 6 specific rows the next line adds 3.
                    var factoresGenericos = GetGenericFactors(idSimulator, path).OrderBy(x => Guid.NewGuid()).ToList().Take(2).ToList();
                    var factoresEspecifico = factoresEspecificos.OrderBy(x => Guid.NewGuid()).ToList().Take(3).ToList();

                    foreach (var factor in factoresGenericos)
                    {
                        factoresCorrectos.Add(factor);
                    }
                    foreach (var factor in factoresEspecifico)
                    {
                        factoresCorrectos.Add(factor);
                    }
                }
                else
                {
                    var factoresEspecifico = factoresEspecificos.OrderBy(x => Guid.NewGuid()).ToList().Take(10).ToList();

                    foreach (var factor in factoresEspecifico)
                    {
                        factoresCorrectos.Add(factor);
                    }
                }

                // A final shuffle mixes the distractors in with the correct rows.
                foreach (var factor in factoresCorrectos.OrderBy(x => Guid.NewGuid()).ToList())
                {
                    response.Add(factor);
                }
            }

            return response;
        }

        /// <summary>
        /// Reads the answer rows of a sheet, with the layout chosen by TableName. 'A Externo' and
        /// 'A Interno' read rows 1 to quantity, capped at row 20. MEFE and MEFI read rows 4 to
        /// quantity with ids 1 to 10. SPACE reads four fixed blocks. Any other sheet reads rows 1
        /// to quantity, filling its answer columns only when allData is true. Non-numeric id or
        /// ranking cells throw.
        /// </summary>
        private List<FactorDiagnosticoDto> GetCorrectFactors(DataTable factors, int idTipo, int quantityFactorsCorrect, bool allData = false)
        {
            var response = new List<FactorDiagnosticoDto>();

            if (factors.TableName == "A Externo" || factors.TableName == "A Interno")
            {
                for (int i = 1; i <= quantityFactorsCorrect; i++)
                {
                    // Rows past 20 are skipped, so a quantity of 25 yields 20 factors.
                    if (i >= 21)
                        continue;

                    var factorDiagnostico = new FactorDiagnosticoDto
                    {
                        Factor = factors.Rows[i][0].ToString(),
                        Dofa = factors.Rows[i][1].ToString(),
                        FactorCritico = factors.Rows[i][2].ToString(),
                        Ranking = int.Parse(factors.Rows[i][3].ToString())
                    };
                    response.Add(factorDiagnostico);
                }
            }
            else if (factors.TableName == "MEFE" || factors.TableName == "MEFI")
            {
                // Here quantity acts as the last row index, not a count: a quantity of 13 reads
                // rows 4 to 13.
                for (int i = 4; i <= quantityFactorsCorrect; i++)
                {
                    // Keeps rows with a non-empty column 7 and an id from 1 to 10.
                    if (factors.Rows[i][7].ToString() != "" && int.Parse(factors.Rows[i][0].ToString()) > 0 &&
                        int.Parse(factors.Rows[i][0].ToString()) < 11)
                    {
                        var factorDiagnostico = new FactorDiagnosticoDto
                        {
                            IdVar = int.Parse(factors.Rows[i][0].ToString()),
                            FactorCritico = factors.Rows[i][1].ToString(),
                            Peso = factors.Rows[i][2].ToString() == "" ? 0 : Convert.ToDecimal(factors.Rows[i][2].ToString()),
                            ClasificacionTipo = factors.Rows[i][3].ToString(),
                            Ranking = int.Parse(factors.Rows[i][4].ToString()),
                            Puntuacion = Convert.ToDecimal(factors.Rows[i][5].ToString())
                        };
                        response.Add(factorDiagnostico);
                    }
                }
            }
            else if (factors.TableName == "SPACE")
            {
                // The SPACE sheet has four blocks: columns 0-2 and 3-5 over rows 3-13 and 3-11,
                // then the same columns over rows 18-29 and 18-28. Each block keeps rows with text
                // and an id inside its own limit.
                for (int i = 3; i <= 13; i++)
                {
                    // A blank score cell becomes 0; this block accepts ids 1 to 12.
                    if (factors.Rows[i][1].ToString() != "" && int.Parse(factors.Rows[i][0].ToString()) > 0 &&
                        int.Parse(factors.Rows[i][0].ToString()) < 13)
                    {
                        var factorDiagnostico = new FactorDiagnosticoDto
                        {
                            IdVar = int.Parse(factors.Rows[i][0].ToString()),
                            Factor = factors.Rows[i][1].ToString(),
                            Puntuacion = factors.Rows[i][2].ToString() == "" ? 0 : Convert.ToDecimal(factors.Rows[i][2].ToString())
                        };
                        response.Add(factorDiagnostico);
                    }
                }

                for (int i = 3; i <= 11; i++)
                {
                    if (factors.Rows[i][4].ToString() != "" && int.Parse(factors.Rows[i][3].ToString()) > 0 &&
                        int.Parse(factors.Rows[i][3].ToString()) < 13)
                    {
                        var factorDiagnostico = new FactorDiagnosticoDto
                        {
                            IdVar = int.Parse(factors.Rows[i][3].ToString()),
                            Factor = factors.Rows[i][4].ToString(),
                            Puntuacion = factors.Rows[i][5].ToString() == "" ? 0 : Convert.ToDecimal(factors.Rows[i][5].ToString())
                        };
                        response.Add(factorDiagnostico);
                    }
                }

                for (int i = 18; i <= 29; i++)
                {
                    if (factors.Rows[i][1].ToString() != "" && int.Parse(factors.Rows[i][0].ToString()) > 0 &&
                        int.Parse(factors.Rows[i][0].ToString()) < 29)
                    {
                        var factorDiagnostico = new FactorDiagnosticoDto
                        {
                            IdVar = int.Parse(factors.Rows[i][0].ToString()),
                            Factor = factors.Rows[i][1].ToString(),
                            Puntuacion = factors.Rows[i][2].ToString() == "" ? 0 : Convert.ToDecimal(factors.Rows[i][2].ToString())
                        };
                        response.Add(factorDiagnostico);
                    }
                }

                for (int i = 18; i <= 28; i++)
                {
                    if (factors.Rows[i][4].ToString() != "" && int.Parse(factors.Rows[i][3].ToString()) > 0 &&
                        int.Parse(factors.Rows[i][3].ToString()) < 28)
                    {
                        var factorDiagnostico = new FactorDiagnosticoDto
                        {
                            IdVar = int.Parse(factors.Rows[i][3].ToString()),
                            Factor = factors.Rows[i][4].ToString(),
                            Puntuacion = factors.Rows[i][5].ToString() == "" ? 0 : Convert.ToDecimal(factors.Rows[i][5].ToString())
                        };
                        response.Add(factorDiagnostico);
                    }
                }
            }
            else
            {
                // Default layout: column 0 is the id, 1 the factor, 2 the DOFA label, 3 the
                // critical factor, 4 the description, 5 the magnitude and 6 the ranking.
                for (int i = 1; i <= quantityFactorsCorrect; i++)
                {
                    var factorDiagnostico = new FactorDiagnosticoDto
                    {
                        IdVar = int.Parse(factors.Rows[i][0].ToString()),
                        Factor = allData ? factors.Rows[i][1].ToString() : "",
                        FactorCritico = factors.Rows[i][3].ToString(),
                        Dofa = allData ? factors.Rows[i][2].ToString() : "",
                        Descripcion = factors.Rows[i][4].ToString(),
                        Magnitud = factors.Rows[i][5].ToString(),
                        IdTipo = idTipo,                        
                        Ranking = allData ? int.Parse(factors.Rows[i][6].ToString()) : 0,
                        Distractor = "no"
                    };
                    // Distractor 'no' marks a correct row. QualifyFactorsSelected and
                    // QualifyRanking grade only rows carrying this mark.
                    response.Add(factorDiagnostico);
                }
            }

            return response;
        }

        /// <summary>
        /// Copies each factor the student saved in the play's DatosJson into a
        /// FactorDiagnosticoUserDto.
        /// </summary>
        private List<FactorDiagnosticoUserDto> GetCorrectFactorsUser(JugadaProcesoDto play, int idTipo, int quantityFactorsCorrect, bool allData = false)
        {
            var response = new List<FactorDiagnosticoUserDto>();

            var playug = Util.GetDataJsonFactorDiagnosticoUserList(play.DatosJson);

            foreach (var item in playug)
            {
                var factorDiagnostico = new FactorDiagnosticoUserDto
                {
                    IdVar = item.IdVar,
                    Factor = item.Factor,
                    FactorCritico = item.FactorCritico,
                    Dofa = item.Dofa,
                    Descripcion = item.Descripcion,
                    Magnitud = item.Magnitud,
                    IdTipo = item.IdTipo,
                    Ranking = item.Ranking,
                    Distractor = item.Distractor
                };
                response.Add(factorDiagnostico);
            }

            return response;
        }

        /// <summary>
        /// Reads the rows just below the correct ones, from correct+1 to correct+specific; 10
        /// correct and 6 specific read rows 11 to 16. The answer fields stay blank and Distractor
        /// is 'especifico'.
        /// </summary>
        private List<FactorDiagnosticoDto> GetSpecificFactors(DataTable factors, int idTipo, int quantityFactorsCorrect, int quantityFactorsSpecific)
        {
            var firstFactSpecific = quantityFactorsCorrect + 1;
            var lastFactSpecific = quantityFactorsCorrect + quantityFactorsSpecific;

            var response = new List<FactorDiagnosticoDto>();

            for (int i = firstFactSpecific; i <= lastFactSpecific; i++)
            {
                var factorDiagnostico = new FactorDiagnosticoDto
                {
                    IdVar = int.Parse(factors.Rows[i][0].ToString()),
                    Factor = "",
                    FactorCritico = factors.Rows[i][3].ToString(),
                    Dofa = "",
                    Descripcion = factors.Rows[i][4].ToString(),
                    Magnitud = factors.Rows[i][5].ToString(),
                    IdTipo = idTipo,
                    Distractor = "especifico"
                };
                response.Add(factorDiagnostico);
            }

            return response;
        }

        /// <summary>
        /// Reads rows 26 to 35 of the Pestel sheet in the same workbook as generic distractors,
        /// with IdTipo 0.
        /// </summary>
        private List<FactorDiagnosticoDto> GetGenericFactors(int idSimulator, string path)
        {
            var factors = _procesoDal.ReadExcelFile("Pestel", path);
            var response = new List<FactorDiagnosticoDto>();

            for (int i = 26; i < 36; i++)
            {
                var factorDiagnostico = new FactorDiagnosticoDto
                {
                    IdVar = int.Parse(factors.Rows[i][0].ToString()),
                    Factor = "",
                    FactorCritico = factors.Rows[i][3].ToString(),
                    Dofa = "",
                    Descripcion = factors.Rows[i][4].ToString(),
                    Magnitud = factors.Rows[i][5].ToString(),
                    IdTipo = 0,
                    Distractor = "generico"
                };
                response.Add(factorDiagnostico);
            }

            return response;
        }

        /// <summary>
        /// Takes the student's saved answers to steps 1 and 2 and keeps the factors ranked 1 to 10
        /// from each. It tags them type 3 and resets Ranking to 0, so step 3 can rank them again.
        /// First throws when either step is missing.
        /// </summary>
        private List<FactorDiagnosticoDto> GetExternFactors(List<JugadaProcesoDto> movesUser)
        {
            var externFactors = Util.GetDataJsonFactores(movesUser.First(x => x.PasoId == 1).DatosJson);
            var internFactors = Util.GetDataJsonFactores(movesUser.First(x => x.PasoId == 2).DatosJson);
            var response = new List<FactorDiagnosticoDto>();

            response.AddRange(externFactors.Where(x => x.Ranking > 0 && x.Ranking < 11).ToList());
            response.AddRange(internFactors.Where(x => x.Ranking > 0 && x.Ranking < 11).ToList());

            response.ForEach(u =>
            {
                u.IdTipo = 3;
                u.Ranking = 0;
            });

            return response;
        }

        /// <summary>
        /// Rows 1 to 16 become factors whose IdVar is their row index; later rows are ignored. The
        /// result is shuffled, and a non-integer ranking cell throws.
        /// </summary>
        private List<FactorDiagnosticoDto> GetAnalysisFactors(DataTable factors)
        {
            var response = new List<FactorDiagnosticoDto>();
            var responseOrder = new List<FactorDiagnosticoDto>();
            var index = 0;

            foreach (DataRow row in factors.Rows)
            {
                if (index > 0 && index < 17)
                {
                    var factorDiagnostico = new FactorDiagnosticoDto
                    {
                        IdVar = index,
                        Factor = row[0].ToString(),
                        FactorCritico = row[2].ToString(),
                        Dofa = row[1].ToString(),
                        Ranking = int.Parse(row[3].ToString())
                    };

                    response.Add(factorDiagnostico);
                }

                index++;
            }

            foreach (var factor in response.OrderBy(x => Guid.NewGuid()).ToList())
            {
                responseOrder.Add(factor);
            }

            return responseOrder;
        }

        /// <summary>
        /// Same as GetAnalysisFactors but reads rows 1 to 19; steps 24 and 25 use it.
        /// </summary>
        private List<FactorDiagnosticoDto> GetAnalysisFactorsComplet(DataTable factors)
        {
            var response = new List<FactorDiagnosticoDto>();
            var responseOrder = new List<FactorDiagnosticoDto>();
            var index = 0;

            foreach (DataRow row in factors.Rows)
            {
                if (index > 0 && index < 20)
                {
                    var factorDiagnostico = new FactorDiagnosticoDto
                    {
                        IdVar = index,
                        Factor = row[0].ToString(),
                        FactorCritico = row[2].ToString(),
                        Dofa = row[1].ToString(),
                        Ranking = int.Parse(row[3].ToString())
                    };

                    response.Add(factorDiagnostico);
                }

                index++;
            }

            foreach (var factor in response.OrderBy(x => Guid.NewGuid()).ToList())
            {
                responseOrder.Add(factor);
            }

            return responseOrder;
        }

        /// <summary>
        /// Reads a two-block matrix sheet. The top block takes its heading from row 1 and its
        /// factors from rows 4 to 19; the bottom block takes its heading from row 20 and its
        /// factors from rows 23 to 38. Each block stops at the first row with an empty critical
        /// factor or an unparsable cell.
        /// </summary>
        private MatrizDto GetMatrix(DataTable factors, int idType, bool allData = true)
        {           
            var matrix = new MatrizDto {IdTipo = idType};

            var subMatrix = new SubMatrizDto();
            var listFactors = new List<FactorDiagnosticoDto>();

            for (int i = 4; i < 20; i++)
            {
                try
                {
                    // Read inside the try, so a missing heading row ends the block with no
                    // factors.
                    subMatrix.Dofa = factors.Rows[1][0].ToString();

                    var factor = new FactorDiagnosticoDto
                    {
                        IdVar = int.Parse(factors.Rows[i][0].ToString()),
                        Factor = allData ? factors.Rows[i][7].ToString() : "",
                        FactorCritico = factors.Rows[i][1].ToString(),
                        Peso = decimal.Parse(factors.Rows[i][2].ToString()),
                        ClasificacionTipo = factors.Rows[i][3].ToString(),
                        Clasificacion = int.Parse(factors.Rows[i][4].ToString()),
                        Puntuacion = decimal.Parse(factors.Rows[i][5].ToString())
                    };

                    // An empty critical factor marks the end of the block.
                    if (factor.FactorCritico == null || factor.FactorCritico == "")
                        break;

                    listFactors.Add(factor);
                }
                catch
                {
                    // A parse failure, such as text in the weight column, also ends the block; the
                    // rows already read are kept.
                    break;
                }                
            }
            subMatrix.Factores = listFactors;
            matrix.MatrizTop = subMatrix;

            subMatrix = new SubMatrizDto();
            listFactors = new List<FactorDiagnosticoDto>();

            for (int i = 23; i < 39; i++)
            {
                try
                {
                    subMatrix.Dofa = factors.Rows[20][0].ToString();

                    var factor = new FactorDiagnosticoDto
                    {
                        IdVar = int.Parse(factors.Rows[i][0].ToString()),
                        Factor = allData ? factors.Rows[i][7].ToString() : "",
                        FactorCritico = factors.Rows[i][1].ToString(),
                        Peso = decimal.Parse(factors.Rows[i][2].ToString()),
                        ClasificacionTipo = factors.Rows[i][3].ToString(),
                        Clasificacion = int.Parse(factors.Rows[i][4].ToString()),
                        Puntuacion = decimal.Parse(factors.Rows[i][5].ToString())
                    };

                    if (factor.FactorCritico == null || factor.FactorCritico == "")
                        break;

                    listFactors.Add(factor);
                }
                catch
                {
                    break;
                }                
            }
            subMatrix.Factores = listFactors;
            matrix.MatrizBottom = subMatrix;

            return matrix;
        }

        /// <summary>
        /// Builds the competitive profile matrix. Ten factors with weights come from rows 4 to 13,
        /// and four companies take their names from row 1 at columns 3, 6, 9 and 12. Each company
        /// gets one entry per factor with scores set to 0. Classification text is read from the
        /// company's column only when allData is true, which is how QualifyPlay gets the answers.
        /// </summary>
        private MatrizMPCDto GetMpc(DataTable factors, bool allData = false)
        {
            var matrix = new MatrizMPCDto();
            var listFactors = new List<FactorDiagnosticoDto>();

            for (int i = 4; i < 14; i++)
            {
                var factor = new FactorDiagnosticoDto
                {
                    IdVar = int.Parse(factors.Rows[i][0].ToString()),
                    FactorCritico = factors.Rows[i][1].ToString(),
                    Peso = decimal.Parse(factors.Rows[i][2].ToString())
                };
                listFactors.Add(factor);
            }

            matrix.Empresas = new List<EmpresaMPCDto>
            {
                new EmpresaMPCDto
                {
                    Nombre = factors.Rows[1][3].ToString(),
                    Puntuacion = 0
                },
                new EmpresaMPCDto
                {
                    Nombre = factors.Rows[1][6].ToString(),
                    Puntuacion = 0
                },
                new EmpresaMPCDto
                {
                    Nombre = factors.Rows[1][9].ToString(),
                    Puntuacion = 0
                },
                new EmpresaMPCDto
                {
                    Nombre = factors.Rows[1][12].ToString(),
                    Puntuacion = 0
                }
            };

            // Company k reads column 3 + 3k, in line with the name columns, while j walks rows 4
            // onward in step with the factor list.
            var index = 3;
            foreach (var empresa in matrix.Empresas)
            {
                var listFactorsTemp = new List<FactorEmpresaDto>();
                var j = 4;
                foreach (var factor in listFactors)
                {
                    var factorTemp = new FactorEmpresaDto
                    {
                        IdFactor = factor.IdVar,
                        Puntuacion = 0,
                        Peso = factor.Peso,
                        ClasificacionTipo = allData ? factors.Rows[j][index].ToString() : "",
                        Clasificacion = 0
                    };

                    listFactorsTemp.Add(factorTemp);
                    j++;
                }

                empresa.Factores = listFactorsTemp;
                index = index + 3;
            }

            matrix.Factores = listFactors;
            return matrix;
        }

        /// <summary>
        /// Reads a DOFA strategy sheet. Top factors come from rows 3 to 14 (columns 2-3), bottom
        /// factors from rows 18 to 31 (columns 0-1), and strategies from rows 35 to 54. Strategies
        /// with their factor ids form the correct list, and every strategy text is also returned
        /// shuffled for selection.
        /// </summary>
        private MatrizDofaProcesoDto GetDofa(DataTable factors)
        {
            var listMatrices = new List<FactorDofaProcesoDto>();
            var factores = new List<ListStringDto>();

            for (int i = 3; i < 15; i++)
            {
                if (factors.Rows[i][3].ToString() != "")
                {
                    var factorTemp = new ListStringDto
                    {
                        Valor = factors.Rows[i][2].ToString(),
                        Texto = factors.Rows[i][3].ToString()
                    };
                    factores.Add(factorTemp);
                }
                else
                    continue;
            }

            var topMatrix = new FactorDofaProcesoDto
            {
                IdTipoDofa = "top",
                Factores = factores
            };
            listMatrices.Add(topMatrix);

            factores = new List<ListStringDto>();

            for (int i = 18; i < 32; i++)
            {
                if (factors.Rows[i][1].ToString() != "")
                {
                    var factorTemp = new ListStringDto
                    {
                        Valor = factors.Rows[i][0].ToString(),
                        Texto = factors.Rows[i][1].ToString()
                    };
                    factores.Add(factorTemp);
                }
                else
                    continue;
            }

            var bottomMatrix = new FactorDofaProcesoDto
            {
                IdTipoDofa = "bottom",
                Factores = factores
            };
            listMatrices.Add(bottomMatrix);

            var estrategiasTemp = new List<string>();

            var strategiesReturn = new List<EstrategiasDofaProcesoDto>();
            var idFactorsTop = new List<int>();
            var idFactorsBotton = new List<int>();
            var listIndex = 0;
            var dto = new EstrategiasDofaProcesoDto();
            // A row with text in column 1 starts a new strategy and closes the previous one;
            // columns 2 and 3 add ids to the current one. Rows 'S1' with ids 1/2, then a blank row
            // with id 3 in column 2, then 'S2' close S1 with top {1,3} and bottom {2}.
            for (int i = 35; i < 55; i++)
            {
                if (factors.Rows[i][1].ToString() != "")
                {
                    estrategiasTemp.Add(factors.Rows[i][1].ToString());
                }

                // A strategy enters the correct list only when the next strategy row closes it, so
                // the list holds at most four entries, closed by the second through fifth texts.
                if (factors.Rows[i][1].ToString() != "" && listIndex <= 4)
                {
                    if (listIndex != 0)
                    {
                        dto.IdFactoresTop = idFactorsTop;
                        dto.IdFactoresBottom = idFactorsBotton;
                        strategiesReturn.Add(dto);
                        dto = new EstrategiasDofaProcesoDto();
                        idFactorsTop = new List<int>();
                        idFactorsBotton = new List<int>();
                    }

                    dto.Estrategia = factors.Rows[i][1].ToString();

                    listIndex++;
                }

                // Once four strategies are stored, the id columns are ignored.
                if (strategiesReturn.Count != 4)
                {
                    if (factors.Rows[i][2].ToString() != "")
                    {
                        idFactorsTop.Add(int.Parse(factors.Rows[i][2].ToString()));
                    }

                    if (factors.Rows[i][3].ToString() != "")
                    {
                        idFactorsBotton.Add(int.Parse(factors.Rows[i][3].ToString()));
                    }
                }
            }

            var response = new MatrizDofaProcesoDto
            {
                Factores = listMatrices,
                EstrategiasCorrectas = strategiesReturn,
                EstrategiasSeleccionables = estrategiasTemp.OrderBy(x => Guid.NewGuid()).ToList()
            };

            return response;
        }

        /// <summary>
        /// Grades a play in place by setting CalificacionPasos, using the active case's workbook.
        /// PasoId picks both the sheet and the grader.
        /// </summary>
        private void QualifyPlay(JugadaProcesoDto play, int idCase, DatosUserDto dataUser)
        {
            var paramet = parametrizacionPro(dataUser.SimuladorId, dataUser);

            var path = paramet.Casos.First(x => x.Activo).RutaExcel;
            var factors = new DataTable();

            if (play.PasoId == 18 || play.PasoId == 20)
            {
                // Steps 18 and 20 are graded against GetSpace for steps 19 and 21, so they read
                // those steps' sheets.
                factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(play.PasoId + 1), path);
            }
            else
            {
                factors = _procesoDal.ReadExcelFile(Util.SelectSheetName(play.PasoId), path);
            }
            var idType = Util.SelectTypeOfMove(play.PasoId);

            switch (play.PasoId)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    var quantityFactorsCorrect = paramet.Tipos.First(x => x.Id == idType).CantidadRegistros;
                    var factorsUser = Util.GetDataJsonFactores(play.DatosJson);

                    // Step 3 grades only the ranking of the student's factors, as a single entry.
                    if (play.PasoId == 3)
                    {
                        var rankingQualify = new List<CalificacionDto> { QualifyRanking(factorsUser, quantityFactorsCorrect) };
                        play.CalificacionPasos = rankingQualify;
                        return;
                    }

                    var correctData = GetCorrectFactors(factors, idType, quantityFactorsCorrect, true);
                    play.CalificacionPasos = QualifyFactorsSelected(factorsUser, correctData, quantityFactorsCorrect);
                    break;
                case 5:
                case 7:
                    var currentInfo = Util.GetDataJsonJuegoAnalisis(play.DatosJson);
                    var correctFactorData = GetAnalysisFactors(factors);
                    play.CalificacionPasos = QuialifyAnalysis(currentInfo, correctFactorData);
                    break;
                case 6:
                case 8:
                    var sentence = play.DatosJson;
                    play.CalificacionPasos = QualifyMatrix(Util.GetDataJsonMatrix(sentence), idType);
                    break;
                case 9:
                    play.CalificacionPasos = QualifyMpc(Util.GetDataJsonMPC(play.DatosJson), GetMpc(factors, true));
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    play.CalificacionPasos = QualifyDofa(GetDofa(factors), play.NumeroPasoJugada, play.DatosJson);
                    break;
                // Pasos Space 18 al 22
                case 18:
                // GetSpace(PasoId + 1) supplies the correct PF/PC lists (19) or PA/PI lists (21)
                // that the selection is compared with.
                case 20:
                    play.CalificacionPasos = QualifyMatrixSelected(GetSpace(factors, play.PasoId + 1), play.DatosJson);
                    break;
                case 19:
                case 21:
                    play.CalificacionPasos = QualifyMatrixCalification(play.DatosJson, GetCorrectFactors(factors, idType, 46, true));
                    break;
                case 22:
                    play.CalificacionPasos = QualifyGraphic(GetCorrectGraphicSpace(factors), play.DatosJson, dataUser);
                    break;
            }
        }


        /// <summary>
        /// Scores the SPACE graph out of 4 points. x and y earn 1 each when they equal PI + PC and
        /// PF + PA, computed from the student's own step 19 and 21 averages. Quadrant and strategy
        /// names earn 2 when they match the signs of the student's x and y. The result is one
        /// percent score, so 3 points give 75.
        /// </summary>
        private List<CalificacionDto> QualifyGraphic(GraficoSpaceProcesoDto correctGraphic, string dataJson, DatosUserDto dataUser)
        {
            var graphicPlayer = Util.GetDataJsonSpaceGraphic(dataJson);

            var test4 = GetGraphicSpace(dataUser);

            var correctCuadrante = graphicPlayer.Cuadrante;
            var correctEstrategias = graphicPlayer.Estrategias;

            var correctxValor = graphicPlayer.xValor;
            var correctyValor = graphicPlayer.yValor;


            // Parsed with en-US, so a dot is the decimal separator whatever the server culture.
            var correctxValorDecimal = Convert.ToDecimal(correctxValor, new CultureInfo("en-US"));
            var correctyValorDecimal = Convert.ToDecimal(correctyValor, new CultureInfo("en-US"));

            // Finds each average by the label Util.SelectPosicion returns for its code; the label
            // must be present or .Valor throws.
            var PI = test4.Where(d => d.Texto == Util.SelectPosicion("PI")).FirstOrDefault().Valor;
            var PA = test4.Where(d => d.Texto == Util.SelectPosicion("PA")).FirstOrDefault().Valor;
            var PC = test4.Where(d => d.Texto == Util.SelectPosicion("PC")).FirstOrDefault().Valor;
            var PF = test4.Where(d => d.Texto == Util.SelectPosicion("PF")).FirstOrDefault().Valor;

            var xValorReal = decimal.Parse(PI) + decimal.Parse(PC);
            var yValorReal = decimal.Parse(PF) + decimal.Parse(PA);

            var xValList = correctxValorDecimal;
            var yValList = correctyValorDecimal;

            var totalPoints = (decimal)0.0;


            // Exact decimal equality: 1.5 equals 1.50, but 1.49 does not.
            if (xValList == xValorReal)
            {
                totalPoints = totalPoints + 1;
            }
            if (yValList == yValorReal)
            {
                totalPoints = totalPoints + 1;
            }


            // The origin and points with x or y at 0 fall only under quadrant 1's test (>= 0). The
            // other quadrants require strict signs.
            if (xValList >= 0 && yValList >= 0 && correctCuadrante == Util.SelectQuadrant(1) && correctEstrategias == Util.SelectStrategies(1))
            {
                totalPoints = totalPoints + 2;
            }
            else if (xValList > 0 && yValList < 0 && correctCuadrante == Util.SelectQuadrant(4) && correctEstrategias == Util.SelectStrategies(4))
            {
                totalPoints = totalPoints + 2;
            }
            else if (xValList < 0 && yValList > 0 && correctCuadrante == Util.SelectQuadrant(2) && correctEstrategias == Util.SelectStrategies(2))
            {
                totalPoints = totalPoints + 2;
            }
            else if (xValList < 0 && yValList < 0 && correctCuadrante == Util.SelectQuadrant(3) && correctEstrategias == Util.SelectStrategies(3))
            {
                totalPoints = totalPoints + 2;
            }


            return new List<CalificacionDto>
            {
                new CalificacionDto{ Calificacion = (totalPoints/4) * 100}
            };
        }

        /// <summary>
        /// Scores SPACE ratings. A rated factor earns 1 point when the student's rating lands in
        /// the right band, where one band is 4..6 or -3..-1 and the other is 1..3 or -6..-4. The
        /// result is points out of 16 as a percent, capped at 100, so 12 points give 75.
        /// </summary>
        private List<CalificacionDto> QualifyMatrixCalification(string jsonData, List<FactorDiagnosticoDto> factors)
        {
            var analysisPlayer = Util.GetDataJsonSpaceMatrix(jsonData);
            decimal totalPoints = 0;

            foreach (var quadrant in analysisPlayer.Cuadrantes)
            {
                for (var index = 0; index < quadrant.Factores.Count; index++)
                {
                    var ranking = quadrant.Factores[index].Calificacion;
                    // Matches the student's FactorCritico against Factor in the correct list.
                    // Every rated factor must be found, because .Puntuacion is read without a null
                    // check.
                    var correctRanking = factors.FirstOrDefault(x => x.Factor == quadrant.Factores[index].FactorCritico);

                    if ((correctRanking.Puntuacion >= 4 && correctRanking.Puntuacion <= 6) || (correctRanking.Puntuacion >= -3 && correctRanking.Puntuacion <= -1))
                    {
                        if ((ranking >= 4 && ranking <= 6) || (ranking >= -3 && ranking <= -1))
                        {
                            totalPoints = totalPoints + 1;
                        }
                    }
                    else if ((ranking >= 1 && ranking <= 3) || (ranking >= -6 && ranking <= -4))
                    {
                        // When the correct value is outside the first band, the student scores for
                        // any rating in 1..3 or -6..-4.
                        totalPoints = totalPoints + 1;
                    }
                }
            }

            return new List<CalificacionDto>
            {
                new CalificacionDto{ Calificacion = (totalPoints/16) * 100 > 100 ? 100 : (totalPoints/16) * 100}
            };
        }

        /// <summary>
        /// Counts the student's upper and lower selections found in the first and second correct
        /// quadrants, 1 point each. The result is a percent of 16, capped at 100, so 10 found
        /// selections give 62.5.
        /// </summary>
        private List<CalificacionDto> QualifyMatrixSelected(MatrizSpaceDto correctMatrix, string jsonData)
        {
            var selectedLists = Util.GetDataJsonJuegoAnalisisList(jsonData);
            var bandera = false;
            decimal totalPoints = (decimal)0.0;

            for (int i = 0; i < selectedLists.ListaSuperior.Count; i++)
            {

                // Any error for an item, such as a missing quadrant, is swallowed and that item
                // scores 0.
                try
                {
                    if (correctMatrix.Cuadrantes[0].Factores.Where(x => x.FactorCritico == selectedLists.ListaSuperior[i]).FirstOrDefault() != null)
                    {
                        bandera = true;
                        totalPoints = totalPoints + (decimal)1;
                    }

                    if ((!bandera) && ((correctMatrix.Cuadrantes[0].Factores.Where(x => x.FactorCritico == selectedLists.ListaSuperior[i])).ToList().Count) > 0)
                    {
                        totalPoints = totalPoints + (decimal)0.5;
                    }
                }
                catch
                {
                }

            }

            for (int i = 0; i < selectedLists.ListaInferior.Count; i++)
            {

                try
                {
                    if (correctMatrix.Cuadrantes[1].Factores.Where(x => x.FactorCritico == selectedLists.ListaInferior[i]).FirstOrDefault() != null)
                    {
                        bandera = true;
                        totalPoints = totalPoints + (decimal)1;
                    }

                    if ((!bandera) && ((correctMatrix.Cuadrantes[1].Factores.Where(x => x.FactorCritico == selectedLists.ListaInferior[i])).ToList().Count) > 0)
                    {
                        totalPoints = totalPoints + (decimal)0.5;
                    }
                }
                catch
                {
                }
            }

            return new List<CalificacionDto>
            {
                new CalificacionDto{ Calificacion = totalPoints/16 * 100 > 100 ? 100 : totalPoints/16 * 100}
            };
        }

        /// <summary>
        /// Grades DOFA strategies. Sub-step 0 gives 25 points for each correct strategy text the
        /// student chose, out of four. Other sub-steps compare each correct strategy with the
        /// student's entry at the same position: each expected factor id found earns 1, and when
        /// the student listed more ids than expected, each missing one costs 0.5. The top and
        /// bottom percentages are then averaged.
        /// </summary>
        private List<CalificacionDto> QualifyDofa(MatrizDofaProcesoDto correctMatrix, int stepNumberMove, string jsonData)
        {
            var calificacion = new CalificacionDto();
            decimal totalPointsTop = 0;
            decimal totalPointsBottom = 0;
            decimal totalQuantity = 0;
            var topQ = 0;
            var bottomQ = 0;

            if (stepNumberMove == 0)
            {
                var selectedList = Util.GetDataJsonListaEstrategias(jsonData);

                foreach (var q in correctMatrix.EstrategiasCorrectas)
                {
                    if (selectedList.Contains(q.Estrategia))
                    {
                        totalQuantity += 1;
                    }
                }
                // Choosing 3 of the 4 correct strategies gives 75.
                calificacion.Calificacion = (totalQuantity / 4) * 100;
            }
            else
            {
                var jsonDataRespectivo = Util.GetDataJsonEstrategiasDofa(jsonData);
                var i = 0;
                foreach (var q in correctMatrix.EstrategiasCorrectas)
                {

                    var divisionSuperior = false;
                    var divisionInferior = false;

                    topQ += q.IdFactoresTop.Count;
                    bottomQ += q.IdFactoresBottom.Count;

                    // The student's list is indexed in step with the correct list, so it needs at
                    // least as many entries. Penalties apply only when the student gave more ids
                    // than expected.
                    if (jsonDataRespectivo[i].IdFactoresTop.Count > q.IdFactoresTop.Count)
                    {
                        divisionSuperior = true;
                    }
                    if (jsonDataRespectivo[i].IdFactoresBottom.Count > q.IdFactoresBottom.Count)
                    {
                        divisionInferior = true;
                    }

                    foreach (var j in q.IdFactoresTop)
                    {
                        if (jsonDataRespectivo[i].IdFactoresTop.Contains(j))
                        {
                            totalPointsTop += 1;
                        }
                        else
                        {
                            if (divisionSuperior)
                            {
                                totalPointsTop -= (decimal)0.5;
                            }
                        }
                    }
                    foreach (var j in q.IdFactoresBottom)
                    {
                        if (jsonDataRespectivo[i].IdFactoresBottom.Contains(j))
                        {
                            totalPointsBottom += 1;
                        }
                        else
                        {
                            if (divisionInferior)
                            {
                                totalPointsBottom -= (decimal)0.5;
                            }
                        }
                    }
                    i++;
                }

                // Top 5 of 6 ids and bottom 4 of 4 give 83.33… and 100, which average to 91.66…. A
                // topQ or bottomQ of 0 throws DivideByZeroException for decimal.
                var pTop = (totalPointsTop / topQ) * 100;
                var pBottom = (totalPointsBottom / bottomQ) * 100;

                calificacion.Calificacion = (pTop + pBottom) / 2;
            }

            return new List<CalificacionDto> { calificacion };
        }

        /// <summary>
        /// Scores the competitive profile matrix in two halves worth 50 each. The first half counts
        /// classification texts that match the workbook for each company and factor. The second
        /// counts (text, number) pairs found in the reference lists. Each half counts hits out of
        /// 40, four companies times ten factors, so 30 matches give 37.5. Positions of text matches
        /// go into listFactors.
        /// </summary>
        private List<CalificacionDto> QualifyMpc(MatrizMPCDto completedMatrix, MatrizMPCDto correctMatrix)
        {

            var listas = _diagnosticDal.GetListas(5, 0); // todos los tipos de listas
            decimal initQPuntuacion = 0;
            decimal initQClas = 0;


            var empresaIndice = 0;
            var listTemp = new List<ListaDto>();
            foreach (var empresa in correctMatrix.Empresas)
            {
                var factorIndice = 0;
                foreach (var factor in empresa.Factores)
                {
                    // The student's matrix is indexed by position, so companies and factors must
                    // come in the workbook's order.
                    var factorEmpresaUsuario = completedMatrix.Empresas[empresaIndice].Factores[factorIndice];
                    // On the student side, case and tab characters are ignored; the workbook text
                    // is only upper-cased.
                    var clasificacion = factorEmpresaUsuario.ClasificacionTipo.ToUpper().Replace("\t", "");

                    if (factor.ClasificacionTipo.ToUpper() == clasificacion)
                    {
                        var temp = new ListaDto
                        {
                            Valor = empresaIndice,
                            Texto = factor.IdFactor.ToString()
                        };
                        listTemp.Add(temp);
                        initQPuntuacion += 1;
                    }


                    // A hit here needs both the text and the number to match a reference entry;
                    // the workbook answer is not consulted for this half.
                    foreach (var item in listas)
                    {
                        if (item.Texto == (factorEmpresaUsuario.ClasificacionTipo) && item.Valor == factorEmpresaUsuario.Clasificacion)
                        {
                            initQClas += 1;
                        }
                    }
                    factorIndice++;
                }
                empresaIndice += 1;
            }

            return new List<CalificacionDto>
            {
                new CalificacionDto { Numero = 1, Calificacion = ((initQPuntuacion / 40) * 50), listFactors = listTemp },
                new CalificacionDto { Numero = 2, Calificacion = ((initQClas / 40) * 50) }
            };
        }

        /// <summary>
        /// Scores a two-block matrix. Weights strictly between 0 and 1 that do not rise down their
        /// block earn up to 40. Classification pairs found in this type's reference lists earn up
        /// to 40. Weights that add up to at least 1 earn 20. The first two parts count out of 20
        /// factors, so 18 valid weights give 36.
        /// </summary>
        private List<CalificacionDto> QualifyMatrix(MatrizDto matrixCompleted, int idType)
        {
            decimal initQP = 0;
            decimal initQClas = 0;
            decimal totalVar = 0;

            var listas = _diagnosticDal.GetListas(4, idType);

            var index = 0;
            foreach (var factor in matrixCompleted.MatrizTop.Factores)
            {
                if (index == 0)
                {
                    if (factor.Peso < 1 && factor.Peso > 0)
                    {
                        initQP += 1;
                    }
                }
                else if (factor.Peso < 1 && factor.Peso > 0 && factor.Peso <= matrixCompleted.MatrizTop.Factores[index - 1].Peso)
                {
                    // From the second factor on, a weight must not exceed the one above it, so
                    // 0.15 below 0.10 earns nothing.
                    initQP += 1;
                }

                index++;

                foreach (var data in listas)
                {
                    if (data.Texto == factor.ClasificacionTipo && data.Valor == factor.Clasificacion)
                    {
                        initQClas += 1;
                    }
                }

                totalVar += factor.Peso;
            }

            index = 0;
            foreach (var factor in matrixCompleted.MatrizBottom.Factores)
            {
                if (index == 0)
                {
                    if (factor.Peso < 1 && factor.Peso > 0)
                    {
                        initQP += 1;
                    }
                }
                else if (factor.Peso < 1 && factor.Peso > 0 && factor.Peso <= matrixCompleted.MatrizBottom.Factores[index - 1].Peso)
                {
                    initQP += 1;
                }

                index++;

                foreach (var data in listas)
                {
                    if (data.Texto == factor.ClasificacionTipo && data.Valor == factor.Clasificacion)
                    {
                        initQClas += 1;
                    }
                }

                totalVar += factor.Peso;
            }

            // Sums above 1 are clamped, so 1.05 earns the 20 points just as 1.00 does.
            totalVar = totalVar > (decimal)1.0 ? (decimal)1.00 : totalVar;

            return new List<CalificacionDto>
            {
                new CalificacionDto { Numero = 1, Calificacion = (initQP / 20) * 40 },
                new CalificacionDto { Numero = 2, Calificacion = (initQClas / 20) * 40 },
                new CalificacionDto { Numero = 3, Calificacion = totalVar == 1 ? 20 : 0 }
            };
        }

        /// <summary>
        /// Scores two ranked lists. The upper list is compared position by position with the
        /// opportunity and strength factors sorted by Ranking, the lower list with the threat and
        /// weakness factors. Each position with the same IdVar earns 1. The total is divided by the
        /// count of all correct factors and capped at 100.
        /// </summary>
        private List<CalificacionDto> QuialifyAnalysis(AnalisisDto analysisCompleted, List<FactorDiagnosticoDto> correctFactors)
        {
            //ordeno la lista por ranking
            List<FactorDiagnosticoDto> listh = correctFactors.Where(x => new[] { "OPORTUNIDAD", "FORTALEZA" }.Contains(x.Dofa)).OrderBy(r => r.Ranking).ToList();
            List<FactorDiagnosticoDto> listd = correctFactors.Where(x => new[] { "AMENAZA", "DEBILIDAD" }.Contains(x.Dofa)).OrderBy(r => r.Ranking).ToList();


            // When no upper-case labels match, the mixed-case spellings are tried, which include
            // plural forms such as 'Fortalezas'.
            if (listh.Count == 0)
            {
                listh = correctFactors.Where(x => new[] { "Oportunidad", "Fortalezas" }.Contains(x.Dofa)).OrderBy(r => r.Ranking).ToList();

            }

            if (listd.Count == 0)
            {
                listd = correctFactors.Where(x => new[] { "Amenaza", "Debilidades" }.Contains(x.Dofa)).OrderBy(r => r.Ranking).ToList();

            }


            decimal totalPoints = 0;

            for (int i = 0; i < analysisCompleted.ListaSuperior.Count; i++)
            {
                // Positions past the end of the correct list throw and are skipped, scoring 0.
                try
                {
                    if (analysisCompleted.ListaSuperior[i].IdVar == listh[i].IdVar)
                    {
                        totalPoints += 1;
                    }
                }
                catch
                {
                }
            }

            for (int i = 0; i < analysisCompleted.ListaInferior.Count; i++)
            {
                try
                {
                    if (analysisCompleted.ListaInferior[i].IdVar == listd[i].IdVar)
                    {
                        totalPoints += 1;
                    }
                }
                catch
                {
                }
            }

            // 12 matching positions out of 16 correct factors give 75.
            return new List<CalificacionDto>
            {
                new CalificacionDto{ Calificacion = (totalPoints / correctFactors.Count) * 100 > 100 ? 100 : (totalPoints / correctFactors.Count) * 100}
            };
        }

        /// <summary>
        /// Grades a factor-selection step by averaging four equal parts: how many correct rows were
        /// chosen, how many have a matching factor text, how many have a matching DOFA label, and
        /// the ranking score. Each part is a percent of quantity, capped at 100. Rows whose
        /// Distractor is not 'no' are ignored.
        /// </summary>
        private List<CalificacionDto> QualifyFactorsSelected(List<FactorDiagnosticoDto> factorsSelected, List<FactorDiagnosticoDto> correctFactors, decimal quantity)
        {
            decimal totalPoints1 = 0;
            decimal totalPoints2 = 0;
            decimal totalPoints3 = 0;

            var listFacCorr = new List<int>();
            var listFacDof = new List<int>();

            foreach (var factor in factorsSelected)
            {
                if (factor.Distractor == "no")
                {
                    totalPoints1 += 1; //suma de factores evaluados                
                    // First throws when a chosen correct row is missing from the correct list.
                    var correct = correctFactors.First(x => x.IdVar == factor.IdVar);

                    // The correct Factor may hold two comma-separated keywords, and either one
                    // matches. The student text is only lower-cased, while the keyword also goes
                    // through RemoveDiacritics.
                    var keywords = correct.Factor.ToLower().Split(',');

                    if (keywords.Count() > 1)
                    {
                        if (Util.RemoveDiacritics(keywords[0].ToLower()) == factor.Factor.ToLower() || Util.RemoveDiacritics(keywords[1].ToLower()) == factor.Factor.ToLower())
                        {
                            totalPoints2 += 1;
                            listFacCorr.Add(factor.IdVar);
                        }
                    }
                    else
                    {
                        if (Util.RemoveDiacritics(correct.Factor.ToLower()) == factor.Factor.ToLower())
                        {
                            totalPoints2 += 1;
                            listFacCorr.Add(factor.IdVar);
                        }
                    }


                    if (Util.RemoveDiacritics(correct.Dofa.ToLower()) == factor.Dofa.ToLower())
                    {
                        totalPoints3 += 1;
                        listFacDof.Add(factor.IdVar);
                    }
                }
            }

            var test1 = new List<CalificacionDto>
            {
                new CalificacionDto { Numero = 1, Calificacion = (totalPoints1/quantity)*100 > 100 ? 100 : (totalPoints1/quantity)*100 },
                new CalificacionDto { Numero = 2, IdFactors = listFacCorr, Calificacion = (totalPoints2/quantity)*100 > 100 ? 100 : (totalPoints2/quantity)*100  },
                new CalificacionDto { Numero = 3, IdFactors = listFacDof, Calificacion = (totalPoints3/quantity)*100 > 100 ? 100 : (totalPoints3/quantity)*100},
                QualifyRanking(factorsSelected, quantity),
            };

            // Parts of 100, 80, 60 and 40 average to 70.
            var result = (test1.Select(q => q.Calificacion).Aggregate((acc, q) => acc + q))/4;


            var test = new List<CalificacionDto>
            {
                new CalificacionDto { Numero = 1, Calificacion =result },
            };

            return test;
        }

        /// <summary>
        /// Scores ranking by magnitude. The chosen correct rows are counted per magnitude 3, 2, 1
        /// and 0, and a row earns 1 when its Ranking falls in its magnitude's slot, higher
        /// magnitudes first. With two rows of magnitude 3 and three of magnitude 2, the first need
        /// ranks 1-2 and the others ranks 3-5. The result is a percent of quantity capped at 100,
        /// tagged Numero 4.
        /// </summary>
        private CalificacionDto QualifyRanking(List<FactorDiagnosticoDto> factorsSelected, decimal quantity)
        {
            decimal totalPoints = 0;
            var listFacRank = new List<FactorDiagnosticoDto>();
            var listRankPoints = new List<int>();
            foreach (var factor in factorsSelected)
            {
                if (factor.Distractor == "no")
                {
                    listFacRank.Add(factor);
                }
            }

            var magnitud3 = 0;
            var magnitud2 = 0;
            var magnitud1 = 0;
            var magnitud0 = 0;

            foreach (var factor in listFacRank)
            {
                // A magnitude other than the texts "3", "2", "1" or "0" is not counted and cannot
                // score below.
                switch (factor.Magnitud)
                {
                    case "3":
                        magnitud3++;
                        break;
                    case "2":
                        magnitud2++;
                        break;
                    case "1":
                        magnitud1++;
                        break;
                    case "0":
                        magnitud0++;
                        break;
                }
            }

            foreach (var factor in listFacRank)
            {
                if (factor.Magnitud == "3" && factor.Ranking > 0 && factor.Ranking <= magnitud3)
                {
                    totalPoints += 1;
                    listRankPoints.Add(factor.IdVar);
                }
                else if (factor.Magnitud == "2" && factor.Ranking > magnitud3 && factor.Ranking <= (magnitud3 + magnitud2))
                {
                    totalPoints += 1;
                    listRankPoints.Add(factor.IdVar);
                }
                else if (factor.Magnitud == "1" && factor.Ranking > (magnitud3 + magnitud2) && factor.Ranking <= (magnitud3 + magnitud2 + magnitud1))
                {
                    totalPoints += 1;
                    listRankPoints.Add(factor.IdVar);
                }
                else if (factor.Magnitud == "0" && factor.Ranking > (magnitud3 + magnitud2 + magnitud1) && factor.Ranking <= (magnitud3 + magnitud2 + magnitud1 + magnitud0))
                {
                    totalPoints += 1;
                    listRankPoints.Add(factor.IdVar);
                }
            }

            var test = new CalificacionDto { Numero = 4, IdFactors = listRankPoints, Calificacion = (totalPoints / quantity) * 100 > 100 ? 100 : (totalPoints / quantity) * 100 };

            return test;
        }

        /// <summary>
        /// Round 1 grade. Each play's average step score is weighted by move type (1: 35%, 2: 45%,
        /// 3: 20%) when the round has more than one play, and any other type keeps weight 1. A
        /// single play counts in full. Averages of 80, 60 and 90 give 28 + 27 + 18 = 73.
        /// </summary>
        private decimal GetCalificationOne(List<JugadaProcesoDto> plays)
        {
            decimal calification = 0;
            foreach (var play in plays)
            {
                var typeMove = Util.SelectTypeOfMove(play.PasoId);
                decimal percentage = 1;
                decimal segment = 0;

                if (plays.Count > 1)
                {
                    switch (typeMove)
                    {
                        case 1:
                            percentage = (decimal)0.35;
                            break;
                        case 2:
                            percentage = (decimal)0.45;
                            break;
                        case 3:
                            percentage = (decimal)0.20;
                            break;
                    }
                }

                foreach (var qualify in play.CalificacionPasos)
                {
                    segment += qualify.Calificacion;
                }

                // An empty CalificacionPasos list makes this a division by zero, which throws for
                // decimal.
                calification += (segment / play.CalificacionPasos.Count()) * percentage;
            }

            return calification;
        }

        /// <summary>
        /// Round 2 grade: types 1 and 2 weigh 45% each and type 3 weighs 10%, all only when the
        /// round has more than one play. Averages of 70, 90 and 50 give 31.5 + 40.5 + 5 = 77.
        /// </summary>
        private decimal GetCalificationTwo(List<JugadaProcesoDto> plays)
        {
            decimal calification = 0;
            foreach (var play in plays)
            {
                var typeMove = Util.SelectTypeOfMove(play.PasoId);
                decimal percentage = 1;
                decimal segment = 0;

                if (plays.Count > 1)
                {
                    switch (typeMove)
                    {
                        case 1:
                        case 2:
                            percentage = (decimal)0.45;
                            break;
                        case 3:
                            percentage = (decimal)0.1;
                            break;
                    }
                }

                foreach (var qualify in play.CalificacionPasos)
                {
                    segment += qualify.Calificacion;
                }

                calification += (segment / play.CalificacionPasos.Count()) * percentage;
            }

            return calification;
        }

        /// <summary>
        /// Round 3 grade. Each step's scores are summed, not averaged, and then weighted: steps 5
        /// and 7 at 15%, 6 and 8 at 30%, any other at 10%. With steps 5 to 9 each summing to 100,
        /// the weights add up to 100.
        /// </summary>
        private decimal GetCalificationThree(List<JugadaProcesoDto> plays)
        {
            decimal calification = 0;
            foreach (var play in plays)
            {
                decimal porcentageStep = 0;
                decimal calificationStep = 0;

                switch (play.PasoId)
                {
                    case 5:
                    case 7:
                        porcentageStep = (decimal)0.15;
                        break;
                    case 6:
                    case 8:
                        porcentageStep = (decimal)0.3;
                        break;
                    default:
                        porcentageStep = (decimal)0.1;
                        break;
                }

                foreach (var qualify in play.CalificacionPasos)
                {
                    calificationStep += qualify.Calificacion;
                }

                calification += (calificationStep * porcentageStep);
            }

            return calification;
        }

        /// <summary>
        /// Round 4 grade by NumeroPasoJugada. Sub-steps 0, 2, 4 and 6 weigh 21%, sub-steps 1, 3, 5
        /// and 7 weigh 4%, and any other sub-step weighs 0. Eight plays at 100 give 4·21 + 4·4 =
        /// 100.
        /// </summary>
        private decimal GetCalificationFour(List<JugadaProcesoDto> plays)
        {
            decimal calification = 0;
            foreach (var play in plays)
            {
                decimal porcentageStep = 0;
                decimal calificationStep = 0;

                switch (play.NumeroPasoJugada)
                {
                    case 0:
                        porcentageStep = (decimal)0.21;
                        break;
                    case 1:
                        porcentageStep = (decimal)0.04;
                        break;
                    case 2:
                        porcentageStep = (decimal)0.21;
                        break;
                    case 3:
                        porcentageStep = (decimal)0.04;
                        break;
                    case 4:
                        porcentageStep = (decimal)0.21;
                        break;
                    case 5:
                        porcentageStep = (decimal)0.04;
                        break;
                    case 6:
                        porcentageStep = (decimal)0.21;
                        break;
                    case 7:
                        porcentageStep = (decimal)0.04;
                        break;
                }

                foreach (var qualify in play.CalificacionPasos)
                {
                    calificationStep += qualify.Calificacion;
                }

                calification += (calificationStep * porcentageStep);
            }

            return calification;
        }


        /// <summary>
        /// Round 5 grade: steps 18 and 20 weigh 25%, 19 and 21 weigh 15%, and 22 weighs 20%, adding
        /// up to 100. Any other step weighs 0.
        /// </summary>
        private decimal GetCalificationFive(List<JugadaProcesoDto> plays)
        {
            decimal calification = 0;
            foreach (var play in plays)
            {
                decimal porcentageStep = 0;
                decimal calificationStep = 0;

                switch (play.PasoId)
                {
                    case 18:
                    case 20:
                        porcentageStep = (decimal)0.25;
                        break;
                    case 19:
                    case 21:
                        porcentageStep = (decimal)0.15;
                        break;
                    case 22:
                        porcentageStep = (decimal)0.2;
                        break;
                }

                foreach (var qualify in play.CalificacionPasos)
                {
                    calificationStep += qualify.Calificacion;
                }

                calification += (calificationStep * porcentageStep);
            }

            return calification;
        }

        /// <summary>
        /// Stores a case id in the game data and bumps the use count of the active case. The
        /// student's updated JSON is set on the passed object and saved.
        /// </summary>
        private void AssignCase(ParametrizacionProcesoDto parametrization, DataJuegoDto dataGame, DatosUserDto dataUser)
        {
            try
            {
                var dataUserBd = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, false);

                // Asignando el caso
                dataGame.IdCaso = parametrization.Casos.OrderBy(x => x.VecesAsignado).First().Id;
                // The stored id is that of the case with the lowest VecesAsignado, ties going to
                // list order, so counts 2, 0 and 1 store the second case's id.
                var veces = parametrization.Casos.First(x => x.Activo).VecesAsignado + 1;
                parametrization.Casos.First(x => x.Activo).VecesAsignado = veces;

                // The caller's DTO receives the new game JSON before the save.
                dataUser.DatosVarsJson = Util.SetDataJsonJuego(dataGame);
                _genericDal.UpdateUser(dataUser);

                var findUser = _genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId);

                var simulacionUsuario = dataUserBd.IdSimulacion;
                var paramet = Util.GetDataJsonProceso(findUser.JsonData);

                // The whole parametrization section of the simulator JSON is replaced by the
                // object passed in, updated counter included.
                paramet.Parametrizacion = parametrization;

                var estructJson = new EstructJsonDto
                {
                    SimuladorId = dataUser.SimuladorId,
                    JsonData = Util.SetDataToJsonProceso(paramet)
                };

                _genericDal.UpdJsonSimulador(estructJson);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Builds the SPACE rating lists for one step. Step 19 reads columns 0-2 as PF (rows 3-14)
        /// and PC (rows 18-28); any other step id reads columns 3-5 of the same rows as PA and PI.
        /// Rows with blank text are skipped, and the first row that fails to parse ends its block.
        /// Averages start at 0 for the student to fill in.
        /// </summary>
        private MatrizSpaceDto GetSpace(DataTable factors, int stepId)
        {
            var matrix = new MatrizSpaceDto { Cuadrantes = new List<CuadranteSpaceDto>() };

            var listFactors = new List<FactorSpaceDto>();
            var factor = new FactorSpaceDto();
            // PF
            if (stepId == 19)
            {
                for (int i = 3; i < 15; i++)
                {
                    try
                    {
                        if (factors.Rows[i][1].ToString() != "")
                        {
                            factor = new FactorSpaceDto
                            {
                                IdFactor = int.Parse(factors.Rows[i][0].ToString()),
                                FactorCritico = factors.Rows[i][1].ToString(),
                                Calificacion = int.Parse(factors.Rows[i][2].ToString())
                            };
                            listFactors.Add(factor);
                        }
                    }
                    catch
                    {
                        break;
                    }
                }

                var cuadrante = new CuadranteSpaceDto
                {
                    Factores = listFactors,
                    Promedio = 0,
                    Tipo = "POSICIÓN FINANCIERA (PF)"
                };

                matrix.Cuadrantes.Add(cuadrante);


                listFactors = new List<FactorSpaceDto>();
                // PC
                for (int i = 18; i < 29; i++)
                {
                    try
                    {
                        if (factors.Rows[i][1].ToString() != "")
                        {
                            factor = new FactorSpaceDto
                            {
                                IdFactor = int.Parse(factors.Rows[i][0].ToString()),
                                FactorCritico = factors.Rows[i][1].ToString(),
                                Calificacion = int.Parse(factors.Rows[i][2].ToString())
                            };
                            listFactors.Add(factor);
                        }
                    }
                    catch
                    {
                        break;
                    }
                }

                cuadrante = new CuadranteSpaceDto
                {
                    Factores = listFactors,
                    Promedio = 0,
                    Tipo = "POSICIÓN COMPETITIVA (PC)"
                };

                matrix.Cuadrantes.Add(cuadrante);
            }
            else
            {
                // PA
                for (int i = 3; i < 15; i++)
                {
                    try
                    {
                        if (factors.Rows[i][4].ToString() != "")
                        {
                            factor = new FactorSpaceDto
                            {
                                IdFactor = int.Parse(factors.Rows[i][3].ToString()),
                                FactorCritico = factors.Rows[i][4].ToString(),
                                Calificacion = int.Parse(factors.Rows[i][5].ToString())
                            };

                            listFactors.Add(factor);
                        }
                    }
                    catch
                    {
                        break;
                    }
                }

                var cuadrante = new CuadranteSpaceDto
                {
                    Factores = listFactors,
                    Promedio = 0,
                    Tipo = "POSICIÓN DEL AMBIENTE (PA)"
                };

                matrix.Cuadrantes.Add(cuadrante);
                listFactors = new List<FactorSpaceDto>();

                // PI
                for (int i = 18; i < 29; i++)
                {
                    try
                    {
                        if (factors.Rows[i][4].ToString() != "")
                        {
                            factor = new FactorSpaceDto
                            {
                                IdFactor = int.Parse(factors.Rows[i][3].ToString()),
                                FactorCritico = factors.Rows[i][4].ToString(),
                                Calificacion = int.Parse(factors.Rows[i][5].ToString())
                            };

                            listFactors.Add(factor);
                        }
                    }
                    catch
                    {
                        break;
                    }
                }

                cuadrante = new CuadranteSpaceDto
                {
                    Factores = listFactors,
                    Promedio = 0,
                    Tipo = "POSICIÓN DE LA INDUSTRIA (PI)"
                };

                matrix.Cuadrantes.Add(cuadrante);


            }
            return matrix;
        }

        /// <summary>
        /// Reads the answer-graph sheet. The four averages come from cells (0,1), (1,1), (0,3) and
        /// (1,3), x from (2,3), y from (2,1), and the quadrant and strategy text from row 3. Every
        /// value is kept as text.
        /// </summary>
        private GraficoSpaceProcesoDto GetCorrectGraphicSpace(DataTable factors)
        {
            var listFactors = new List<ListStringDto>();

            var factor = new ListStringDto { Texto = "Posición Financiera (PF)", Valor = factors.Rows[0][1].ToString() };
            listFactors.Add(factor);
            factor = new ListStringDto { Texto = "Posición del Ambiente (PA)", Valor = factors.Rows[1][1].ToString() };
            listFactors.Add(factor);
            factor = new ListStringDto { Texto = "Posición Competitiva (PC)", Valor = factors.Rows[0][3].ToString() };
            listFactors.Add(factor);
            factor = new ListStringDto { Texto = "Posición de la Industria (PI)", Valor = factors.Rows[1][3].ToString() };
            listFactors.Add(factor);
            var graficoCorrecto = new GraficoSpaceProcesoDto
            {
                ValoresSpace = listFactors,
                xValor = factors.Rows[2][3].ToString(),
                yValor = factors.Rows[2][1].ToString(),
                Cuadrante = factors.Rows[3][1].ToString(),
                Estrategias = factors.Rows[3][3].ToString()
            };

            return graficoCorrecto;
        }

        /// <summary>
        /// Returns the four SPACE averages from the student's round 5 plays of steps 19 and 21,
        /// labelled by quadrant type and shuffled. Both plays must exist, because FirstOrDefault is
        /// followed by .DatosJson.
        /// </summary>
        private List<ListStringDto> GetGraphicSpace(DatosUserDto dataUser)
        {
            var listFactors = new List<ListStringDto>();
           var jugadas = Util.GetDataJsonJuego(SelectDatosSimulation(dataUser).DatosVarsJson).Jugadas;

            var dataMatrizSpace5 = Util.GetDataJsonSpaceMatrix(jugadas.FirstOrDefault(x => x.NumeroJugada == 5 && x.PasoId == 19).DatosJson);
            var dataMatrizSpace5Analis = Util.GetDataJsonSpaceMatrix(jugadas.FirstOrDefault(x => x.NumeroJugada == 5 && x.PasoId == 21).DatosJson);


            var factor = new ListStringDto();

            foreach (var row in dataMatrizSpace5.Cuadrantes)
            {
                factor = new ListStringDto
                {
                    Texto = row.Tipo,
                    Valor = row.Promedio.ToString()
                };
                listFactors.Add(factor);
            }

            foreach (var row in dataMatrizSpace5Analis.Cuadrantes)
            {
                factor = new ListStringDto
                {
                    Texto = row.Tipo,
                    Valor = row.Promedio.ToString()
                };
                listFactors.Add(factor);
            }

            var listGraphic = new List<ListStringDto>();

            foreach (var row in listFactors.OrderBy(x => Guid.NewGuid()).ToList())
            {
                listGraphic.Add(row);
            }

            return (listGraphic);
        }

        /// <summary>
        /// Builds the step 23 CPE matrix. It makes containers for the top and bottom blocks of
        /// MEFI, then MEFE, and adds their total weight. It also lists the correct strategies of
        /// the sheet whose name sits in the strategy cell of 'Grafico SPACE', numbered from 1.
        /// </summary>
        private MatrizCpeDto GetMatrixCPE(string path)
        {
            var output = new MatrizCpeDto();
            var bottom = new List<DofaContenedorDto>();
            var factors = _procesoDal.ReadExcelFile("MEFI", path);
            var matrix = GetMatrix(factors, 0, true);
            bottom = GetContentsCPE(matrix);

            factors = _procesoDal.ReadExcelFile("MEFE", path);
            matrix = GetMatrix(factors, 0, true);
            bottom.AddRange(GetContentsCPE(matrix));

            output.Contenedores = bottom;

            decimal suma = 0;
            // Four blocks weighing 0.5 each give a TotalPeso of 2.
            bottom.ForEach(x => suma += x.Factores.Sum(f => f.Peso));

            output.TotalPeso = suma;

            // Obteniendo la estrategia correcta
            factors = _procesoDal.ReadExcelFile("Grafico SPACE", path);
            var steps = GetCorrectGraphicSpace(factors);
            var name = steps.Estrategias;
            // The strategy text from the graph sheet is used as a sheet name, so it must match a
            // sheet in the workbook.
            factors = _procesoDal.ReadExcelFile(name, path);

            var listaEstrategias = GetDofa(factors).EstrategiasCorrectas;
            var j = 1;
            var listTemp = new List<ListaDto>();
            foreach (var variable in listaEstrategias)
            {
                listTemp.Add(new ListaDto
                {
                    Valor = j,
                    Texto = variable.Estrategia
                });
                j++;
            }

            output.Estrategias = listTemp;
            return output;
        }

        /// <summary>
        /// Turns each block into a container holding its heading, its factors and its subtotal
        /// weight. Every factor shares one list of four zero classifications, for strategy ids 1 to
        /// 4, so a change made through one factor shows in all of them.
        /// </summary>
        private List<DofaContenedorDto> GetContentsCPE(MatrizDto matrix)
        {
            var clasificaciones = new List<ClasificacionEstrategiaDto>
            {
                 new ClasificacionEstrategiaDto{Clasificacion = 0, IdEstrategia = 1, Puntuacion = 0},
                 new ClasificacionEstrategiaDto{Clasificacion = 0, IdEstrategia = 2, Puntuacion = 0},
                 new ClasificacionEstrategiaDto{Clasificacion = 0, IdEstrategia = 3, Puntuacion = 0},
                 new ClasificacionEstrategiaDto{Clasificacion = 0, IdEstrategia = 4, Puntuacion = 0}
            };

            var response = new List<DofaContenedorDto>();
            var factor = new DofaContenedorDto();
            decimal subtotal = 0;
            var factores = new List<FactorCpeDto>();

            factor.Nombre = matrix.MatrizTop.Dofa;
            foreach (var fact in matrix.MatrizTop.Factores)
            {
                var cpe = new FactorCpeDto
                {
                    IdFactor = fact.IdVar,
                    Peso = fact.Peso,
                    Clasificaciones = clasificaciones,
                    FactorClave = fact.FactorCritico
                };
                factores.Add(cpe);
                subtotal += fact.Peso;
            }

            factor.Factores = factores;
            factor.SubTotalPeso = subtotal;
            response.Add(factor);
            factor = new DofaContenedorDto();
            subtotal = 0;
            factores = new List<FactorCpeDto>();
            factor.Nombre = matrix.MatrizBottom.Dofa;
            foreach (var fact in matrix.MatrizBottom.Factores)
            {
                var cpe = new FactorCpeDto
                {
                    IdFactor = fact.IdVar,
                    Peso = fact.Peso,
                    Clasificaciones = clasificaciones,
                    FactorClave = fact.FactorCritico
                };
                factores.Add(cpe);
                subtotal += fact.Peso;
            }

            factor.Factores = factores;
            factor.SubTotalPeso = subtotal;
            response.Add(factor);


            return response;
        }

        /// <summary>
        /// Returns the parametrization a student or group works with. Role 4 looks up the group
        /// JSON by student id, other roles by group only. Without a group JSON, the simulator's
        /// parametrization is returned as is. With one, the group's parametrization is used, with
        /// its dates rebuilt from the group rows for this simulator's round id and its cases taken
        /// from the simulator.
        /// </summary>
        public ParametrizacionProcesoDto parametrizacionPro(int SimuladorId, DatosUserDto dtoUser)
        {
            // atributo donde traeré el idenalumno
            string ideAlumno = null;

            if (dtoUser.RolId == 4)
            {
                ideAlumno = dtoUser.IdentAlumno;
            }

            var jsonGrupo = _genericBI.SelectJsonGrupo(dtoUser.Grupo, SimuladorId, ideAlumno);

            var simulador = _genericDal.SelectJsonByIdSimulator(SimuladorId);

             var paramet = Util.GetDataJsonProceso(simulador.JsonData).Parametrizacion;

            if (jsonGrupo != null)
            {
              
                var idJugada = SelectIdJugada(SimuladorId);

                var paramet2 = Util.GetDataJsonProceso(jsonGrupo.JsonData);
              
                var lastGrupalJugada = _jugada.SelectJugadaGrupo(dtoUser.Grupo);

              //parte de fechas

                paramet2.Parametrizacion.Fechas = new List<ListFechas>();

                // Round numbers come from row order: the third matching row becomes round 3.
                int index = 1;

                foreach (var row in lastGrupalJugada)
                {
                    if (row.IdJugada == idJugada)
                    {
                        var plays = new ListFechas
                        {
                            Estado = row.Estado,
                            FechaInicio = row.FechaInicio,
                            FechaFin = row.FechaFin,
                            Jugada = index
                        };
                        index++;
                        paramet2.Parametrizacion.Fechas.Add(plays);
                    }
                }

                paramet2.Parametrizacion.Casos = paramet.Casos;

              

                return paramet2.Parametrizacion;
            }

            return paramet;
        }

        /// <summary>
        /// Parametrization for the setup page. When a group JSON exists, its dates are rebuilt from
        /// the group rows, and its cases become the simulator's cases renumbered 1..n, with Activo
        /// copied from the group case of the same id (false when none). Without a group JSON, the
        /// simulator's parametrization is returned with an empty date list.
        /// </summary>
        public ParametrizacionProcesoDto GetParametrization(DatosUserDto dtoUser)
        {
            var idJugada = SelectIdJugada(dtoUser.SimuladorId);

            var jsonGrupo = _genericBI.SelectJsonGrupo(dtoUser.Grupo, dtoUser.SimuladorId, dtoUser.IdentAlumno);
            var lastGrupalJugada = _genericBI.SelectJugadaGrupo(dtoUser.Grupo).Where(x => x.IdJugada == idJugada).ToList();
            var parametrization = Util.GetDataJsonProceso(_genericBI.JsonByIdSimulator(dtoUser.SimuladorId).JsonData).Parametrizacion;
            parametrization.Fechas = new List<ListFechas>();

            if (jsonGrupo != null)
            {
                var responde = Util.GetDataJsonProceso(jsonGrupo.JsonData).Parametrizacion;
                responde.Fechas = new List<ListFechas>();
                int index = 1;

                foreach (var row in lastGrupalJugada)
                {
                    var plays = new ListFechas
                    {
                        Estado = row.Estado,
                        FechaInicio = row.FechaInicio,
                        FechaFin = row.FechaFin,
                        Jugada = index
                    };
                    index++;
                    responde.Fechas.Add(plays);

                    // Fills a missing simulator case list from the group JSON; since this runs
                    // inside the row loop, it happens only when the group has rows.
                    if (parametrization.Casos == null)
                    {
                        parametrization.Casos = responde.Casos;
                    }

                }
                if (responde.Casos == null)
                {
                    responde.Casos = parametrization.Casos;
                }
                else
                {
                    var listTempCasos = new List<CasoDto>();
                    var index2 = 1;
                    foreach (var item in parametrization.Casos)
                    {
                        // Matched on the old id, then renumbered: simulator cases with ids 1 and 3
                        // become 1 and 2 and take Activo from group cases 1 and 3.
                        var testo = responde.Casos.Where(x => x.Id == item.Id).FirstOrDefault();

                        var casoTemp = new CasoDto
                        {
                            Id = index2,
                            Activo = testo == null ? false : testo.Activo,
                            IntervaloJugadas = item.IntervaloJugadas,
                            Nombre = item.Nombre,
                            RutaExcel = item.RutaExcel,
                            RutaPdf = item.RutaPdf,
                            VecesAsignado = item.VecesAsignado
                        };
                        listTempCasos.Add(casoTemp);
                        index2++;
                    }
                    responde.Casos = listTempCasos;
                }

                parametrization = responde;
            }
            return (parametrization);
        }

        /// <summary>
        /// Id of the first round record listed for the simulator. response is dereferenced, so at
        /// least one record must exist.
        /// </summary>
        public int SelectIdJugada(int idSimulador)
        {
            var response = _jugada.SelectListJugada(idSimulador).FirstOrDefault();
            return response.Id;
        }

        /// <summary>
        /// Removes every saved play of the given round number and resets PasoId to 1; idJugada is a
        /// round number here. Returns false on any exception, such as a null plays list.
        /// </summary>
        public bool DeletePlay(DatosUserDto dataUser, int idJugada)
        {
            try
            {
                dataUser = SelectDatosSimulation(dataUser);
                var dataGame = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
                dataGame.Jugadas = dataGame.Jugadas.Where(x => x.NumeroJugada != idJugada).ToList();
                dataUser.DatosVarsJson = Util.SetDataJsonJuego(dataGame);
                dataUser.PasoId = 1;
                _genericDal.UpdateUser(dataUser);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Short date pattern of the current culture, such as M/d/yyyy under en-US.
        /// </summary>
        public string dateFormat()
        {
            var currentCulture = CultureInfo.CurrentCulture;

            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToString();
        }

       /// <summary>
       /// Keeps a visit log in the student's game JSON, keyed by seccion.Paso. The first visit adds
       /// an entry with the step URL and entry time, and later visits set FechaUltimoIngreso.
       /// Reloads and saves the user row on every call.
       /// </summary>
       public void updateJugadaVista(DatosUserDto dataUser, SeccionJugadaDto seccion, bool finishPlay)
        {
            dataUser = SelectDatosSimulation(dataUser);

            var userInfo = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            var dictJugada = userInfo.IngresoJugada;
            if (dictJugada == null)
            {
                userInfo.IngresoJugada = new List<IngresoJugada>();

                var pasoIngreso = new IngresoJugada
                {
                    IdJugada = seccion.Paso,
                    NombreEscenario = seccion.UrlPaso,
                    FechaIngreso = DateTime.Now,
                    JugadaFinalizada = finishPlay
                };

                userInfo.IngresoJugada.Add(pasoIngreso);
            }
            else
            {
                if (dictJugada.FirstOrDefault(x => x.IdJugada == seccion.Paso) != null)
                {
                    dictJugada.FirstOrDefault(x => x.IdJugada == seccion.Paso).FechaUltimoIngreso = DateTime.Now;

                    // JugadaFinalizada can turn true but is not set back to false; finishPlay only
                    // matters for entries that are not finished yet.
                    if (dictJugada.FirstOrDefault(x => x.IdJugada == seccion.Paso).JugadaFinalizada == false)
                        dictJugada.FirstOrDefault(x => x.IdJugada == seccion.Paso).JugadaFinalizada = finishPlay;
                }
                else
                {
                    var pasoIngreso = new IngresoJugada
                    {
                        IdJugada = seccion.Paso,
                        NombreEscenario = seccion.UrlPaso,
                        FechaIngreso = DateTime.Now,
                        JugadaFinalizada = finishPlay
                    };

                    userInfo.IngresoJugada.Add(pasoIngreso);
                }

            }

            dataUser.DatosVarsJson = Util.SetDataJsonJuego(userInfo);
            _genericDal.UpdateUser(dataUser);
        }

        #endregion
    }
}
