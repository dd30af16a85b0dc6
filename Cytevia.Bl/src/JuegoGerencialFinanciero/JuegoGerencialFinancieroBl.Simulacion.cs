/*
 * Runs the server side of a financial management simulation game. It loads or creates a student's
 * saved game JSON, works out which play is open now from date windows, resolves steps and their
 * URLs, stores parametrization back into the simulator JSON, and computes a market comparison
 * across students. GetActualPlayNumber is the shared pivot: GetMarketFilter and GetInitDate both
 * call it, and for roles other than 4 it also marks group play rows active as a side effect. Both
 * GetActualPlayNumber and GetInitDate clear IdentAlumno on the passed DatosUserDto when RolId is
 * 5, so callers see that change. Storage goes through _genericDal, _genericBI and _jugada, and
 * JSON conversion goes through Util.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using Cytevia.Dto.JuegoGerencialFinanciero;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// recupera la informacion real del mercado de la competencia
        /// </summary>
        private void GetMarketFilter(DatosUserDto dataUser, List<EstudianteGerencialDto> students, ParametrizacionJuegoGerencialDto parametrizacion, InformacionGeneralDto generalInfo)
        {
            // Deserializes the user's saved game JSON. The play number from GetActualPlayNumber
            // drives every index below, so it must be at least 1 for the [actualPlay - 1] lookups
            // to stay in range.
            var estruct = Util.GetDataJsonJuegoGerencial(dataUser.DatosVarsJson);
            var actualPlay = GetActualPlayNumber(estruct, dataUser);
            var mercado = new FiltroMercadoDto();
            mercado.Estudiantes = students;

            #region Proceso estructural

            // The first pass fills each student's investment and sales figures in place. The
            // second pass needs every student filled first because it averages across the whole
            // list. With an empty list neither loop runs and nothing changes.
            foreach (var estudiante in students)
            {
                var jugada = estruct.Jugadas;
                // Keeps plays numbered up to two below the current one. For example, with
                // actualPlay 4 only plays 1 and 2 feed the averaged investment terms below.
                var totalJugadas = jugada.Where(p => p.NumeroJugada <= actualPlay - 2).ToList();
                var proyeccion = new ProyeccionesGerencialDto();
                var ultimoCierre = new UltimoCierreDto();
                // estResultados and estimacionVentas come from a ProyeccionesGerencialDto created
                // fresh in each iteration, not from data stored for the student.
                var estResultados = proyeccion.EstadosResultados;
                var estimacionVentas = proyeccion.EstimacionVentas;
                if (totalJugadas != null && jugada != null)
                {
                    // Accumulated local sale is the income statement's local sales at position
                    // actualPlay - 1, plus the first market's real volume times the local price of
                    // the current play. jugada is zero-based, so play n sits at position n - 1.
                    estudiante.VentaLocalAcumulada = estResultados.VentaLocal[actualPlay - 1] + estimacionVentas.VentaReal[0] * jugada[actualPlay - 1].Marketing.PrecioVentaLocal.ValorJugada;
                    // Advertising, and commission below, scale accumulated local sales by a rate
                    // averaged over every play in estruct.Jugadas. The other investment terms
                    // instead add an average taken only over totalJugadas.
                    estudiante.InversionPublicidad = estudiante.VentaLocalAcumulada * jugada.Select(x => x.Marketing.InversionPublicidad.ValorJugada).Average();
                    estudiante.InversionInnovacion = estResultados.InvestigacionDesarrollo[actualPlay - 1] + totalJugadas.Select(x => x.ProduccionLogistica.InversionInnovacionProducto.ValorJugada).Average();
                    estudiante.InversionCalidad = estResultados.InversionCalidad[actualPlay - 1] + totalJugadas.Select(x => x.ProduccionLogistica.InversionCalidadProducto.ValorJugada).Average();
                    estudiante.InversionComision = estudiante.VentaLocalAcumulada * jugada.Select(x => x.Marketing.ComisionVendedores.ValorJugada).Average();
                    estudiante.CapacitacionTalento = estResultados.CapacitacionTalentoHumano[actualPlay - 1] + totalJugadas.Select(x => x.TalentoHumano.Capacitacion).Average();
                    estudiante.BeneficiosExtracontractuales = estResultados.BeneficiosExtracontractuales[actualPlay - 1] + totalJugadas.Select(x => x.TalentoHumano.BeneficiosExtracontractuales).Average();
                    estudiante.InversionTalentoHumano = estResultados.DesarrolloTalentoHumano[actualPlay - 1] + totalJugadas.Select(x => x.TalentoHumano.InversionDesarrollo).Average();
                    estudiante.InversionDesarrolloPropuestas = estResultados.DesarrolloPropuestas[actualPlay - 1] + totalJugadas.Select(x => x.TalentoHumano.InnovacionEquipoTrabajo).Average();
                    // Weighted score of the eight investment areas. The weights .1, .15, .15, .1,
                    // .15, .15, .1 and .1 add up to 1, so if every area were 100 the score would
                    // be 100.
                    estudiante.PromedioInversion = estudiante.InversionPublicidad * (decimal).1 + estudiante.InversionInnovacion * (decimal).15
                                                                                                + estudiante.InversionCalidad * (decimal).15 + estudiante.InversionComision * (decimal).1
                                                                                                + estudiante.CapacitacionTalento * (decimal).15 + estudiante.BeneficiosExtracontractuales * (decimal).15
                                                                                                + estudiante.InversionTalentoHumano * (decimal).1 + estudiante.InversionDesarrolloPropuestas * (decimal).1;
                    // Each market's estimate scales its real volume (index 0 local, 1 Mexico, 2
                    // Brazil, 3 USA) by one plus advertising times quality. For example,
                    // advertising 0.2 and quality 0.5 give a factor of 1.1.
                    estudiante.EstimacionVentasLocal = estimacionVentas.VentaReal[0] * (1 + (estudiante.InversionPublicidad * estudiante.InversionCalidad));
                    estudiante.EstimacionVentasMexico = estimacionVentas.VentaReal[1] * (1 + (estudiante.InversionPublicidad * estudiante.InversionCalidad));
                    estudiante.EstimacionVentasBrasil = estimacionVentas.VentaReal[2] * (1 + (estudiante.InversionPublicidad * estudiante.InversionCalidad));
                    estudiante.EstimacionVentasEEUU = estimacionVentas.VentaReal[3] * (1 + (estudiante.InversionPublicidad * estudiante.InversionCalidad));
                    estudiante.TotalEstimacionesVentas = estudiante.EstimacionVentasLocal + estudiante.EstimacionVentasMexico + estudiante.EstimacionVentasBrasil + estudiante.EstimacionVentasEEUU;
                    estudiante.CapacidadProduccion = estimacionVentas.ProduccionPeriodo;
                    // Relative gap between capacity and total estimated demand. Capacity 1200
                    // against estimates of 1000 gives 0.2, and the lines below then lift a local
                    // estimate of 400 to 480. A negative gap shrinks every market by the same
                    // proportion.
                    estudiante.ExcedentePorcentualProduccion = (estudiante.CapacidadProduccion - estudiante.TotalEstimacionesVentas) / estudiante.TotalEstimacionesVentas;
                    estudiante.VentasDemandaLocal = estudiante.EstimacionVentasLocal * (1 + estudiante.ExcedentePorcentualProduccion);
                    estudiante.VentasDemandaMexico = estudiante.EstimacionVentasMexico * (1 + estudiante.ExcedentePorcentualProduccion);
                    estudiante.VentasDemandaBrasil = estudiante.EstimacionVentasBrasil * (1 + estudiante.ExcedentePorcentualProduccion);
                    estudiante.VentasDemandaEEUU = estudiante.EstimacionVentasEEUU * (1 + estudiante.ExcedentePorcentualProduccion);
                    // Machine production score is the plain mean of innovation and quality
                    // investment. The second pass compares it against the class average.
                    estudiante.PromedioProduccionMaquina = (estudiante.InversionInnovacion + estudiante.InversionCalidad) / 2;
                }
            }
            #endregion

            #region Procesa la informacion de cada estudiante

            foreach (var estudiante in students)
            {
                var proyeccion = new ProyeccionesGerencialDto();
                var estimacionVentas = proyeccion.EstimacionVentas;
                // Weights are ratios to the class average, so a student exactly at the average
                // gets 1. The averages are recomputed on each iteration but stay the same inside
                // this loop, because it writes only other properties.
                estudiante.PesoPorcentualInversion = estudiante.PromedioInversion / students.Select(x => x.PromedioInversion).Average();
                estudiante.PesoPorcentualProductoMaquina = estudiante.PromedioProduccionMaquina / students.Select(x => x.PromedioProduccionMaquina).Average();
                // Half of the machine weight becomes the capacity increase. A weight of 1.4 gives
                // 0.7, so production becomes 1.7 times generalInfo.Produccion.ProduccionMaquina.
                estudiante.IncrementoCapacidadProduccion = estudiante.PesoPorcentualProductoMaquina / 2;
                estudiante.ProduccionPeriodoActual = generalInfo.Produccion.ProduccionMaquina * (1 + estudiante.IncrementoCapacidadProduccion);
                // Each market's correction is how far DemandaPromedio lies from the class average
                // of that market's demand. Multiplying every student by one plus it turns the
                // class average into DemandaPromedio. For example, demand 900 against a class
                // average of 1000 gives -0.1, so 500 becomes 450.
                var porcentajeLocal = (estimacionVentas.DemandaPromedio[0] - (students.Select(x => x.VentasDemandaLocal).Average())) / students.Select(x => x.VentasDemandaLocal).Average();
                var porcentajeMexico = (estimacionVentas.DemandaPromedio[1] - (students.Select(x => x.VentasDemandaMexico).Average())) / students.Select(x => x.VentasDemandaMexico).Average();
                var porcentajeBrasil = (estimacionVentas.DemandaPromedio[2] - (students.Select(x => x.VentasDemandaBrasil).Average())) / students.Select(x => x.VentasDemandaBrasil).Average();
                var porcentajeEEUU = (estimacionVentas.DemandaPromedio[3] - (students.Select(x => x.VentasDemandaEEUU).Average())) / students.Select(x => x.VentasDemandaEEUU).Average();

                estudiante.VentasProduccionLocal = estudiante.VentasDemandaLocal * (1 + porcentajeLocal);
                estudiante.VentasProduccionMexico = estudiante.VentasDemandaMexico * (1 + porcentajeMexico);
                estudiante.VentasProduccionBrasil = estudiante.VentasDemandaBrasil * (1 + porcentajeBrasil);
                estudiante.VentasProduccionEEUU = estudiante.VentasDemandaEEUU * (1 + porcentajeEEUU);
                estudiante.VentasRealesTotales = estudiante.VentasProduccionLocal + estudiante.VentasProduccionMexico + estudiante.VentasProduccionBrasil + estudiante.VentasProduccionEEUU;
                // Ending inventory is capacity from the first pass minus real sales across the
                // four markets. It turns negative when sales exceed capacity.
                estudiante.InventarioFinalProducto = estudiante.CapacidadProduccion - estudiante.VentasRealesTotales;
            }
            #endregion
        }

        private void GetRealValues()
        {
        }

        /// <summary>
        /// Returns the stored record when it already has game JSON. Otherwise it builds the JSON
        /// from the group parametrization, falls back to the simulator's own game data, inserts a
        /// new simulation row and returns the new object.
        /// </summary>
        private DatosUserDto SelectDatosSimulation(int SimuladorId, string IdentAlumno, string Grupo)
        {
            var dataUser = new DatosUserDto
            {
                IdentAlumno = IdentAlumno,
                SimuladorId = SimuladorId,
                Grupo = Grupo
            };
            var existUser = _genericDal.ExistUser(SimuladorId, IdentAlumno, Grupo, false);
            // The stored object replaces the one built above, so the caller gets whatever the data
            // layer loaded.
            if (existUser.DatosVarsJson != null)
            {
                return existUser;
            }
            var estructParametrization = _genericBI.SelectJsonGrupo(Grupo, SimuladorId, null).JsonData;
            var estructParametrizationJson = Util.GetDataToJsonEstructureJuegoGerencial(estructParametrization);
            dataUser.DatosVarsJson = Util.SetDataToJsonEstructureJuegoGerencial(estructParametrizationJson);

            // Fallback for when serializing the group parametrization yields null: the game data
            // from the simulator-wide JSON is used instead.
            if (dataUser.DatosVarsJson == null)
            {
                var dataSimulador = _genericDal.SelectJsonByIdSimulator(SimuladorId).JsonData;
                var estructSimulator = Util.GetDataJsonProceso(dataSimulador);
                dataUser.DatosVarsJson = Util.SetDataJsonJuego(estructSimulator.DataJuego);
            }
            // Insertion happens only on this path; a user who already had JSON returned early.
            _genericDal.InsertSimulacion(dataUser);

            return dataUser;
        }

        /// <summary>
        /// Returns 1 for role 4. Otherwise it returns the Jugada of the first date window in the
        /// case parametrization that is open now or already flagged, or 0 when that list is empty.
        /// estruct is not read.
        /// </summary>
        private int GetActualPlayNumber(EstructuraJuegoGerencialDto estruct, DatosUserDto dataUser)
        {
            var jugadaActual = 0;

            // Round-tripping through dateFormat() drops whatever that pattern leaves out, so the
            // comparisons below ignore those parts.
            var fechaActual = Convert.ToDateTime(DateTime.Now.ToString(dateFormat()));

            // Role 5 clears IdentAlumno on the caller's object before SelectCase. The case lookup
            // therefore runs without a student id, and the caller keeps the null afterwards.
            if (dataUser.RolId == 5) //maestro
            {
                dataUser.IdentAlumno = null;
            }
            var parametrizacion = SelectCase(dataUser);

            if (dataUser.RolId == 4) //Alumno
            {
                jugadaActual = 1;
            }
            else
            {
                // For roles other than 4, parametrizacionPro runs first. Then every group row for
                // this simulator's play id whose window contains now, inclusive at both ends, is
                // rewritten with Estado true and DineroInicial 0.
                var idJugada = SelectIdJugada(dataUser.SimuladorId);
                var fechasJugadaGrupo = _jugada.SelectJugadaGrupo(dataUser.Grupo).Where(x => x.IdJugada == idJugada).ToList();
                parametrizacionPro(dataUser.SimuladorId, dataUser);
                var fechaNow = Convert.ToDateTime(DateTime.Now.ToString(dateFormat()));
                var fechasSimulador = new List<Fechas>();

                var actualizadas = 0;
                foreach (var fechaJ in fechasJugadaGrupo)
                {
                    if (Convert.ToDateTime(fechaJ.FechaInicio.ToString(dateFormat())) <= fechaNow)
                    {
                        if (Convert.ToDateTime(fechaJ.FechaFin.ToString(dateFormat())) >= fechaNow)
                        {
                            var jugadaGrupoDto = new JugadaGrupoDto
                            {
                                Id = fechaJ.Id,
                                IdJugada = idJugada,
                                IdGrupo = dataUser.Grupo,
                                FechaInicio = fechaJ.FechaInicio,
                                FechaFin = fechaJ.FechaFin,
                                Estado = true,
                                DineroInicial = 0
                            };
                            _jugada.UpdateJugadaGrupo(jugadaGrupoDto);
                            actualizadas++;
                        }
                    }
                }

                foreach (var fechasSim in parametrizacion.InformacionJuego.Fechas)
                {
                    var fecha = new Fechas
                    {
                        Estado = (fechasSim.FechaInicio < fechaActual && fechasSim.FechaFin > fechaActual) || fechasSim.Estado,
                        Jugada = fechasSim.Jugada,
                        FechaInicio = fechasSim.FechaInicio,
                        FechaFin = fechasSim.FechaFin
                    };
                    fechasSimulador.Add(fecha);
                }

                if (fechasSimulador.Count > 0)
                {
                    // The first active entry in list order wins. For example, if plays 2 and 3 are
                    // both active, the result is 2.
                    jugadaActual = fechasSimulador.Where(x => x.Estado).FirstOrDefault().Jugada;
                }
            }
            return jugadaActual;
        }

        /// <summary>
        /// Parses the first 18 characters of date, so the input must be at least that long, then
        /// normalizes the result through dateFormat().
        /// </summary>
        public DateTime ValidDate(string date)
        {
            var dateEntry = Convert.ToDateTime(date.Substring(0, 18));
            dateEntry = Convert.ToDateTime(dateEntry.ToString(dateFormat()));

            return dateEntry;
        }

        #region Pasos 
        /// <summary>
        /// Loads or creates the user's simulation record and returns its step URL. It returns an
        /// empty string when the game data has IdCaso 0 or the step is not found.
        /// </summary>
        public string GetLastStep(DatosUserDto dataUser)
        {
            // Because of this reassignment, PasoId and DatosVarsJson come from the loaded or newly
            // created record, not from the caller's argument.
            dataUser = SelectDatosSimulation(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo);

            var dataSimuLador = _genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData;
            var estructSimulator = Util.GetDataJsonProceso(dataSimuLador);
            var parametrizacion = estructSimulator.Parametrizacion;
            if (dataUser.DatosVarsJson == null)
            {
                dataUser.DatosVarsJson = "{}";
            }
            var gameData = Util.GetDataJsonJuego(dataUser.DatosVarsJson);
            // GetStep returns object, so a cast is needed; a null result stays null.
            var section = (SeccionJugadaDto)GetStep(dataUser.SimuladorId, dataUser.PasoId);
            if (gameData.IdCaso.Equals(0) || section == null)
            {
                return "";
            }
            return section.UrlPaso;
        }

        /// <summary>
        /// Merges the data layer's step row with the parametrization section for the same PasoId
        /// and with the type chosen by Util.SelectTypeOfMove. Returns null when the data layer has
        /// no row.
        /// </summary>
        public object GetStep(int idSimulator, int stepNumber)
        {
            var value = _genericDal.GetPaso(stepNumber, idSimulator);
            if (value == null)
            {
                return null;
            }
            else
            {
                var idType = Util.SelectTypeOfMove(stepNumber);
                var dataSimuLador = _genericDal.SelectJsonByIdSimulator(idSimulator).JsonData;
                var estructSimulator = Util.GetDataJsonProceso(dataSimuLador);
                var parametrization = estructSimulator.Parametrizacion;
                var section = parametrization.SeccionJugadas.FirstOrDefault(x => x.PasoId == stepNumber);
                var tipo = parametrization.Tipos.FirstOrDefault(x => x.Id == idType);
                return new SeccionJugadaDto
                {
                    Paso = value.Paso,
                    Descripcion = value.Descripcion,
                    PasoId = value.PasoId,
                    Texto = value.Texto,
                    Title = value.Title,
                    UrlPaso = value.UrlPaso,
                    UrlVideo = value.UrlVideo,
                    Tipo = tipo,
                    NumeroJugada = section.NumeroJugada,
                    Pasos = section.Pasos
                };
            }
        }
        #endregion
        /// <summary>
        /// Saves dataGame as the user's game JSON and inserts a simulation row only when
        /// IdSimulacion is 0. Then it writes parametrization back into the simulator-wide JSON.
        /// existUser is read before the insert, so a new user is inserted once per call.
        /// </summary>
        private void AssignCase(ParametrizacionJuegoGerencialDto parametrization, JugadaGerencialDto dataGame, DatosUserDto dataUser)
        {
            var existUser = _genericDal.ExistUser(dataUser.SimuladorId, dataUser.IdentAlumno, dataUser.Grupo, false);
            dataUser.DatosVarsJson = Util.SetDataJsonJuegoFinanciero(dataGame);
            var estructJson = _genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData;
            if (existUser.IdSimulacion == 0)
            {
                _genericDal.InsertSimulacion(dataUser);
            }
            var dataSimulator = Util.GetDataJsonFinanciero(estructJson);
            dataSimulator.Parametrizacion = parametrization;
            var estructSimulator = new EstructJsonDto
            {
                SimuladorId = dataUser.SimuladorId,
                JsonData = Util.SetDataToJsonFinanciero(dataSimulator)
            };
            _genericDal.UpdJsonSimulador(estructSimulator);
        }

        public List<ListStringDto> GetCalendar(DatosUserDto dataUser)
        {
            // Clearing DatosVarsJson first means the game data is always parsed from an empty JSON
            // object, and the caller's saved state plays no part.
            dataUser.DatosVarsJson = null;
            if (dataUser.DatosVarsJson == null)
            {
                dataUser.DatosVarsJson = "{}";
            }
            var gameData = Util.GetDataJsonJuegoFinanciero(dataUser.DatosVarsJson);
            var dataSimuLador = _genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData;
            var estructSimulator = Util.GetDataJsonFinanciero(dataSimuLador);
            var parametrization = estructSimulator.Parametrizacion;
            // AssignCase stores the fresh game data for the user and writes the simulator's own
            // parametrization back. The returned list is always empty.
            AssignCase(parametrization, gameData, dataUser);
            return new List<ListStringDto>();
        }

        /// <summary>
        /// solo es para modificar la fecha 
        /// </summary>
        /// <param name="stepNumber">numero del paso</param>
        /// <param name="dataUser"> numero de la sesion, Numero de la jugada</param>
        public string GetInitDate(int stepNumber, DatosUserDto dataUser)
        {
            if (dataUser.DatosVarsJson == null)
            {
                dataUser.DatosVarsJson = "{}";
            }
            if (dataUser.RolId == 5) //maestro
            {
                dataUser.IdentAlumno = null;
            }

            // Loads the group parametrization. IdentAlumno is null here for role 5.
            var Parametrizacion = Util.GetDataToJsonEstructureJuegoGerencial(_genericBI.SelectJsonGrupo(dataUser.Grupo, dataUser.SimuladorId, dataUser.IdentAlumno).JsonData);
            var inicio = DateTime.Now;
            var final = DateTime.Now;

            // GetActualPlayNumber does not read the empty structure passed in. For roles other
            // than 4 it may also update group play rows.
            var jugadaActual = GetActualPlayNumber(new EstructuraJuegoGerencialDto(), dataUser);
            // The play number indexes Fechas directly, so play n reads position n. Above 8 the
            // current time is kept.
            final = jugadaActual > 8 ? final : Parametrizacion.InformacionJuego.Fechas[jugadaActual].FechaInicio;
            var d = final - inicio;
            // TimeSpan.Days keeps whole days only, so a start 10 days and 5 hours ahead gives 10.
            var i = d.Days;

            var dateEntry = final;
            #region quemado
            // Adds the same gap again, so a start 10 days ahead yields a date about 20 days from
            // now. When the play is above 8 the gap is 0 and today's date is returned.
            dateEntry = dateEntry.AddDays(i);
            dateEntry = Convert.ToDateTime(dateEntry.ToString(dateFormat()));
            #endregion
            // The output is month-first whatever dateFormat() returns.
            return dateEntry.ToString("MM/dd/yyyy");
        }
    }
}
