/*
 * Builds the closing snapshot of one user's round in a management business game, loads a group's
 * game settings with round dates and scenarios, and computes a per-student table of sales
 * estimates and investment totals for a group. validCierre copies the prior round's projected
 * balance sheet into the closing object and recomputes share, production and inventory figures. It
 * then calls ListEstudiantes to find this user's row, and uses that row for comparison figures and
 * the ranking. ListEstudiantes fills a full row only for students whose saved round count matches
 * the last closed round. SelectCase stands alone: it prefers group-level JSON over the simulator's
 * default, then filters base scenarios against the simulator's financial catalog. Several methods
 * write into the objects they receive, dataUser included.
 */
using System;
using System.Collections.Generic;
using Cytevia.Bl.Generic;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using Cytevia.Dto.JuegoGerencialFinanciero;
using System.Linq;

namespace Cytevia.Bl.JuegoGerencialFinanciero
{
    public partial class JuegoGerencialFinancieroBl : IJuegoGerencialFinancieroBl
    {
        /// <summary>
        /// Metodo para obtener o setear fechas de jugada
        /// de cada usuario
        /// </summary>
        /// <param name="cierre">Ultimo cierre</param>
        /// <param name="proyeccion">proyeccion</param>
        /// <param name="playNumber">numero de la jugada</param>
        /// <param name="Jugada">jugada</param>
        /// <param name="Parametrizacion">parametrizacion</param>
        /// <param name="JugadaActual">Jugada</param>
        /// <param name="dataUser">datos del usuario</param>
        /// <param name="inicio">cierre o ultimo cierre</param>
        /// <param name="usuario">identificador del usuario</param>
        /// <returns>datos complejos de las jugadas de cada usuario</returns>
        public UltimoCierreDto validCierre(UltimoCierreDto cierre, ProyeccionesGerencialDto proyeccion, int playNumber, JugadaGerencialDto Jugada, ParametrizacionJuegoGerencialDto Parametrizacion, JugadaGerencialDto JugadaActual, DatosUserDto dataUser, UltimoCierreDto inicio, string usuario)
        {
            // _item is the same object the caller passed as cierre, not a copy. Every assignment
            // below writes onto the caller's instance, and that instance is what gets returned.
            UltimoCierreDto _item = cierre;
            // This changes the caller's dataUser. The identity set here is what the later calls in
            // this method receive, including ListEstudiantes and GetActualPlayNumber.
            dataUser.IdentAlumno = usuario;
            if (_item != null)
            {

                // When playNumber is 0 or 1, the closing object comes back unchanged, NumeroJugada
                // included. The same holds further down when ProyeccionFinanciera is null.
                if (playNumber > 1)
                {
                    // Projection series are zero-based, and playNumber 3 reads index 1 (the second
                    // entry). Every series used below, and each IndicadoresEconomicos array, must
                    // have at least playNumber - 1 entries, or indexing throws.
                    int j = playNumber - 2;

                    if (proyeccion.ProyeccionFinanciera != null)
                    {
                        _item.EstadosFinancieros.ActivoCorriente = proyeccion.ProyeccionFinanciera.ActivoCorriente[j];
                        _item.EstadosFinancieros.EfectivoEquivalente = proyeccion.ProyeccionFinanciera.EfectivoEquivalente[j];
                        _item.EstadosFinancieros.DeudoresLocales = proyeccion.ProyeccionFinanciera.DeudoresLocales[j];
                        _item.EstadosFinancieros.DeudoresBrasil = proyeccion.ProyeccionFinanciera.DeudoresBrasil[j];
                        _item.EstadosFinancieros.DeudoresMexico = proyeccion.ProyeccionFinanciera.DeudoresMexico[j];
                        _item.EstadosFinancieros.DeudoresUSA = proyeccion.ProyeccionFinanciera.DeudoresUSA[j];
                        _item.EstadosFinancieros.InventarioProducto = proyeccion.ProyeccionFinanciera.InventarioProducto[j];
                        _item.EstadosFinancieros.InventarioMateriasPrimas = cierre.EstadosFinancieros.InventarioMateriasPrimas;
                        _item.EstadosFinancieros.ActivosInversion = proyeccion.ProyeccionFinanciera.ActivosInversion[j];
                        _item.EstadosFinancieros.Construcciones = proyeccion.ProyeccionFinanciera.Construcciones[j];
                        _item.EstadosFinancieros.DepreciacionConstrucciones = cierre.EstadosFinancieros.DepreciacionConstrucciones;
                        _item.EstadosFinancieros.Maquinaria = proyeccion.ProyeccionFinanciera.Maquinaria[j];
                        _item.EstadosFinancieros.DepreciacionMuebles = proyeccion.ProyeccionFinanciera.Muebles[j];
                        _item.EstadosFinancieros.DepreciacionAcumulada = proyeccion.ProyeccionFinanciera.DepreciacionAcumulada[j];
                        _item.EstadosFinancieros.TotalActivos = proyeccion.ProyeccionFinanciera.TotalActivos[j];
                        _item.EstadosFinancieros.PasivoCorriente = proyeccion.ProyeccionFinanciera.PasivoCorriente[j];
                        _item.EstadosFinancieros.CuentasPorPagar = proyeccion.ProyeccionFinanciera.CuentasPorPagar[j];
                        _item.EstadosFinancieros.Sobregiro = proyeccion.ProyeccionFinanciera.Sobregiro[j];
                        _item.EstadosFinancieros.Iva = proyeccion.ProyeccionFinanciera.Iva[j];
                        _item.EstadosFinancieros.ImpuestoRenta = proyeccion.ProyeccionFinanciera.ImpuestoRenta[j];
                        _item.EstadosFinancieros.PasivoNoCorriente = proyeccion.ProyeccionFinanciera.PasivoNoCorriente[j];
                        _item.EstadosFinancieros.ObligacionesLaborales = proyeccion.ProyeccionFinanciera.ObligacionesLaborales[j];
                        _item.EstadosFinancieros.ProvisionImpuestoRenta = proyeccion.ProyeccionFinanciera.ProvisionImpuestoRenta[j];
                        _item.EstadosFinancieros.ObligacionesBancarias = proyeccion.ProyeccionFinanciera.ObligacionesFinancieras[j];
                        _item.EstadosFinancieros.TotalPasivos = proyeccion.ProyeccionFinanciera.TotalPasivos[j];

                        _item.EstadosFinancieros.Capital = proyeccion.ProyeccionFinanciera.Capital[j];
                        _item.EstadosFinancieros.ReservaLegalAcumulada = proyeccion.ProyeccionFinanciera.ReservaLegalAcumulada[j];

                        _item.EstadosFinancieros.UtilidadEjercicio = proyeccion.ProyeccionFinanciera.UtilidadEjercicio[j];
                        _item.EstadosFinancieros.UtilidadEjerciciosAnteriores = proyeccion.ProyeccionFinanciera.UtilidadEjerciciosAnteriores[j];
                        _item.EstadosFinancieros.TotalPatrimonio = proyeccion.ProyeccionFinanciera.TotalPatrimonio[j];
                        _item.EstadosFinancieros.TotalPasivoPatrimonio = proyeccion.ProyeccionFinanciera.TotalPasivoPatrimonio[j];
                        _item.NumeroJugada = playNumber;

                        // These overwrite the economic indicator arrays at slot j with the
                        // starting estimates of the round passed as Jugada. The arrays must
                        // already be allocated to at least j + 1 entries.
                        _item.IndicadoresEconomicos.PIB[j] = Jugada.Estimaciones.PIB.ValorInicial;
                        _item.IndicadoresEconomicos.TRM[j] = Jugada.Estimaciones.TRM.ValorInicial;
                        _item.IndicadoresEconomicos.TasaInteresBancaria[j] = Jugada.Estimaciones.TasaInteresBancario.ValorInicial;
                        _item.IndicadoresEconomicos.RendimientoCDTs[j] = Jugada.Estimaciones.RentabilidadCDTS.ValorInicial;
                        _item.IndicadoresEconomicos.InteresesSobregiro[j] = Jugada.Estimaciones.TasaInteresSobregiro.ValorInicial;

                        // This reads the share price from inicio before the new PrecioComercial is
                        // computed two statements later. If a caller passes the same object for
                        // inicio and cierre, moving this line below that computation would store
                        // the new price instead of the prior one.
                        _item.IndicadoresEmpresa.PrecioAccion = inicio.InformacionGeneral.IndicadoresEconomicos.PrecioComercial; 
                        // Shares in circulation start from a fixed 1,000,000. Buybacks are subtracted
                        // and issues added, so 50,000 bought back and 20,000 issued gives
                        // 970,000.
                        _item.InformacionGeneral.IndicadoresEconomicos.AccionesCirculacion = 1000000 - Jugada.Finanzas.RecompraAcciones + Jugada.Finanzas.EmisionAcciones;
                        // Must run after TotalPatrimonio (line 76) and AccionesCirculacion are
                        // set. Example: 1,940,000,000 / 970,000 = 2,000 per share.
                        _item.InformacionGeneral.IndicadoresEconomicos.PrecioComercial = _item.EstadosFinancieros.TotalPatrimonio / _item.InformacionGeneral.IndicadoresEconomicos.AccionesCirculacion;
                        // Machine count accumulates across rounds, for example 10 current + 3
                        // bought - 1 sold = 12. The updated count is what the inventory
                        // calculation below reads as MaquinariaActual.
                        _item.InformacionGeneral.Produccion.MaquinariaActual = _item.InformacionGeneral.Produccion.MaquinariaActual + Jugada.ProduccionLogistica.CompraMaquinaria.ValorInicial - Jugada.ProduccionLogistica.VentaMaquinaria.ValorInicial;
                        // Operators accumulate the same way: 40 current + 5 hired - 2 dismissed =
                        // 42.
                        _item.InformacionGeneral.Produccion.NumeroOperarios = _item.InformacionGeneral.Produccion.NumeroOperarios + Jugada.TalentoHumano.ContratacionOperarios - Jugada.TalentoHumano.DespidoOperarios;
                        //Calculo del inventario inicial para el estado de resultados


                        decimal CompraMaquinaria = JugadaActual.ProduccionLogistica.CompraMaquinaria.ValorInicial;
                        // The buy and sell counts here come from JugadaActual, while the machine
                        // update above used Jugada. The two can be different rounds.
                        decimal VentaMaquinaria = JugadaActual.ProduccionLogistica.VentaMaquinaria.ValorInicial;
                        decimal MaquinariaActual = _item.InformacionGeneral.Produccion.MaquinariaActual;

                        // Machines left after this round's sales. With 12 machines and 1 sold this
                        // gives 11.
                        decimal MaquinariaActualJ = MaquinariaActual - VentaMaquinaria;
                        // This simplifies to sold minus bought. With 3 bought and 1 sold it gives
                        // 12 - (3 + 11) = -2.
                        decimal diferenciaMaquinaria = MaquinariaActual - (CompraMaquinaria + MaquinariaActualJ);

                        // When more were bought than sold (negative difference), the base is
                        // current minus bought: 11 + (-2) = 9 machines. Otherwise it is current
                        // minus sold. The base is multiplied by output per machine, so 9 × 500 =
                        // 4,500 units.
                        decimal IniciaInventario = ((diferenciaMaquinaria < 0) ? MaquinariaActualJ + diferenciaMaquinaria : MaquinariaActualJ) * JugadaActual.Estimaciones.ProduccionPorMaquina.ValorInicial;
                        // The inventory policy factor scales the output, so 4,500 × 0.1 gives an
                        // opening inventory of 450 units.
                        _item.InformacionGeneral.Produccion.InventarioInicial = IniciaInventario * Jugada.Finanzas.PoliticaInventarios;

                        if (playNumber > 1)
                        {
                            // This is the user's own saved game structure. It is used only at the
                            // end of this block, to get the active play number for the ranking.
                            var EstructuraJson = Util.GetDataJsonJuegoGerencial(SelectDatosSimulation(dataUser.SimuladorId, usuario, dataUser.Grupo).DatosVarsJson);
                            // ListEstudiantes rebuilds a row for every member of the group, so
                            // this step costs one saved-data load per student.
                            var Users = ListEstudiantes(dataUser.SimuladorId, dataUser.Grupo, dataUser);
                            // items is null if the user is not among the group members. The
                            // indicator and Cifras assignments below read its fields without a
                            // check, so the user must belong to dataUser.Grupo.
                            var items = Users.ToList().Where(x => x.User == usuario).FirstOrDefault();
                            Util.GetDataJsonJuegoGerencial(SelectDatosSimulation(dataUser.SimuladorId, usuario, dataUser.Grupo).DatosVarsJson);

                            // The income statement is requested with playNumber - 1, while the
                            // situation and cash flow use playNumber. All three are then read at
                            // index j.
                            EstadosResultadosRealesDto est = EstadoResultadoRealesTwo(proyeccion, playNumber - 1, Jugada);
                            SituacionFinancieraRealDto sit = EstadoDeSituacionReales(playNumber, proyeccion);
                            FlujoCajaRealesDto flujo = FlujoCajaReales(playNumber, proyeccion);
                            // Calcular el atributo EVA
                            _item.IndicadoresEmpresa.EVA = (proyeccion.EstadosResultados.UtilidadOperacional[j] * (1 - Parametrizacion.InformacionJuego.TarifaImpuesto)) - (proyeccion.ProyeccionFinanciera.ActivoNoCorriente[j] * Parametrizacion.InformacionJuego.CostoPromedioPonderado);

                            // Calcular el atributo de demanda insatisfecha
                            _item.IndicadoresEmpresa.DemandaInsatisfecha = items.Q_ExcedetePorcentual;
                            // This runs only when accumulated sales are nonzero; otherwise
                            // MargenEbitda keeps whatever value the closing object already had.
                            // Example: (50 + 10 + 5 + 5) / 700 = 0.1.
                            if (est.VentasAcumuladas[j] != 0) _item.IndicadoresEmpresa.MargenEbitda = (proyeccion.EstadosResultados.UtilidadOperacional[j] + (est.DepreciacionActivosProduccion[j] + est.DepreciacionEdificacionesAcmulada[j] + est.DepreciacionMueblesAcumulada[j])) / est.VentasAcumuladas[j];
                            // Net margin falls back to 0 when sales at j are zero. Example: 70 /
                            // 700 = 0.1.
                            _item.IndicadoresEmpresa.MargenNeto = est.Ventas[j] != 0 ? est.UtilidadNeta[j] / est.Ventas[j] : 0;
                            // Total debt ratio is liabilities over assets at j, for example 600 /
                            // 1,500 = 0.4.
                            _item.IndicadoresEmpresa.EndeudamientoTotal = sit.TotalPasivos[j] / sit.TotalActivos[j];
                            // Financial debt ratio is bank obligations over equity at j, for
                            // example 300 / 900 ≈ 0.333.
                            _item.IndicadoresEmpresa.DeudaFinanciera = sit.ObligacionesBancarias[j] / sit.TotalPatrimonio[j];
                            _item.IndicadoresEmpresa.SaldoFinaldeCaja = flujo.CajaFinal[j];
                            // Earnings per share use the share count computed above. Example:
                            // 97,000,000 / 970,000 = 100; zero profit gives 0.
                            _item.IndicadoresEmpresa.UtilidadAccion = est.UtilidadNeta[j] != 0 ? est.UtilidadNeta[j] / _item.InformacionGeneral.IndicadoresEconomicos.AccionesCirculacion : 0;


                            // With a divisor of 1, each investment entry below gets equal
                            // ValorInicial and ValorJugada, both taken from the student's row.
                            int CantidadJugadasPlayTwo = 1;
                            // For the four prices, the value the player entered in Jugada is
                            // paired with the value from the group row. Investment items and
                            // capacity compare row values or machine counts instead.
                            _item.IndicadoresEmpresa.Cifras = new CifrasComparadasDto
                            {
                                PrecioVentaLocal = new ItemJugadaDto { ValorInicial = Jugada.Marketing.PrecioVentaLocal.ValorInicial, ValorJugada = items.AH_PrecioVenta },
                                PrecioVentaMexico = new ItemJugadaDto { ValorInicial = Jugada.Marketing.PrecioVentaMexico.ValorInicial, ValorJugada = items.AI_PrecioVentaMexico },
                                PrecioVentaBrasil = new ItemJugadaDto { ValorInicial = Jugada.Marketing.PrecioVentaBrasil.ValorInicial, ValorJugada = items.AJ_PrecioVentaBrasil },
                                PrecioVentaEEUU = new ItemJugadaDto { ValorInicial = Jugada.Marketing.PrecioVentaEstadosUnidos.ValorInicial, ValorJugada = items.AK_PrecioVentaEEUU },
                                InversionPublicidad = new ItemJugadaDto { ValorInicial = items.A_InversionPublicidad, ValorJugada = items.A_InversionPublicidad / CantidadJugadasPlayTwo },
                                ComisionVendedores = new ItemJugadaDto { ValorInicial = items.D_InversionComision, ValorJugada = items.D_InversionComision / CantidadJugadasPlayTwo },
                                InversionCalidadPoductos = new ItemJugadaDto { ValorInicial = items.C_InversionCalidad, ValorJugada = items.C_InversionCalidad / CantidadJugadasPlayTwo },
                                InversionInnovacionProducto = new ItemJugadaDto { ValorInicial = items.B_InversionInnovacion, ValorJugada = items.B_InversionInnovacion / CantidadJugadasPlayTwo },
                                InversionCapacitacionTalento = new ItemJugadaDto { ValorInicial = items.E_CapacitacionTalento, ValorJugada = items.E_CapacitacionTalento / CantidadJugadasPlayTwo },
                                InversionExtracontractuales = new ItemJugadaDto { ValorInicial = items.F_BeneficiosExtracontractuales, ValorJugada = items.F_BeneficiosExtracontractuales / CantidadJugadasPlayTwo },
                                InversionDesarrolloTalento = new ItemJugadaDto { ValorInicial = items.G_InversionTalentotoHumano, ValorJugada = items.G_InversionTalentotoHumano / CantidadJugadasPlayTwo },
                                InversionPropuestaTrabajo = new ItemJugadaDto { ValorInicial = items.H_InversionTrabajoAcumulado, ValorJugada = items.H_InversionTrabajoAcumulado / CantidadJugadasPlayTwo },
                                CapacidadProduccion = new ItemJugadaDto { ValorInicial = _item.InformacionGeneral.Produccion.MaquinariaActual, ValorJugada = items.AG_ProduccionMaquinaria }
                                
                            };
                            // The ranking is built for the play number taken from the user's saved
                            // structure, which was parsed before the indicators above.
                            int ActivePlay = GetActualPlayNumber(EstructuraJson, dataUser);
                            // Ranking is filled only on this path. A closing object returned with
                            // playNumber ≤ 1 or no projection keeps its previous Ranking.
                            _item.Ranking = ListRanking(dataUser.SimuladorId, dataUser.Grupo, dataUser, ActivePlay);
                        }

                    }


                }

                // This is the caller's own instance, now modified.
                return _item;
            }
            else
            {
                // A null closing object yields a new empty DTO rather than null, so callers always
                // receive an object.
                return new UltimoCierreDto();
            }
        }

