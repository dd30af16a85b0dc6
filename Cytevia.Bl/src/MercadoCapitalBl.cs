/*
 * Runs the business rules of a capital-market trading simulator. Its units are numbered rounds
 * ("ruedas") that a tutor configures, loads with prices, and that students play day by day. Round
 * settings and price loads are read and written through MercadoCapitalDal. Each student's progress
 * is one serialized list of RuedaDto. It is read with GenericDal.ExistUser and
 * Util.DeserializeRueda, changed in memory, then written back with SerializeRueda and
 * InsertSimulacion or UpdateUser. Returns are stored per saved day by SaveRuedaEstudiante.
 * SelectRankingByGrupo and FilterRanking then turn them into positions, which the tutor report
 * attaches to its rows. Date helpers add business days and skip listed holidays to find a closing
 * date.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;
using FluentDateTime;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.MercadoCapital;

namespace Cytevia.Bl
{
    /// <summary>
    /// Besides the three data-access objects created with each instance, it keeps no state. Every
    /// method reads or writes through these objects, so calls share nothing in memory.
    /// </summary>
    public class MercadoCapitalBl : IMercadoCapitalBl
    {
        /// <summary>
        /// Gives access to each student's stored simulation row and its JSON, and to the JSON
        /// template stored per simulator.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        /// <summary>
        /// Reads and writes round settings, price loads, load logs and the open round of a group.
        /// </summary>
        private readonly MercadoCapitalDal _mercadoCapitalDal = new MercadoCapitalDal();
        /// <summary>
        /// Supplies the users of a group and a user's name, for the reports, rankings and email.
        /// </summary>
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        /// <summary>
        /// Returns the id of the new round when Id is 0, or the existing Id after an update.
        /// Returns 0 when the holiday list fails validation, and then nothing is written, so
        /// callers can treat 0 as a rejection on both paths.
        /// </summary>
        public int CreateRueda(RuedaSetting input)
        {
            if (ValidarFestivos(input.DiasFestivos))
            {
                if (input.Id == 0)
                    return _mercadoCapitalDal.CreateRueda(input);
                _mercadoCapitalDal.UpdateRueda(input);
            }
            else
            {
                return 0;
            }
            return input.Id;
        }

        /// <summary>
        ///     Validar que las fechas festivas tengan el formato yyyy/MM/dd y no sean anteriores al dia de ayer
        /// </summary>
        /// <param name="DiasFestivos">Lista de dias festivos separados por ';'</param>
        /// <returns>true si las fechas son validas, false en caso contrario</returns>
        private bool ValidarFestivos(string DiasFestivos)
        {
            // Empty segments are skipped, so an empty string or a trailing ';' passes. Any other
            // segment must parse exactly as yyyy/MM/dd.
            foreach (var date in DiasFestivos.Split(';'))
                if (date != "")
                {
                    DateTime outDate;
                    var ahora = DateTime.Now;
                    // The cutoff is the current time minus 24 hours, and a parsed date has a
                    // midnight time. At 10:00 on the 5th the cutoff is 10:00 on the 4th, so "…/04"
                    // fails and "…/05" or later passes.
                    if (!DateTime.TryParseExact(date, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None,
                            out outDate)
                        || outDate < ahora.AddDays(-1)) return false;
                }

            return true;
        }

        /// <summary>
        ///     Valida que la informacion de la rueda esté creada por el adminsitrador, si no es creada se muestra un
        ///     mensaje al estudiante indicandole que espere a que la rueda este creada.
        /// </summary>
        /// <param name="idGrupo">Id del grupo del logeado</param>
        public Settings SelectRuedaByGrupo(string idGrupo, bool hasLarga)
        {
            // Start of today, so the date checks below compare whole days rather than the current
            // time of day.
            var ahora = DateTime.Now.SetHour(0).SetMinute(0).SetSecond(0).SetMillisecond(0);
            var result = new Settings();
            // The boolean picks which round is returned: false gives the training round and true
            // the simulation round of the group.
            result.Entrenamiento = _mercadoCapitalDal.SelectRuedaByGrupo(idGrupo, false);
            result.Simulacion = _mercadoCapitalDal.SelectRuedaByGrupo(idGrupo, true);
            result.LimpiarSimulacion = false;
            result.LimpiarEntrenamiento = false;

            // Decides which forms the page shows. The simulation can only be offered once a
            // training round exists. The training form stays locked unless the training round has
            // not opened yet and no simulation exists.
            if (result.Entrenamiento != null)
            {
                result.ReturnInfoEnt = true;
                result.Entrenamiento.StrFechaCierre = result.Entrenamiento.FechaCierre.ToString("dd/MM/yyyy");
                result.FormEntDisabled = true;

                if (result.Simulacion == null)
                {
                    result.MostrarSimulacion = true;
                    result.FormSimDisabled = false;

                    // For example, a training round opening tomorrow is later than today's
                    // midnight, so it can still be edited. One that opened yesterday stays locked.
                    if (result.Entrenamiento.FechaApertura.SetMillisecond(0) > ahora)
                        result.FormEntDisabled = false;
                }
            }
            else
            {
                // With no training round nothing can be shown or cleared, and only the training
                // form is enabled. The early return skips the simulation checks below.
                result.ReturnInfoEnt = false;
                result.ReturnInfoSim = false;
                result.MostrarSimulacion = false;
                result.FormSimDisabled = true;
                result.FormEntDisabled = false;
                result.LimpiarSimulacion = false;
                result.LimpiarEntrenamiento = false;
                return result;
            }

            if (result.Simulacion != null)
            {
                result.ReturnInfoSim = true;
                result.MostrarSimulacion = true;
                result.FormSimDisabled = true;
                result.Simulacion.StrFechaCierre = result.Simulacion.FechaCierre.ToString("dd/MM/yyyy");
                // A simulation whose closing date is before today marks both rounds for clearing.
                // A simulation closing today is still considered open.
                if (result.Simulacion.FechaCierre.SetMillisecond(0) < ahora)
                {
                    result.LimpiarSimulacion = true;
                    result.LimpiarEntrenamiento = true;
                }
            }

            return result;
        }


        /// <summary>
        ///     Metodo llamado desde un controlador para insertar o actualizar la informacion de un cargue de rueda
        /// </summary>
        /// <param name="cargueRueda">
        ///     Informacion del cargue a guardar e indicador de si se inserta o se actualiza
        /// </param>
        public void InsertUpdateCargueRueda(MdCargueRueda cargueRueda)
        {
            // The Insert flag applies to the whole list: every item is either inserted or updated,
            // never a mix.
            if (cargueRueda.Insert)
            {
                foreach (var item in cargueRueda.ListCargueRueda)
                {
                    // The code stored to the database is upper-cased and trimmed. Price lookups
                    // elsewhere match it by exact string equality against each holding's Especie.
                    item.Nemotecnico = item.Nemotecnico.ToUpper().Trim();
                    _mercadoCapitalDal.InsertCargueRueda(item);
                }
            }
            else
            {
                foreach (var item in cargueRueda.ListCargueRueda)
                {
                    item.Nemotecnico = item.Nemotecnico.ToUpper().Trim();
                    _mercadoCapitalDal.UpdateCargueRueda(item);
                }
            }
        }

        /// <summary>
        ///     Metodo llamado desde un controlador para seleccionar la información del cargue de una rueda
        /// </summary>
        public List<CargueRuedaDto> SelectCargueRueda(int idRueda, int idCargue)
        {
            //Obtengo la información de la rueda
            List<CargueRuedaDto> cargueRueda = _mercadoCapitalDal.SelectCargueRueda(1000, idRueda, idCargue);

            //Si hay informacion del cargue anterior se añade al cargue actual (Si existe variacion en los precios se añade)
            if (idCargue > 0)
            {
                // The 1000 and 2000 arguments are passed through unchanged to the data layer.
                // Their meaning lies there.
                List<CargueRuedaDto> cargueRuedaAnterior = new List<CargueRuedaDto>();
                int aux = idCargue;
                // Walks back from the load before idCargue until one with rows is found. For
                // idCargue 3 with load 2 empty and load 1 filled, it queries 2 and then 1. When
                // every earlier load is empty, the last query uses -1.
                while (cargueRuedaAnterior.Count == 0 && aux >= 0)
                {
                    aux--;
                    cargueRuedaAnterior = _mercadoCapitalDal.SelectCargueRueda(2000, idRueda, aux);
                }

                // Only when an earlier load exists are its closing prices copied into the current
                // rows as their previous values.
                if (cargueRuedaAnterior.Count > 0) cargueRueda = CargueRueda(cargueRuedaAnterior, cargueRueda);
            }


            return cargueRueda;
        }


        /// <summary>
        ///     Metodo llamado desde un controlador para comprobar si la rueda tiene cargue creado
        /// </summary>
        public bool ValidarCargueRueda(int idRueda, int IdCargue)
        {
            // True when the load with this id has at least one row. No content check is made.
            return _mercadoCapitalDal.SelectCargueRueda(1000, idRueda, IdCargue).Count > 0;
        }

        /// <summary>
        ///     Metodo relacionado con el metodo SelectCargueRueda().
        /// </summary>
        private List<CargueRuedaDto> CargueRueda(List<CargueRuedaDto> RuedaAnterior, List<CargueRuedaDto> RuedaActual)
        {
            // With no current rows, the previous rows themselves are reused. Each one's close
            // becomes its previous value and its close is reset to 0, so the caller gets last
            // prices with empty new ones.
            if (RuedaActual.Count == 0)
                foreach (var item in RuedaAnterior)
                {
                    item.ValorAnterior = item.ValorCierre;
                    item.ValorCierre = 0;
                    RuedaActual.Add(item);
                }
            else
            {
                // Pairs rows by position, not by code. The n-th current row gets the n-th previous
                // close, so both lists must list the same codes in the same order, and the
                // previous list must be at least as long.
                var index = 0;
                foreach (var item in RuedaActual)
                {
                    item.ValorAnterior = RuedaAnterior[index].ValorCierre;
                    index++;
                }
            }

            return RuedaActual;
        }

        /// <summary>
        ///     Metodo que obtiene el Id del ultimo cargue, hecho por la pagina limite.
        /// </summary>
        public int SelectIdCargue(string idGrupo)
        {
            return _mercadoCapitalDal.SelectIdCargue(idGrupo);
        }

        /// <summary>
        ///     Metodo que valida la validez del cargue realizado
        /// </summary>
        public bool ValidCargueExcel(int numeroRueda, int idRueda)
        {
            return _mercadoCapitalDal.ValidarExcelCargueRueda(numeroRueda, idRueda);
        }


        /// <summary>
        ///     Metodo para solicitar eliminar una rueda ya efectuada.
        /// </summary>
        public bool DeleteRueda(int idRueda)
        {
            return _mercadoCapitalDal.DeleteRueda(idRueda);
        }

        /// <summary>
        ///     Metodo para obtener la información de los últimos 3 cargues de la una Rueda
        /// </summary>
        public List<LogCargueDto> ReportCargueRueda(int idRueda)
        {
            // Passes the round id straight through. Which loads are returned is decided by the
            // data layer.
            return _mercadoCapitalDal.ReportCargueRueda( idRueda);
        }

        /// <summary>
        ///     Metodo para seleccion la información del reporte tutor
        /// </summary>
        public List<Dictionary<string, string>> SelectReportTutor(string idGrupo, int idSimulador, bool hasLarga, int IdRueda)
        {
            // Builds one row per student with the keys Nombre, Id, IdGrupo, "Rueda 1" to "Rueda
            // N", and finally Puesto from VerificarPosiciones.
            var list = new List<Dictionary<string, string>>();
            var listUsers = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            // N is the number of rounds configured for the group and the given hasLarga. When no
            // such round exists the method returns null before reading any student.
            var numRuedas = _mercadoCapitalDal.SelectRuedaByGrupoAndProcess(idGrupo, hasLarga)?.NumeroRueda;
            var ruedaInfo = _mercadoCapitalDal.SelectInformacionRuedaEstudiante(idGrupo);
            List<RuedaDto> rueda = new List<RuedaDto>();

            if (numRuedas == null) return null;

            foreach (var item in listUsers)
            {
                // Uses the two-argument lookup by simulator and user. Every student of the group
                // is expected to have a row, because DatosVarsJson is read from it without a null
                // check.
                var userJson = _genericDal.ExistUser(idSimulador, item.Id);

                // rueda is reset for each student, so a student with empty data sees an empty
                // list in the checks below.
                rueda = new List<RuedaDto>();
                if (!string.IsNullOrEmpty(userJson.DatosVarsJson))
                    rueda = Util.DeserializeRueda(userJson.DatosVarsJson).Where(x => x.HasLarga == hasLarga && x.Id == IdRueda)
                        .ToList();

                var data = new Dictionary<string, string>();
                data.Add("Nombre", item.Nombre);
                data.Add("Id", item.Id);
                data.Add("IdGrupo", item.Grupo);
                // Cell values: a percentage such as "4.27 %" for a played day, "----" for a day
                // reached but not played, and null for a day not reached yet.
                for (var i = 1; i <= numRuedas.Value; i++)
                    if (userJson.DatosVarsJson != null)
                    {
                        // The last filtered entry's day is taken as the furthest day the student
                        // got to. For example, with entries up to day 3, the cells for days 4 to N
                        // are null.
                        if (rueda != null && rueda.Count > 0 && rueda[(rueda.Count - 1)].DiaRueda >= i)
                        {
                            var currentRuedaDia = rueda.Find(element => element.DiaRueda == i);
                            var rentabilidad = new decimal();
                            if (currentRuedaDia != null)
                                if (currentRuedaDia.CreadoEn != null && currentRuedaDia.RuedaJugada)
                                {
                                    // Shows the stored return for that day, rounded to two
                                    // decimals.
                                    rentabilidad = Math.Round(currentRuedaDia.RentabilidadRueda.GetValueOrDefault(), 2);
                                    data.Add($"Rueda {i}", rentabilidad + " %");
                                }
                                else
                                {
                                    data.Add($"Rueda {i}", "----");
                                }
                            else
                                data.Add($"Rueda {i}", "----");
                        }
                        else
                        {
                            data.Add($"Rueda {i}", null);
                        }
                    }
                    else if (ruedaInfo != null && i <= ruedaInfo.DiaRueda )
                    {
                        // With no stored data at all, days up to the group's open day show "----"
                        // and later ones null. With the open day at 3 and N at 5, this gives
                        // "----", "----", "----", null, null.
                        data.Add($"Rueda {i}", "----");
                    }
                    else
                    {
                        data.Add($"Rueda {i}", null);
                    }

                list.Add(data);
            }

            list = VerificarPosiciones(list);
            return list;
        }

        /// <summary>
        /// Looks up the ranking for the group of the first row with simulator id 2. It then adds
        /// each row's position as a string under "Puesto", matched by user Id.
        /// </summary>
        public List<Dictionary<string, string>> VerificarPosiciones(List<Dictionary<string, string>> Modelo)
        {
            var listRaking = SelectRankingByGrupo(Modelo[0]["IdGrupo"], 2);

            foreach (var item in Modelo)
            {
                var obj = listRaking.Where(x => x.Id == item["Id"]).FirstOrDefault();
                item.Add("Puesto", obj.Puesto.ToString());
            }

            return Modelo;
        }

        /// <summary>
        ///     Metodo que selecciona preguntas aleatorias.
        /// </summary>
        public List<PreguntaDto> SelectPreguntasAleatorias(int idSimulator)
        {
            // Questions come from the simulator's JSON template and are picked by random id.
            var result = new List<PreguntaDto>();
            var listPreguntas = Util.GetModelPreguntas(
                _genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
            var nums = new Random();
            do
            {
                // Random.Next excludes its upper bound, so the ids drawn run from 1 to Count-1. An
                // id is kept only if a question has it and it has not been chosen yet. The loop
                // ends once five distinct questions are collected.
                var idPregunta = nums.Next(1, listPreguntas.Count);
                if (listPreguntas.Exists(x => x.Id == idPregunta) && !result.Exists(x => x.Id == idPregunta))
                {
                    var pregunta = listPreguntas.FirstOrDefault(x => x.Id == idPregunta);
                    result.Add(pregunta);
                }
            } while (result.Count < 5);

            return result;
        }

        /// <summary>
        ///     Metodo que calcula rentabilidad
        /// </summary>
        /// <param name="input">Json de la rueda actual</param>
        /// <returns> Devuelve el porcentaje redondeado a dos decimales</returns>
        private decimal CalculaRentabilidad(RuedaDto input)
        {
            // Day 1 has no earlier day to compare against and yields 0, which SaveRuedaEstudiante
            // also sets directly.
            var rentabilidad = new decimal();

            if (input.DiaRueda > 1)
            {
                var listPreciosApertura = PreciosRueda(input);
                decimal sumPrecioApertura;
                decimal sumValorCierre;
                sumValorCierre = sumPrecioApertura = 0;
                // Reads the previous day from the stored JSON, not from the input. It is the last
                // stored entry of that day with the same HasLarga.
                var RuedaAnterior = SelectRuedaEspecifica(input.DiaRueda - 1, input);

                var j = 0;
                if (listPreciosApertura.Count > 0)
                {
                    if (RuedaAnterior != null)
                    {
                        // Walks the previous holdings, the price list and the current holdings by
                        // the same position j. The three lists are expected to share order and
                        // length. A position adds only when its codes match.
                        foreach (var item in RuedaAnterior.RuedaEstudiante)
                        {
                            if (item.Especie == listPreciosApertura[j].Nemotecnico)
                                sumPrecioApertura += item.SaldoCountComprada * item.PrecioCierre;
                            if (item.Especie == input.RuedaEstudiante[j].Especie)
                                sumValorCierre += item.SaldoCountComprada * input.RuedaEstudiante[j].PrecioCierre;
                            j++;
                        }
                    }
                    else
                    {
                        foreach (var item in listPreciosApertura)
                        {
                            // With no stored previous day, raw prices are summed as if one share
                            // of each were held.
                            sumPrecioApertura += item.ValorCierre;
                            sumValorCierre += input.RuedaEstudiante[j].PrecioCierre;
                            j++;
                        }
                    }

                    // A zero opening sum leaves the return at 0 instead of dividing by zero.
                    if (sumPrecioApertura > 0)
                        rentabilidad = ((sumValorCierre / sumPrecioApertura) - 1) * 100;
                }
            }

            return Math.Round(rentabilidad, 2);
        }

        /// <summary>
        ///     Metodo que calcula rentabilidad
        /// </summary>
        /// <param name="input">Json de la rueda actual</param>
        /// <returns> Devuelve el porcentaje redondeado a dos decimales</returns>
        private decimal CalculaRentabilidadFinal(RuedaDto input)
        {
            // Return of the whole game, from starting capital to final capital. Going from
            // 1,000,000 to 1,050,000 gives (1.05 - 1) * 100 = 5.00. Both values must be set.
            return Math.Round(((input.CapitalPortafolioFinal.Value / input.CapitalPortafolio.Value) - 1) * 100, 2);
        }

        private RuedaDto SelectRuedaEspecifica(int numeroRueda, RuedaDto input)
        {
            // Reloads the student's row from storage, so the result reflects the last saved state
            // and not any unsaved changes to input. Returns null when no entry matches the day and
            // HasLarga.
            var result = Util.DeserializeRueda(
                    _genericDal.ExistUser(input.IdSimulador, input.CreadoPor, input.Seccion)
                        .DatosVarsJson)
                .LastOrDefault(x => x.DiaRueda == numeroRueda && x.HasLarga == input.HasLarga);

            return result;
        }


        /// <summary>
        ///     Metodo para consultar información de la rueda a jugar.
        /// </summary>
        /// <param name="idSimulator">Id dek simulador</param>
        /// <param name="idUser">ID del estudiante</param>
        /// <param name="idSeccion">ID del grupo del estudiante</param>
        /// <returns>
        ///     Información de la Perdida del Estudiante, Rueda anterior(Jugada), Rueda actual(Preparada por el Tutor),
        ///     precios de la rueda actual
        /// </returns>
        public RuedaDto SelectRuedaEstudiante(int idSimulator, string idUser, string idSeccion)
        {
            // Collects the holdings shown for the round being played. It ends up as
            // rueda.RuedaEstudiante.
            var stockEstudiante = new List<RuedaEstudianteDto>();

            var userAlumno = _genericDal.ExistUser(idSimulator, idUser, idSeccion);

            //Carge Rueda (Tutor) + ultima rueda Jugada (Estudiante) + informacion Perdida
            var rueda = _mercadoCapitalDal.SelectInformacionRuedaEstudiante(idSeccion);

            // No open round for the group means nothing can be played, and null is returned.
            if (rueda == null) return null;

            if (userAlumno != null && !string.IsNullOrEmpty(userAlumno.DatosVarsJson))
            {
                var json = Util.DeserializeRueda(userAlumno.DatosVarsJson);
                RuedaDto ruedaActual = new RuedaDto();
                ruedaActual = null;

                // From day 2 on, the previous day is needed as the starting position. Day 1 keeps
                // ruedaActual null and starts from empty holdings.
                if (rueda.DiaRueda > 1)
                {
                    ruedaActual = json.LastOrDefault(x => x.DiaRueda == rueda.DiaRueda - 1 && x.HasLarga == rueda.HasLarga);

                    // When the previous day was never saved, LlenarRuedasNoJugadas writes copies
                    // of the last played day for each missing day. It returns the latest copy, so
                    // reading this round can also change the stored data.
                    if (ruedaActual == null) ruedaActual = LlenarRuedasNoJugadas(json, rueda.DiaRueda, rueda.HasLarga);
                }

                if (ruedaActual != null)
                {
                    // Carries the previous day's holdings and final capital over as the starting
                    // point of this day.
                    rueda.VideoIntroduccion = ruedaActual.VideoIntroduccion;
                    rueda.RuedaAnterior = ruedaActual.RuedaEstudiante;
                    rueda.CapitalPortafolioRuedaAnterior = ruedaActual.CapitalPortafolioFinal;
                }
                else
                {
                    // Day 1, or no earlier day found: every code in the current prices starts with
                    // zero shares. The capital is the round's starting capital.
                    var listPreciosApertura = PreciosRueda(rueda);

                    foreach (var item in listPreciosApertura)
                        stockEstudiante.Add(new RuedaEstudianteDto
                        {
                            Id = item.Id,
                            Index = listPreciosApertura.IndexOf(item),
                            Rueda = item.IdRueda.GetValueOrDefault(),
                            NumRueda = rueda.DiaRueda,
                            CountAccionesCompradas = 0,
                            CountAccionesVendidas = 0,
                            Especie = item.Nemotecnico,
                            SaldoCountComprada = 0,
                            PrecioCierre = item.ValorCierre,
                            Saldo = 0,
                            ValorTotal = 0
                        });

                    rueda.RuedaAnterior = stockEstudiante;
                    rueda.PortafolioRuedaAnterior = 0;
                    rueda.CapitalPortafolioRuedaAnterior = rueda.CapitalPortafolio;
                }



                // When this day was already saved, its stored state and holdings are restored as
                // they were saved. Nothing is rebuilt from prices.
                if (json.Exists(x => x.DiaRueda == rueda.DiaRueda && x.HasLarga == rueda.HasLarga))
                {
                    var JsonRueda = json.FirstOrDefault(x => x.DiaRueda == rueda.DiaRueda && x.HasLarga == rueda.HasLarga);
                    if (JsonRueda != null && JsonRueda.DiaRueda == rueda.DiaRueda &&
                        JsonRueda.HasLarga == rueda.HasLarga)
                    {
                        rueda.CapitalPortafolioFinal = JsonRueda.CapitalPortafolioFinal;
                        rueda.JustificacionRueda = JsonRueda.JustificacionRueda;
                        rueda.HasCerrada = JsonRueda.HasCerrada;
                        rueda.VideoIntroduccion = JsonRueda.VideoIntroduccion;
                        rueda.RuedaJugada = JsonRueda.RuedaJugada;
                        stockEstudiante = JsonRueda.RuedaEstudiante;
                    }
                }
                else
                {
                    // A new day: only codes that appear both in the current prices and in the
                    // previous holdings are carried over, with their share counts.
                    var listPreciosApertura = PreciosRueda(rueda);
                    foreach (var item in listPreciosApertura)
                        if (ruedaActual != null && ruedaActual.RuedaEstudiante.Exists(x => x.Especie == item.Nemotecnico))
                        {
                            var stock = ruedaActual.RuedaEstudiante.FirstOrDefault(x => x.Especie == item.Nemotecnico);
                            if (stock != null)
                            {
                                var valorEspecie = new decimal();
                                var saldo = new decimal();
                                // Only on the final day are holdings valued. On other days the
                                // value and running balance stay 0.
                                if (rueda.DiaRueda == rueda.NumeroRueda)
                                {
                                    valorEspecie = stock.SaldoCountComprada * item.ValorCierre;

                                    if (listPreciosApertura.IndexOf(item) == 0)
                                    {
                                        // The running balance starts from the previous final
                                        // capital plus the first code's value. With capital 1000
                                        // and 10 shares at 5, it is 1050. A second code with 2
                                        // shares at 100 then gives 1250.
                                        saldo = ruedaActual.CapitalPortafolioFinal.GetValueOrDefault() + valorEspecie;
                                    }
                                    else
                                    {
                                        var index = listPreciosApertura.IndexOf(item);
                                        // Continues from the balance of the code just before in
                                        // price order. If that code was not carried over, no entry
                                        // has that index and this code's balance stays 0.
                                        var especieAnterior = stockEstudiante.FirstOrDefault(x => x.Index == index - 1);
                                        if (especieAnterior != null) saldo = especieAnterior.Saldo + valorEspecie;
                                    }
                                }

                                stockEstudiante.Add(new RuedaEstudianteDto
                                {
                                    Id = item.Id,
                                    Index = listPreciosApertura.IndexOf(item),
                                    Rueda = item.IdRueda.GetValueOrDefault(),
                                    NumRueda = rueda.DiaRueda,
                                    CountAccionesCompradas = 0,
                                    SaldoCountComprada = stock.SaldoCountComprada,
                                    PrecioCierre = item.ValorCierre,
                                    Saldo = saldo,
                                    ValorTotal = valorEspecie,
                                    CountAccionesVendidas = 0,
                                    Especie = item.Nemotecnico
                                });

                            }
                        }
                }
            }
            else
            {
                var listPreciosApertura = PreciosRueda(rueda);
                foreach (var item in listPreciosApertura)
                    stockEstudiante.Add(new RuedaEstudianteDto
                    {
                        Id = item.Id,
                        Index = listPreciosApertura.IndexOf(item),
                        Rueda = item.IdRueda.GetValueOrDefault(),
                        NumRueda = rueda.DiaRueda,
                        CountAccionesCompradas = 0,
                        CountAccionesVendidas = 0,
                        Especie = item.Nemotecnico,
                        SaldoCountComprada = 0,
                        PrecioCierre = item.ValorCierre,
                        Saldo = 0,
                        ValorTotal = 0
                    });

                rueda.RuedaAnterior = stockEstudiante;
                rueda.PortafolioRuedaAnterior = 0;
                rueda.CapitalPortafolioRuedaAnterior = rueda.CapitalPortafolio;
            }

            rueda.RuedaEstudiante = stockEstudiante;
            // On the final day, if it is not closed yet, the last running balance becomes the
            // final capital. All shares are shown as sold: the held count moves to
            // CountAccionesVendidas and held shares become 0.
            if (rueda.DiaRueda == rueda.NumeroRueda && !rueda.HasCerrada)
            {
                rueda.CapitalPortafolioFinal =
                    rueda.RuedaEstudiante.LastOrDefault()?
                        .Saldo;
                rueda.RuedaEstudiante = rueda.RuedaEstudiante.Select(x => new RuedaEstudianteDto
                {
                    Id = x.Id,
                    CountAccionesVendidas = x.SaldoCountComprada,
                    SaldoCountComprada = 0,
                    Especie = x.Especie,
                    CountAccionesCompradas = x.CountAccionesCompradas,
                    Index = x.Index,
                    NumRueda = x.NumRueda,
                    PrecioCierre = x.PrecioCierre,
                    Rueda = x.Rueda,
                    Saldo = x.Saldo,
                    ValorTotal = x.ValorTotal
                }).ToList();
            }

            return rueda;
        }

        /// <summary>
        ///     Metodo para traer los precios de la rueda a jugar
        /// </summary>
        /// <param name="Rueda">Informacion de la rueda</param>
        public List<CargueRuedaDto> PreciosRueda(RuedaDto Rueda, int Dia = 0)
        {
            // Dia 0 means the round's own current day.
            int CountDia = Dia == 0 ? Rueda.DiaRueda : Dia;
            var listPreciosApertura = _mercadoCapitalDal.SelectCargueRueda(1000, Rueda.Id, CountDia);

            // Same walk back as in SelectCargueRueda. Without a load for the day, the nearest
            // earlier one is used, so prices carry forward over days with no load.
            while (listPreciosApertura.Count == 0 && CountDia >= 0)
            {
                CountDia--;
                listPreciosApertura =
                    _mercadoCapitalDal.SelectCargueRueda(2000, Rueda.Id, CountDia);
            }

            return listPreciosApertura;
        }

        public RuedaDto LlenarRuedasNoJugadas(List<RuedaDto> RuedasJugadas, int DiaRueda, bool? HasLarga = false)
        {
            // Finds the latest day before DiaRueda with a saved entry of the same HasLarga.
            // Returns null when the search passes day 1 without finding one.
            var JsonAux = new RuedaDto();
            JsonAux = null;
            int DiaAnterior = DiaRueda;
            while (JsonAux == null)
            {
                DiaAnterior--;
                if (DiaAnterior > 0)
                    JsonAux = RuedasJugadas.LastOrDefault(x => x.DiaRueda == DiaAnterior && x.HasLarga == HasLarga);
                else
                    return JsonAux;
            }

            // Saves the found entry once for each missing day, changing its DiaRueda each time.
            // With day 2 saved and DiaRueda 5, days 3 and 4 are written and the object returned
            // carries day 4.
            for (int element = DiaAnterior + 1; element < DiaRueda; element++)
            {
                JsonAux.DiaRueda = element;
                JsonAux = SaveRuedaNoJugada(JsonAux);
            }

            return JsonAux;
        }

        public RuedaDto SaveRuedaNoJugada(RuedaDto Rueda)
        {
            // Marks the copy as closed and not played. Because HasCerrada is true,
            // SaveRuedaEstudiante replaces any entry of the same day and computes its return
            // instead of only appending.
            Rueda.RuedaJugada = false;
            Rueda.HasCerrada = true;
            Rueda.JustificacionRueda = "";
            // The day's starting holdings are the holdings it was copied from.
            // ActualizarPreciosActuales then revalues them at this day's prices.
            Rueda.RuedaAnterior = Rueda.RuedaEstudiante;
            Rueda.RuedaEstudiante = ActualizarPreciosActuales(Rueda);

            SaveRuedaEstudiante(Rueda);
            return Rueda;
        }

        public List<RuedaEstudianteDto> ActualizarPreciosActuales(RuedaDto Rueda)
        {
            // Prices are those of Rueda.DiaRueda, with the same fallback to earlier loads.
            var listPreciosApertura =
                PreciosRueda(Rueda);
            List<RuedaEstudianteDto> RuedaEstudiante = new List<RuedaEstudianteDto>();

            // The holding objects are changed in place and added to the new list, so RuedaAnterior
            // and the returned list end up holding the same objects.
            foreach (var item in Rueda.RuedaAnterior)
            {
                item.NumRueda = Rueda.DiaRueda;
                item.CountAccionesCompradas = 0;
                item.CountAccionesVendidas = 0;
                // Every held code must have a price in the load found, because Find's result is
                // used directly.
                item.PrecioCierre = listPreciosApertura.Find(x => x.Nemotecnico.Equals(item.Especie)).ValorCierre;
                // Trade counts are reset and the value is recomputed as shares times the new
                // close. For example, 10 shares at 55 gives 550.
                item.ValorTotal = item.SaldoCountComprada * item.PrecioCierre;

                RuedaEstudiante.Add(item);
            }

            return RuedaEstudiante;
        }

        /// <summary>
        ///     Metodo para verificar si ya existe una rueda jugada por el estudiante, si no existe, se crea en la tabla
        ///     SimulacionUsuario.
        /// </summary>
        public StartRuedaDto VerifyWheel(int idSimulator, string idUser, string idSeccion)
        {
            var result = new StartRuedaDto();

            var userAlumno = _genericDal.ExistUser(idSimulator, idUser, idSeccion);
            // A student with no row or empty data gets a new row seeded with the simulator's JSON
            // template. This insert happens before the open-round check below, so it is done even
            // when the method then returns null.
            if (userAlumno == null || string.IsNullOrEmpty(userAlumno.DatosVarsJson))
            {
                if (userAlumno == null) userAlumno = new DatosUserDto();
                userAlumno.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(idSimulator).JsonData;
                userAlumno.IdentAlumno = idUser;
                userAlumno.Grupo = idSeccion;
                userAlumno.SimuladorId = idSimulator;
                userAlumno.SimulacionPrueba = false;
                userAlumno.PasoId = 1;
                _genericDal.InsertSimulacion(userAlumno);
            }

            var rueda = _mercadoCapitalDal.SelectInformacionRuedaEstudiante(idSeccion);

            if (rueda == null) return null;

            result.VideoIntroduccion =
                Util.DeserializeRueda(userAlumno.DatosVarsJson).First().VideoIntroduccion;
            result.DiaRueda = rueda.DiaRueda;
            result.Id = rueda.Id;
            // HasLarga takes the round's HasLarga when it has a value, and true when
            // it is null.
            result.HasLarga = rueda.HasLarga != null ? rueda.HasLarga.Value : true;
            return result;
        }

        /// <summary>
        /// Metodo para verificar si ya se ha jugado una rueda de prueba
        /// </summary>
        public bool VerifyTraining(string idSeccion)
        {
            // Returns the HasLarga of the open round selected with the second argument true. That
            // round and its HasLarga value must exist.
            var rueda = _mercadoCapitalDal.SelectInformacionRuedaEstudiante(idSeccion, true).HasLarga;
            return rueda.Value;
        }

        public RuedaDto ValidacionUploadCargue(string idGrupo, bool ruedaInicial)
        {
            RuedaDto result;
            // ruedaInicial picks the data-layer check: the initial-load check, or the open round
            // selected with true.
            if (ruedaInicial)
            {
                result = _mercadoCapitalDal.ValidarCargueRuedaInicial(idGrupo);
            }
            else
            {
                result = _mercadoCapitalDal.SelectInformacionRuedaEstudiante(idGrupo, true);
            }

            return result;
        }


        /// <summary>
        ///     Metodo para guardar/actualizar el valor del flag de la introduccion del juego
        /// </summary>
        /// <param name="input">Modelo de Rueda</param>
        public bool SaveUpdateVideoIntro(RuedaDto input)
        {
            try
            {
                // Loads the student's stored entries, clears the intro-video flag on the first one
                // and writes the whole list back. The row and its data must already exist.
                var userAlumno = _genericDal.ExistUser(input.IdSimulador, input.CreadoPor, input.Seccion);
                var json = Util.DeserializeRueda(userAlumno.DatosVarsJson);
                json.First().VideoIntroduccion = false;
                _genericDal.UpdateUser(new DatosUserDto
                {
                    IdSimulacion = userAlumno.IdSimulacion,
                    DatosVarsJson = Util.SerializeRueda(json),
                    IdentAlumno = input.CreadoPor,
                    PasoId = 1, //Numero de la vista donde quedo para que cuando ingrese siga hay de donde quedo.
                    Grupo = input.IdGrupo,
                    SimuladorId = input.IdSimulador,
                    SimulacionPrueba = input.SimulacionPrueba
                });
            }
            catch (Exception e)
            {
                // The new exception keeps only the original message, so callers lose the original
                // type and stack trace.
                throw new Exception(e.Message.ToString());
            }

            return true;
        }

        /// <summary>
        ///     Metodo que guarda y actuializa la informacion de la Rueda jugada por el estudiante
        /// </summary>
        /// <param name="input">Json con la informacion jugada por el estudiante</param>
        public bool SaveRuedaEstudiante(RuedaDto input)
        {


            var jsonRuedas = string.Empty;
            var json = new List<RuedaDto>();
            var userAlumno = _genericDal.ExistUser(input.IdSimulador, input.CreadoPor, input.Seccion);
            // First save: a new row is inserted holding just this entry, and no return is computed
            // for it.
            if (string.IsNullOrEmpty(userAlumno.DatosVarsJson))
            {
                json.Add(input);
                jsonRuedas = Util.SerializeRueda(json);

                _genericDal.InsertSimulacion(new DatosUserDto
                {
                    DatosVarsJson = jsonRuedas,
                    IdentAlumno = input.CreadoPor,
                    PasoId = 1, //Numero de la vista donde quedo para que cuando ingrese siga hay de donde quedo.
                    Grupo = input.IdGrupo,
                    SimuladorId = input.IdSimulador,
                    SimulacionPrueba = input.SimulacionPrueba
                });
            }
            else
            {
                json = Util.DeserializeRueda(userAlumno.DatosVarsJson);
                // SingleOrDefault throws when more than one entry has the same day and HasLarga.
                // The replace below removes all such entries, which keeps the list at one per day
                // and kind.
                var ruedaActual = json.SingleOrDefault(x => x.DiaRueda == input.DiaRueda && x.HasLarga == input.HasLarga);
                // An existing entry or a closing save replaces the old entry and recomputes the
                // return. A first, unclosed save of a day only appends.
                if (ruedaActual != null || input.HasCerrada)
                {
                    ruedaActual = input;
                    json.RemoveAll(x => x.DiaRueda == ruedaActual.DiaRueda && x.HasLarga == ruedaActual.HasLarga);


                    // Return rule: 0 on day 1, start-to-end capital on the final day, and the
                    // day-over-day holdings comparison otherwise. CalculaRentabilidad reads the
                    // previous day from storage, so it sees the state before this update.
                    if (input.DiaRueda == 1)
                        input.RentabilidadRueda = 0;
                    else if (input.DiaRueda == input.NumeroRueda)
                        input.RentabilidadRueda = CalculaRentabilidadFinal(input);
                    else
                        input.RentabilidadRueda = CalculaRentabilidad(input);
                }

                // Appended at the end, so the stored order is save order. The LastOrDefault and
                // Last lookups elsewhere take the most recently saved entry.
                json.Add(input);
                jsonRuedas = Util.SerializeRueda(json);

                _genericDal.UpdateUser(new DatosUserDto
                {
                    IdSimulacion = userAlumno.IdSimulacion,
                    DatosVarsJson = jsonRuedas,
                    IdentAlumno = input.CreadoPor,
                    PasoId = 1, //Numero de la vista donde quedo para que cuando ingrese siga hay de donde quedo.
                    Grupo = input.IdGrupo,
                    SimuladorId = input.IdSimulador,
                    SimulacionPrueba = input.SimulacionPrueba
                });
            }

            return true;
        }

        /// <summary>
        ///     Metodo para seleccionar el ranking de un grupo
        /// </summary>
        /// <param name="idGrupo">Id del grupo al cual pertenece el estudiante</param>
        /// <param name="idSimulador">Id del Simulador almacenado en la tabla "Documentos"</param>
        public List<RankingDto> SelectRankingByGrupo(string idGrupo, int idSimulador)
        {
            // Stands in for a missing return. Under the descending sort below, such students end
            // up after those with real returns.
            var errorRueda = -999999;
            var listRanking = new List<RankingDto>();
            var listUsers = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            foreach (var item in listUsers)
            {
                var userJson = _genericDal.ExistUser(idSimulador, item.Id);
                decimal? rentabilidad;
                int numRueda;
                if (userJson.DatosVarsJson != null)
                {
                    var json = Util.DeserializeRueda(userJson.DatosVarsJson);
                    if (json != null && json.Count > 0)
                    {
                        // The return of the last saved entry is used, whatever its day or kind,
                        // rounded to two decimals.
                        rentabilidad = (decimal?)Math.Round(json.Last().RentabilidadRueda.GetValueOrDefault(), 2);
                        numRueda = json.Last().NumeroRueda;
                    }
                    else
                    {
                        rentabilidad = errorRueda;
                        numRueda = 0;
                    }
                }
                else
                {
                    rentabilidad = errorRueda;
                    numRueda = 0;
                }
                
                listRanking.Add(new RankingDto
                {
                    Id = item.Id,
                    RolId = item.RolId,
                    Correo = item.Correo,
                    Nombre = item.Nombre,
                    Grupo = item.Grupo,
                    Rentabilidad = rentabilidad,
                    NumeroRueda = numRueda
                });
            }

            // Sorted best return first before positions and images are given.
            return FilterRanking(listRanking.OrderByDescending(x => x.Rentabilidad).ToList());
        }

        public List<RankingDto> FilterRanking(List<RankingDto> LstRanking)
        {
            // Gives each student a position and an image code by place in the sorted list. The top
            // three with a return of 0 or more get codes 1, 2 and 3 for the three crowns. A
            // negative return gets 4 in first place and 5 in second or third. Everyone else gets
            // the default image.
            var count = 0;
            var cadena = 0;
            var errorRueda = (decimal?)-999999;
            foreach (var item in LstRanking)
            {
                if (item.Rentabilidad < 0 && count == 0)
                    cadena = 4;
                if (item.Rentabilidad >= 0 && count == 0)
                    cadena = 1;
                if (item.Rentabilidad < 0 && count == 1)
                    cadena = 5;
                if (item.Rentabilidad >= 0 && count == 1)
                    cadena = 2;
                if (item.Rentabilidad < 0 && count == 2)
                    cadena = 5;
                if (item.Rentabilidad >= 0 && count == 2)
                    cadena = 3;
                if (item.Rentabilidad.Equals(errorRueda))
                {
                    item.Rentabilidad = 0;
                    cadena = 0;
                }

                switch (cadena)
                {
                    case 1:
                        item.ImgRanking = "Corona_Oro.png";
                        break;
                    case 2:
                        item.ImgRanking = "Corona_Plata.png";
                        break;
                    case 3:
                        item.ImgRanking = "Corona_Bronce.png";
                        break;
                    case 4:
                        item.ImgRanking = "carariendo.png";
                        break;
                    case 5:
                        item.ImgRanking = "caratriste.png";
                        break;
                    default:
                        item.ImgRanking = "caradormido.png";
                        break;
                }

                cadena = 0;
                item.Puesto = count + 1;
                count++;
            }

            return LstRanking;
        }

        /// <summary>
        ///     Metodo para envio de correo a los tutores para avisar que se ha actualizado el precio de los nemotecnicos por fecha
        /// </summary>
        /// <param name="EmailTo">Correo del tutor</param>
        public bool EnvioCorreoNotificacion(string EmailTo)
        {
            try
            {
                // Sends through the configured SMTP host on port 587 with SSL and explicit
                // credentials instead of default ones.
                var smtpClient = new SmtpClient();
                smtpClient.Host = "smtp.office365.com";
                smtpClient.Port = 587;
                smtpClient.EnableSsl = true;
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = new NetworkCredential("notificaciones@mail.example", "YOUR_SMTP_PASSWORD");

                var Nombre_de_Usuario = "";
                // The recipient's name is looked up from the email value. An empty result falls
                // back to a fixed placeholder name.
                Nombre_de_Usuario = _usuarioAdo.SelectUsuarioByID(EmailTo);
                var body =
                    File.ReadAllText(HttpContext.Current.Server.MapPath("~/Themes/NotificationEmail.html"));

                // Fills the [Fecha] placeholder with the current local time in the server
                // culture's format.
                body = body.Replace("[Fecha]", DateTime.Now.ToString());
                body = body.Replace("[NombreTutor]", Nombre_de_Usuario == "" ? "Tutor Ejemplo" : Nombre_de_Usuario);


                var message = new MailMessage
                {
                    From = new MailAddress("notificaciones@mail.example"),
                    Subject = "Notificación actualización precio nemotecnicos, Simulador MERCADOS CAPITALES",
                    Body = body,
                    IsBodyHtml = true
                };
                // A blind copy is added to every message.
                message.Bcc.Add(new MailAddress("copia@university.example"));

                // With no recipient given, the message goes to a fixed fallback address.
                if (!string.IsNullOrEmpty(EmailTo))
                    message.To.Add(new MailAddress(EmailTo));
                else
                    message.To.Add(new MailAddress("tutor@university.example"));


                smtpClient.Send(message);
            }
            catch (Exception e)
            {
                // As in SaveUpdateVideoIntro, only the original message is kept.
                throw new Exception(e.Message.ToString());
            }

            return true;
        }

        /// <summary>
        ///     Metodo para seleccionar las ruedas ya jugadas por el estudiante
        /// </summary>
        /// <param name="idUser">ID del estudiante</param>
        /// <param name="idSimulator">Id del simulador</param>
        /// <param name="idSeccion">ID del grupo al que pertenece el estudiante</param>
        /// <returns>Un JSon con la informacion de las ruedas ya jugadas</returns>
        public List<RuedaDto> SelecRuedasJugadas(string idUser, int idSimulator, string idSeccion, bool hasLarga)
        {
            var userAlumno = _genericDal.ExistUser(idSimulator, idUser, idSeccion);
            // No row gives null. Otherwise entries of the requested kind are returned sorted by
            // day, whatever their save order.
            var json = userAlumno == null ? null : Util.DeserializeRueda(userAlumno.DatosVarsJson).Where(x => x.HasLarga == hasLarga);
            if (json == null) return null;

            return json.OrderBy(x => x.DiaRueda).ToList();
        }

        /// <summary>
        ///     Validacion que el estudiante pueda avanzar de rueda de acuerdo a la rueda abierta por el administrador.
        /// </summary>
        /// <param name="idUser">ID del estdiante</param>
        /// <param name="idSimulator">ID del simulador</param>
        /// <param name="idSeccion">ID del seccion</param>
        public bool ValidacionRuedasJugadas(string idUser, int idSimulator, string idSeccion)
        {
            var ruedaAbierta = _mercadoCapitalDal.SelectInformacionRuedaEstudiante(idSeccion);
            var userAlumno = _genericDal.ExistUser(idSimulator, idUser, idSeccion);
            if (string.IsNullOrEmpty(userAlumno.DatosVarsJson)) return false;
            // This counts only the stored rounds whose HasLarga matches the open round.
            var cantRuedasJugadas = Util.DeserializeRueda(userAlumno.DatosVarsJson).Count(x => x.HasLarga == ruedaAbierta.HasLarga);
            // The gap between the group's open day and the days saved decides whether the student
            // may continue. With the open day at 6: 2 saved gives 4 and is refused; 3 saved gives
            // 3 and depends on ValidacionResultado; 4 or more saved is allowed.
            var validacionfinal = ruedaAbierta.DiaRueda - cantRuedasJugadas;

            if (validacionfinal > 3) return false;
            if (validacionfinal == 3 && !ruedaAbierta.ValidacionResultado) return false;

            return true;
        }

        /// <summary>
        ///     Metodo para seleccionar si algun estudiante del grupo ha jugado en una rueda determinada
        /// </summary>
        /// <param name="idRueda">Rueda a la cual se le va a checkear que se haya jugado</param>
        public List<GenericJugadaDto> SelectJuagadaRueda(int idRueda)
        {
            return _mercadoCapitalDal.SelectJugadaRueda(idRueda);
        }

        /// <summary>
        ///     Metodo que le hace el calculo a una fecha especifica de acuerdo a los otros parametros pasados
        /// </summary>
        public object ProcesoFecha(ProcesoFechaDto input)
        {
            // Empty segments are dropped from the ';' list. Without holidays, null is passed on.
            var Festivos = !string.IsNullOrEmpty(input.DiasFestivos)
                ? input.DiasFestivos.Split(';').Where(x => x != "").ToArray()
                : null;
            // Finds the listed holidays that fall on the business days of the round window.
            var listFestivos = VerificarFestivos(input.FechaApertura, input.CountRueda, Festivos);
            var CountRueda = input.CountRueda;
            // Adds one day per holiday found, so enough business days remain after holidays are
            // removed.
            if (listFestivos != null) CountRueda += listFestivos.Count;

            // Returns the last remaining date as dd/MM/yyyy, or null when the list is empty. When
            // EsFechaCierre is false the list is always empty. For example, opening on a Monday
            // with 5 rounds and a holiday that Wednesday gives 6 business days; without Wednesday,
            // the last date is the following Monday.
            var listFechas = ObtenerFecha(input.FechaApertura, CountRueda, listFestivos, input.EsFechaCierre);
            return listFechas.LastOrDefault();
        }

        public List<string> ObtenerFecha(DateTime fechaApertura, int countRueda, List<string> listFestivo,
            bool esFechaCierre)
        {
            var listDiasHabiles = new List<string>();
            // Without esFechaCierre no dates are produced.
            if (esFechaCierre)
                for (var i = 0; i < countRueda; i++)
                {
                    // AddBusinessDays skips weekends. Dates are compared as yyyy/MM/dd, the
                    // format VerificarFestivos returns.
                    var fecha = i == 0 ? fechaApertura : fechaApertura.AddBusinessDays(i);
                    if (listFestivo != null)
                    {
                        if (!listFestivo.Contains(fecha.ToString("yyyy/MM/dd")))
                            listDiasHabiles.Add(fecha.ToString("dd/MM/yyyy"));
                    }
                    else
                    {
                        listDiasHabiles.Add(fecha.ToString("dd/MM/yyyy"));
                    }
                }

            return listDiasHabiles;
        }

        public List<string> VerificarFestivos(DateTime fechaApertura, int countRueda, string[] Festivos)
        {
            var listFestivos = new List<string>();

            // The window is widened by the number of holidays given, even those outside it. A
            // holiday pushed out by an earlier one is then still found.
            if (Festivos != null) countRueda += Festivos.Length;

            for (var i = 0; i < countRueda; i++)
            {
                var fecha = i == 0 ? fechaApertura : fechaApertura.AddBusinessDays(i);
                // Holidays are compared and returned as yyyy/MM/dd strings, the form ObtenerFecha
                // checks against.
                if (Festivos != null && Festivos.Contains(fecha.ToString("yyyy/MM/dd")))
                    listFestivos.Add(fecha.ToString("yyyy/MM/dd"));
            }

            return listFestivos;
        }

        public List<RuedaDto> GetFinalReport(string IdStudent, int idSimulator, string idSeccion, bool hasLarga)
        {
            // Returns every stored entry of the requested kind in save order, not sorted. The
            // student's row must exist.
            return Util.DeserializeRueda(_genericDal.ExistUser(idSimulator, IdStudent, idSeccion)
                .DatosVarsJson).Where(x => x.HasLarga == hasLarga).ToList();
        }
    }
}
