/*
 * Ranking and setup part of the management game's business class. ListRanking scores every student
 * in a group for one play from the EVA and final cash balance stored in their saved game JSON.
 * ListRankingTutor repeats that scoring for plays 1 to 8 and turns each rank into a grade band.
 * parametrizacionPro builds the game parameters from the group's saved JSON or the simulator
 * default, and fills play dates for the play id that SelectIdJugada supplies. Students without
 * saved JSON are left out of every ranking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using Cytevia.Dto.JuegoGerencialFinanciero;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        readonly IGenericBl _genericBI = new GenericBl();
        private readonly JugadaDal _jugada = new JugadaDal();

        /// <summary>
        /// Ranks the group's students for the play numbered actualPlayNumber, highest Promedio
        /// first. Promedio = 0.5 × EVA share + 0.1 × overdraft share, where the EVA share is the
        /// student's EVA over the group total.
        /// </summary>
        public List<RankingEstudiantesDto> ListRanking(int idSimulador, string idGrupo, DatosUserDto dataUsers, int actualPlayNumber)
        {
            var result = new List<RankingEstudiantesDto>();
            var grupoAlumno = _usuarioAdo.SelectListUserByGrupo(idGrupo);

            var resultdatosVarsJson = _genericDal.SelectJsonByIdSimulator(idSimulador);

            var dtoJson = Util.GetDataJsonJuegoGerencial(resultdatosVarsJson.JsonData);


            var sumaEva = 0m;
            var sumaSobregiro = 0m;
            EstructuraJuegoGerencialDto dataSimulacion;
            // Saved state is loaded one student at a time, so this makes one lookup per group
            // member.
            for (var j = 0; j < grupoAlumno.Count; j++)
            {
                var dataUsersL = new DatosUserDto
                {
                    Grupo = idGrupo,
                    SimuladorId = idSimulador,
                    IdentAlumno =
                    grupoAlumno[j].Id
                };
                var resultSimulacion = SelectDatosSimulation(dataUsersL.SimuladorId, dataUsersL.IdentAlumno,
                    dataUsersL.Grupo);

                if (resultSimulacion.DatosVarsJson != null)
                {
                    dataSimulacion = Util.GetDataJsonJuegoGerencial(resultSimulacion.DatosVarsJson);

                    var dataRanking = new RankingEstudiantesDto();
                    dataRanking.IdAlumno = dataUsersL.IdentAlumno;
                    dataRanking.NombreAlmuno = grupoAlumno[j].Nombre;

                    if (dataSimulacion.UltimosCierres != null)
                    {
                        // Only the close whose NumeroJugada matches the requested play counts.
                        // With no such close, EVA and cash balance stay unset, and with no
                        // indicators they are set to 0.
                        var ultimosCierres = dataSimulacion.UltimosCierres.Where(x => x.NumeroJugada == actualPlayNumber).FirstOrDefault();
                        if (ultimosCierres != null)
                        {
                            dataRanking.Eva = ultimosCierres.IndicadoresEmpresa == null ? 0 : ultimosCierres.IndicadoresEmpresa.EVA;
                            dataRanking.SaldoFinalCaja = ultimosCierres.IndicadoresEmpresa == null ? 0 : ultimosCierres.IndicadoresEmpresa.SaldoFinaldeCaja;

                        }
                    }

                    sumaEva = sumaEva + dataRanking.Eva;
                    sumaSobregiro = sumaSobregiro + dataRanking.SaldoFinalCaja;


                    result.Add(dataRanking);
                }
            }

            var lParams = new List<RankingEstudiantesDto>();
            foreach (var item in result)
            {
                var param = new RankingEstudiantesDto();
                param.IdAlumno = item.IdAlumno;
                param.NombreAlmuno = item.NombreAlmuno;
                param.Eva = item.Eva;
                // A zero EVA gives 0 without dividing; others divide by the group total, so EVA
                // 300 and 100 give shares 300 / 400 = 0.75 and 0.25.
                param.RankingEva = param.Eva == 0 ? 0 : param.Eva / sumaEva;
                param.SaldoFinalCaja = item.SaldoFinalCaja;
                // Only negative cash balances are penalised, and they are divided by the size of the
                // total of all balances of either sign. For example, balances 200 and -50 give -50 / 150 =
                // -0.333.
                param.RankingSobregiro = param.SaldoFinalCaja < 0 ? param.SaldoFinalCaja / Math.Abs(sumaSobregiro) : 0;
                // EVA share weighs half and overdraft share a tenth. With shares 0.75 and 0.25 and
                // the second student at -0.333 overdraft, Promedio is 0.375 and 0.125 - 0.0333 =
                // 0.0917.
                param.Promedio = (param.RankingEva * Convert.ToDecimal(0.5)) + (param.RankingSobregiro * Convert.ToDecimal(0.1));

                lParams.Add(param);
            }

            // OrderByDescending is stable, so equal Promedio values keep the group's original
            // order.
            result = lParams.ToList().OrderByDescending(a => a.Promedio).ToList();


            return result;
        }

        /// <summary>
        /// Builds one ranking per play for plays 1 through 8, so index 0 of the result is play 1.
        /// The loop counter replaces the actualPlayNumber argument. Each play is scored as in
        /// ListRanking, then graded by position.
        /// </summary>
        public List<ListRankingJugadas> ListRankingTutor(int idSimulador, string idGrupo, DatosUserDto dataUsers, int actualPlayNumber)
        {
            var listRanking = new List<ListRankingJugadas>();
            var result = new List<RankingEstudiantesDto>();
            var grupoAlumno = _usuarioAdo.SelectListUserByGrupo(idGrupo);

            var resultdatosVarsJson=_genericDal.SelectJsonByIdSimulator(idSimulador);

            var dtoJson=Util.GetDataJsonJuegoGerencial(resultdatosVarsJson.JsonData);

           // Band width for grading is the group size divided by 6 with integer division, counting
           // members without saved data too. 13 members give 2, and fewer than 6 give 0.
           var entidades=grupoAlumno.Count/6;

            for (int i = 1; i < 9; i++)
            {
                result = new List<RankingEstudiantesDto>();
                var sumaEva = 0m;
                var sumaSobregiro = 0m;
                actualPlayNumber = i;

                for (var j = 0; j < grupoAlumno.Count; j++)
                {
                    var dataUsersL = new DatosUserDto
                    {
                        Grupo = idGrupo,
                        SimuladorId = idSimulador,
                        IdentAlumno =
                        grupoAlumno[j].Id
                    };
                    var resultSimulacion = SelectDatosSimulation(dataUsersL.SimuladorId, dataUsersL.IdentAlumno,
                        dataUsersL.Grupo);




                    if (resultSimulacion.DatosVarsJson != null)
                    {
                        var dataSimulacion = Util.GetDataJsonJuegoGerencial(resultSimulacion.DatosVarsJson);

                        var dataRanking = new RankingEstudiantesDto();
                        dataRanking.IdAlumno = dataUsersL.IdentAlumno;
                        dataRanking.NombreAlmuno = grupoAlumno[j].Nombre;

                        if (dataSimulacion.UltimosCierres != null)
                        {
                            // An empty UltimosCierres, or a null first element, yields no close,
                            // leaving EVA and balance unset.
                            var ultimosCierres = dataSimulacion.UltimosCierres.FirstOrDefault() == null ? null : dataSimulacion.UltimosCierres.Where(x => x.NumeroJugada == actualPlayNumber).FirstOrDefault();

                            
                                if (ultimosCierres != null)
                                {
                                    dataRanking.Eva = ultimosCierres.IndicadoresEmpresa == null ? 0 : ultimosCierres.IndicadoresEmpresa.EVA;
                                    dataRanking.SaldoFinalCaja = ultimosCierres.IndicadoresEmpresa == null ? 0 : ultimosCierres.IndicadoresEmpresa.SaldoFinaldeCaja;

                                }
                        
                        }

                        sumaEva = sumaEva + dataRanking.Eva;
                        sumaSobregiro = sumaSobregiro + dataRanking.SaldoFinalCaja;
                        result.Add(dataRanking);
                    }
                }

                var lParams = new List<RankingEstudiantesDto>();
                foreach (var item in result)
                {
                    var param = new RankingEstudiantesDto();
                    param.IdAlumno = item.IdAlumno;
                    param.NombreAlmuno = item.NombreAlmuno;
                    param.Eva = item.Eva;
                    param.RankingEva = param.Eva == 0 ? 0 : param.Eva / sumaEva;
                    param.SaldoFinalCaja = item.SaldoFinalCaja;
                    // Unlike ListRanking, the divisor keeps its sign, so a negative group total
                    // flips the result: balances 10 and -50 give -50 / -40 = 1.25.
                    param.RankingSobregiro = param.SaldoFinalCaja < 0 ? param.SaldoFinalCaja / sumaSobregiro : 0;
                    param.Promedio = (param.RankingEva * Convert.ToDecimal(0.5)) + (param.RankingSobregiro * Convert.ToDecimal(0.1));

                    lParams.Add(param);
                }
                List<RankingEstudiantesDto> ListaRanking = new List<RankingEstudiantesDto>();
                int count = 1;
                foreach (var item in lParams.ToList().OrderByDescending(a => a.Promedio).ToList())
                {
                    var param = new RankingEstudiantesDto();
                    param.IdAlumno = item.IdAlumno;
                    param.NombreAlmuno = item.NombreAlmuno;
                    param.Eva = item.Eva;
                    param.RankingEva = item.RankingEva;
                    param.SaldoFinalCaja = item.SaldoFinalCaja;
                    param.RankingSobregiro = item.RankingSobregiro;
                    param.Promedio = item.Promedio;
                    // Grade by 1-based position with band width e: ranks 1..e get 100, e+1..2e+1
                    // get 90, 2e+2..3e+2 get 80, 3e+3..4e+3 get 70, 4e+4..5e+4 get 60 and later
                    // ranks 50. A zero EVA share gets 0. With e = 2 ranks 1-2 get 100, 3-5 get 90
                    // and 6-8 get 80. With e = 0 the 100 band is empty and ranks 1 to 4 get 90,
                    // 80, 70, 60.
                    param.Calificacion = item.RankingEva == 0 ? 0 :
                                         count <= entidades ? 100 :
                                         count >= entidades + 1 && count <= entidades + 1 + entidades ? 90 :
                                         count >= entidades + entidades + 2 && count <= entidades + entidades + entidades + 2 ? 80 :
                                         count >= entidades + entidades + entidades + 3 && count <= entidades + entidades + entidades + entidades + 3 ? 70 :
                                         count >= entidades + entidades + entidades + entidades + 4 && count <= entidades + entidades + entidades + entidades + entidades + 4 ? 60 : 50;
                    // Position advances for zero-EVA students too, so they still take up band
                    // places.
                    count++;
                    ListaRanking.Add(param);
                }

                var dataListRankingJugadas = new ListRankingJugadas()
                {
                    PlayEstudiante = ListaRanking
                };

                listRanking.Add(dataListRankingJugadas);
            }


            
            return listRanking;
        }

        /// <summary>
        /// Returns the game parameters for the user's group. Users with RolId 4 pass their own id
        /// to SelectJsonGrupo and others pass null. When group data is found, its Parametrizacion
        /// is used, or the simulator default when that is null, and Fechas is rebuilt from scratch.
        /// Otherwise the default Parametrizacion is returned with its stored Fechas.
        /// </summary>
        public ParametrizacionProcesoDto parametrizacionPro(int SimuladorId, DatosUserDto dtoUser)
        {
            
            var idAlumnoFi = dtoUser.RolId == 4 ? dtoUser.IdentAlumno : null; 
            var datosBdEstudiante = _genericBI.SelectJsonGrupo(dtoUser.Grupo, SimuladorId, idAlumnoFi);
            var estructuraDefault = _genericDal.SelectJsonByIdSimulator(SimuladorId);
            var dtoIni = Util.GetDataJsonProceso(estructuraDefault.JsonData);
            var dtoJson = dtoIni.Parametrizacion;
            
            if (datosBdEstudiante != null)
            {
                var idJugada = SelectIdJugada(SimuladorId);
                var ejp = new EntidadProcesoEstrategicoDto();
                var entidadesEst = Util.GetDataToJsonEstructureJuegoGerencial(datosBdEstudiante.JsonData);
                var estructuraJson = Util.GetDataJsonProceso(datosBdEstudiante.JsonData);


                ejp.Parametrizacion = estructuraJson.Parametrizacion;
                if (ejp.Parametrizacion == null)
                {
                    ejp.Parametrizacion = dtoJson;
                }

                // Keeps only the group's plays whose IdJugada equals the simulator's first play
                // id, in the order SelectJugadaGrupo returns them.
                var data = _jugada.SelectJugadaGrupo(dtoUser.Grupo).Where(x => x.IdJugada == idJugada).ToList();

                ejp.Parametrizacion.Fechas = new List<ListFechas>();
                var count = 1;
                foreach (var item in data)
                {
                    if (item.IdJugada == idJugada)
                    {
                        // Jugada numbers the kept entries 1, 2, 3 by position, not by any value
                        // stored on the play.
                        var dataList = new ListFechas()
                        {
                            Estado = item.Estado,
                            FechaInicio = item.FechaInicio,
                            FechaFin = item.FechaFin,
                            Jugada = count
                        };
                        count++;
                        ejp.Parametrizacion.Fechas.Add(dataList);
                    }

                }


                return ejp.Parametrizacion;


                
            }
            return dtoJson;
        }

        /// <summary>
        /// Takes the first play listed for the simulator. The simulator needs at least one play,
        /// since Id is read from the FirstOrDefault result.
        /// </summary>
        public int SelectIdJugada(int idSimulador)
        {
            var datoJugada = _jugada.SelectListJugada(idSimulador).FirstOrDefault();
            return datoJugada.Id;
        }

        /// <summary>
        /// Returns the current culture's short date pattern, for example M/d/yyyy under en-US, so
        /// the result follows the thread culture.
        /// </summary>
        public string dateFormat() { 

        
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToString();
        }

    }



}