        /// <summary>
        /// Metodo para obtener todos los casos de juego gerencial
        /// </summary>
        /// <param name="dataUser">datos del usuario</param>
        /// <returns>datos de los casos del juego gerencial</returns>
        public ParametrizacionJuegoGerencialDto SelectCase(DatosUserDto dataUser)
        {
            // _pg ends up as either the group's parametrization or the simulator default. The
            // scenario step after the branches applies to both.
            ParametrizacionJuegoGerencialDto _pg = new ParametrizacionJuegoGerencialDto();

            // For RolId 5 the student identity is cleared on the caller's dataUser, so the group
            // JSON lookup below runs without a student filter.
            if (dataUser.RolId == 5){
                dataUser.IdentAlumno = null;
            }
            EstructuJsonGrupoDto jsonGrupo = _genericBI.SelectJsonGrupo(dataUser.Grupo, dataUser.SimuladorId, dataUser.IdentAlumno);
            // data is only used by the fallback branch when the group has no JSON of its own.
            string data = _genericBI.JsonByIdSimulator(dataUser.SimuladorId).JsonData;
            // paramFinan is the simulator's financial parametrization. Its EscenariosBase list is
            // the catalog that the group's scenarios are matched against below.
            ParametrizacionJuegoGerencialDto paramFinan = Util.GetDataJsonFinanciero(_genericDal.SelectJsonByIdSimulator(dataUser.SimuladorId).JsonData).Parametrizacion;
            // Only group round dates whose IdJugada matches this simulator's id are kept.
            int SimulatorJugadaId = SelectIdJugada(dataUser.SimuladorId);
            if (jsonGrupo != null)
            {
                ParametrizacionJuegoGerencialDto Parametrizacion = Util.GetDataToJsonEstructureJuegoGerencial(jsonGrupo.JsonData);
                // Fechas is replaced, so any dates stored inside the group JSON are discarded in
                // favour of the database rows.
                Parametrizacion.InformacionJuego.Fechas = new List<Fechas>();
                List<JugadaGrupoDto> JugadaFechas = _jugada.SelectJugadaGrupo(dataUser.Grupo).Where(x => x.IdJugada == SimulatorJugadaId).ToList();
                int c = 1;

                // With no rows, eight placeholder rounds numbered 1 to 8 are added, each with
                // default DateTime values and Estado false. The foreach that follows then adds
                // nothing.
                if (JugadaFechas.Count == 0)
                {
                    for (int i = 1; i < 9; i++)
                    {
                        Fechas jugadaFecha = new Fechas
                        {
                            FechaInicio = new DateTime(),
                            FechaFin = new DateTime(),
                            Estado = false,
                            Jugada = i
                        };
                        Parametrizacion.InformacionJuego.Fechas.Add(jugadaFecha);
                    }
                }

                // Rounds are numbered 1, 2, 3… by the order the rows come back, not by any field
                // of the row. For example, three rows become rounds 1 to 3.
                foreach (JugadaGrupoDto j in JugadaFechas)
                {
                    Fechas jugadaFecha = new Fechas
                    {
                        FechaInicio = j.FechaInicio,
                        FechaFin = j.FechaFin,
                        Estado = j.Estado,
                        Jugada = c
                    };
                    c++;
                    Parametrizacion.InformacionJuego.Fechas.Add(jugadaFecha);
                }

                _pg = Parametrizacion;

            }
            else
            {
                // In the fallback, Fechas comes as stored in the simulator JSON and is not rebuilt
                // from the database.
                _pg = Util.GetDataJsonJuegoGerencial(data).Parametrizacion;
            }

            //Asignacion de los escenarios
            if (_pg.EscenariosBase == null)
            {
                // With no scenarios in _pg, the whole catalog is taken as is.
                _pg.EscenariosBase = paramFinan.EscenariosBase;
            }
            else
            {
                // Only catalog scenarios whose Id also appears in _pg are kept, in catalog order,
                // each taking Estado from the first match. Example: catalog 1,2,3 and group {3:
                // true, 1: false} give [1 false, 3 true]; ids missing from the catalog are
                // dropped.
                List<EscenarioBaseDto> EscenariosActuales = new List<EscenarioBaseDto>();
                foreach (EscenarioBaseDto item in paramFinan.EscenariosBase)
                {
                    var foritem = _pg.EscenariosBase.Where(x => x.Id == item.Id);
                    if (foritem.Count() > 0)
                    {
                        // Estado is written onto the catalog objects from paramFinan, not onto
                        // copies.
                        item.Estado = foritem.FirstOrDefault().Estado;
                        EscenariosActuales.Add(item);
                    }
                }
                _pg.EscenariosBase = EscenariosActuales;
            }



            return _pg;
        }

        /// <summary>
        /// Listar estudiantes del juego gerencial
        /// </summary>
        /// <param name="idSimulador">identificador del simulador</param>
        /// <param name="idGrupo">identificador del grupo</param>
        /// <param name="dataUsers">datos del usuario</param>
        /// <returns>lista de estudiantes</returns>
        public List<EstudiantesDto> ListEstudiantes(int idSimulador, string idGrupo, DatosUserDto dataUsers)
        {
            // The list gets exactly one entry per group member, in the order SelectListUserByGrupo
            // returns them.
            List<EstudiantesDto> lstEstudiantes = new List<EstudiantesDto>();
            
            //Obtener todos los estudiantes que pertenecen al Grupo
            List<UserDto> user = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            
            //Transformación de JSON a Entidad 
            var EstructuraJson = Util.GetDataJsonJuegoGerencial(_genericDal.SelectJsonByIdSimulator(idSimulador).JsonData);
            int PlayNumber = GetActualPlayNumber(EstructuraJson, dataUsers);
            // The active play number minus one, so active play 4 makes 3 the round whose figures
            // are computed.
            PlayNumber -= 1;
            for (int i = 0; i < user.Count; i++)
            {
                // A fresh DatosUserDto per student, so the caller's dataUsers is not changed
                // inside the loop.
                DatosUserDto datos = new DatosUserDto{
                    Grupo = idGrupo,
                    SimuladorId = idSimulador,
                    IdentAlumno = user[i].Id
                };

                DatosUserDto data = SelectDatosSimulation(datos.SimuladorId, datos.IdentAlumno, datos.Grupo);
                var Estructura = Util.GetDataJsonJuegoGerencial(data.DatosVarsJson);
                // Full figures are computed only when the student has saved data, the last closed
                // round is greater than 1, and the saved round count equals that round. Every other student
                // gets an all-zero row.
                if (data.DatosVarsJson != null && PlayNumber > 1 && Estructura.Jugadas != null && PlayNumber == Estructura.Jugadas.Count)
                {

                    EstadosResultadosRealesDto resultados = EstadoResultadoReales(Estructura, PlayNumber, Estructura);
                    // Index of the last entry in the result series, or 0 when empty. A count of 3
                    // gives 2, and every series indexed with it must be at least that long.
                    int ValoresReales = resultados.BeneficiosExtracontractuales.Count == 0 ? 0 : resultados.BeneficiosExtracontractuales.Count - 1;

                    //Variables para el calculo de las Estimaciones de Venta

                    decimal PrecioVentaLocal = resultados.VentaLocal[ValoresReales] + resultados.TotalVentaReal[ValoresReales] * Estructura.Jugadas[PlayNumber - 1].Marketing.PrecioVentaLocal.ValorInicial;
                    decimal PublicidadPromedio = 0;
                    int promedioPublicidad = 0;

                    // This averages advertising investment over every saved round, for example
                    // 100, 200 and 300 give 200. The entry condition guarantees at least two
                    // rounds, so the division never sees zero.
                    foreach (JugadaGerencialDto item in Estructura.Jugadas)
                    {
                        promedioPublicidad++;
                        PublicidadPromedio += Convert.ToDecimal(item.Marketing.InversionPublicidad.ValorInicial);
                    }

                    decimal PublicidadSemana = PublicidadPromedio / promedioPublicidad;
                    // Aggregate without a seed throws InvalidOperationException on an empty
                    // sequence, so each of these result series must hold at least one value.
                    decimal InvestigacionDesarrollo = resultados.InvestigacionDesarrollo.Aggregate((aa, bb) => aa + bb);
                    decimal InversionCalidad = resultados.InversionCalidad.Aggregate((aa, bb) => aa + bb);
                    // This uses quality investment per round: with 11,000 and a quality sum of 600
                    // over 3 rounds, it gives 11,000 × 200 = 2,200,000.
                    decimal VentasAjustadasLocalPasadas = PrecioVentaLocal * (resultados.InversionCalidad.Aggregate((aa, bb) => aa + bb) / PlayNumber);
                    decimal CapacitacionTalentoHumano = resultados.CapacitacionTalentoHumano.Aggregate((aa, bb) => aa + bb);
                    decimal BeneficiosExtracontractuales = resultados.BeneficiosExtracontractuales.Aggregate((aa, bb) => aa + bb);
                    decimal DesarrolloTalentoHumano = resultados.DesarrolloTalentoHumano.Aggregate((aa, bb) => aa + bb);
                    int PropuestaTrabajo = 0;

                    // The weights are 0.1 for price, past adjusted sales, talent development and
                    // work proposal, and 0.15 for the other four. The PropuestaTrabajo term is
                    // always zero here.
                    decimal PromedioInversion = (PrecioVentaLocal * 0.1m)
                        + (InvestigacionDesarrollo * 0.15m)
                        + (InversionCalidad * 0.15m)
                        + (VentasAjustadasLocalPasadas * 0.1m)
                        + (CapacitacionTalentoHumano * 0.15m)
                        + (BeneficiosExtracontractuales * 0.15m)
                        + (DesarrolloTalentoHumano * 0.1m)
                        + (PropuestaTrabajo * 0.1m);


                    decimal PesoPorcentual = PromedioInversion / PromedioInversion;
                    // Each market's last real sales are scaled by 1 + PesoPorcentual; with 0.2,
                    // for instance, 1,000 becomes 1,200.
                    decimal EstimacionVentasLocal = resultados.VentaLocal[ValoresReales] * (1 + PesoPorcentual);
                    decimal EstimacionVentasMexico = resultados.VentasMexico[ValoresReales] * (1 + PesoPorcentual);
                    decimal EstimacionVentasBrasil = resultados.VentasBrasil[ValoresReales] * (1 + PesoPorcentual);
                    decimal EstimacionVentasEEUU = resultados.VentasEEUU[ValoresReales] * (1 + PesoPorcentual);
                    decimal TotalEstimacionVentas = EstimacionVentasLocal + EstimacionVentasMexico + EstimacionVentasBrasil + EstimacionVentasEEUU;
                    //Variables para el cálculo de la demanda real
                    decimal CapacidadProduccion = Estructura.Proyecciones[PlayNumber - 1].EstimacionVentas.ProduccionPeriodo;
                    // Relative excess of capacity over estimated sales: 12,000 against 10,000
                    // gives 0.2, and 8,000 gives -0.2. Decimal division throws
                    // DivideByZeroException when the estimate total is zero.
                    decimal ExcedetePorcentual = (CapacidadProduccion - TotalEstimacionVentas) / TotalEstimacionVentas;
                    // Each market's estimate moves by the same relative excess, so 0.2 turns 5,000
                    // into 6,000.
                    decimal VentasAjustadaLocal = EstimacionVentasLocal * (1 + ExcedetePorcentual);
                    decimal VentasAjustadaMexico = EstimacionVentasMexico * (1 + ExcedetePorcentual);
                    decimal VentasAjustadasBrasil = EstimacionVentasBrasil * (1 + ExcedetePorcentual);
                    decimal VentasAjustadasEEUU = EstimacionVentasEEUU * (1 + ExcedetePorcentual);
                    // The local market has no extra factor, while the three foreign ones are
                    // scaled by their market factor at the last index.
                    decimal VentasAjustadasLocalP = VentasAjustadaLocal * 1;
                    decimal VentasAjustadasMexicoP = VentasAjustadaMexico * (1 + resultados.MercadoMexico[ValoresReales]);
                    decimal VentasAjustadasBrasilP = VentasAjustadasBrasil * (1 + resultados.MercadoBrasil[ValoresReales]);
                    decimal VentasAjustadasEEUUP = VentasAjustadasEEUU * (1 + resultados.MercadoEEUU[ValoresReales]);
                    decimal VentasRealesTotales = VentasAjustadasLocalP + VentasAjustadasMexicoP + VentasAjustadasBrasilP + VentasAjustadasEEUUP;
                    // This can go negative when adjusted sales exceed capacity.
                    decimal InvetarioFinal = CapacidadProduccion - VentasRealesTotales;

                    // Variable para incremento de la produccion
                    decimal IPromedioAcumulado = (InvestigacionDesarrollo + InversionCalidad) / 2;
                    decimal IPesoPesoPorcentual = (IPromedioAcumulado + 1) / 2;
                    decimal IIncrementoCapacidad = (IPesoPesoPorcentual + 1) / 2;
                    decimal IProduccionMaquinaria = Estructura.Proyecciones[0].EstimacionVentas.ProduccionPeriodo * (1 + IIncrementoCapacidad);
                    // validCierre reads this row through Q_ExcedetePorcentual, the A to H
                    // investment fields and AG_ProduccionMaquinaria. Renaming or re-deriving these
                    // changes its indicators and comparison figures.
                    EstudiantesDto estudiante = new EstudiantesDto
                    {
                        User = datos.IdentAlumno,
                        NombreEstudiante = user[i].Nombre + " " + user[i].Apellido,
                        A_InversionPublicidad = PrecioVentaLocal * PublicidadSemana,
                        B_InversionInnovacion = InvestigacionDesarrollo,
                        C_InversionCalidad = InversionCalidad,
                        D_InversionComision = VentasAjustadasLocalPasadas,
                        E_CapacitacionTalento = CapacitacionTalentoHumano,
                        F_BeneficiosExtracontractuales = BeneficiosExtracontractuales,
                        G_InversionTalentotoHumano = DesarrolloTalentoHumano,
                        H_InversionTrabajoAcumulado = PropuestaTrabajo,
                        I_PromedioInversion = PromedioInversion,
                        J_EstimacionVentasLocal = EstimacionVentasLocal,
                        K_EstimacionVentasMexico = EstimacionVentasMexico,
                        M_EstimacionVentasBrasil = EstimacionVentasBrasil,
                        N_EstimacionVentasEEUU = EstimacionVentasEEUU,
                        O_TotalEstimacionVentas = TotalEstimacionVentas,
                        P_CapacidadProduccion = CapacidadProduccion,
                        Q_ExcedetePorcentual = ExcedetePorcentual,
                        R_VentasAjustadaLocal = VentasAjustadaLocal,
                        S_VentaAjustadaMexico = VentasAjustadaMexico,
                        T_VentasAjustadasBrasil = VentasAjustadasBrasil,
                        U_VentasAjustadasEEUU = VentasAjustadasEEUU,
                        V_VentasAjustadasLocalP = VentasAjustadasLocalP,
                        W_VentasAjustadasMexicoP = VentasAjustadasMexicoP,
                        X_VentasAjustadasBrasilP = VentasAjustadasBrasilP,
                        Y_VentasAjustadasEEUUP = VentasAjustadasEEUUP,
                        Z_VentasRealesTotales = VentasRealesTotales,
                        AA_InvetarioFinal = InvetarioFinal,
                        AB_VentaLocal = PrecioVentaLocal,
                        AC_PesoPorcentual = PesoPorcentual,
                        AD_PromedioAcumulado = IPromedioAcumulado,
                        AE_PesoPorcentalP = IPesoPesoPorcentual,
                        AF_IncrementoCapacidad = IIncrementoCapacidad,
                        AG_ProduccionMaquinaria = IProduccionMaquinaria
                    };
                    lstEstudiantes.Add(estudiante);
                }else{
                    // Students who do not meet the condition still get a row with their id and
                    // name, so validCierre's lookup finds them with all figures at zero.
                    EstudiantesDto estudiante = new EstudiantesDto
                    {
                        User = datos.IdentAlumno,
                        NombreEstudiante = user[i].Nombre + " " + user[i].Apellido,
                        A_InversionPublicidad = 0,
                        B_InversionInnovacion = 0,
                        C_InversionCalidad = 0,
                        D_InversionComision = 0,
                        E_CapacitacionTalento = 0,
                        F_BeneficiosExtracontractuales = 0,
                        G_InversionTalentotoHumano = 0,
                        H_InversionTrabajoAcumulado = 0,
                        I_PromedioInversion = 0,
                        J_EstimacionVentasLocal = 0,
                        K_EstimacionVentasMexico = 0,
                        M_EstimacionVentasBrasil = 0,
                        N_EstimacionVentasEEUU = 0,
                        O_TotalEstimacionVentas = 0,
                        P_CapacidadProduccion = 0,
                        Q_ExcedetePorcentual = 0,
                        R_VentasAjustadaLocal = 0,
                        S_VentaAjustadaMexico = 0,
                        T_VentasAjustadasBrasil = 0,
                        U_VentasAjustadasEEUU = 0,
                        V_VentasAjustadasLocalP = 0,
                        W_VentasAjustadasMexicoP = 0,
                        X_VentasAjustadasBrasilP = 0,
                        Y_VentasAjustadasEEUUP = 0,
                        Z_VentasRealesTotales = 0,
                        AA_InvetarioFinal = 0,
                        AB_VentaLocal = 0,
                        AC_PesoPorcentual = 0,
                        AD_PromedioAcumulado = 0,
                        AE_PesoPorcentalP = 0,
                        AF_IncrementoCapacidad = 0,
                        AG_ProduccionMaquinaria = 0
                    };
                    lstEstudiantes.Add(estudiante);
                }
            }
            // Every member appears once, whether the row was computed or zeroed.
            return lstEstudiantes;

        }
    }



}
