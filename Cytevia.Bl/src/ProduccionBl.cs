/*
 * Manages a production-simulation exercise whose per-student state is a JSON document, read with
 * Util.GetJsonSimuladorProduccion and written back with Util.SetJsonSimuladorProduccion and
 * UpdateUser. A user gets a company in one of two ways: copied from a classmate in the same
 * subgroup, or drawn at random together with a generated 48-month sales history.
 * CalcularPronosticos flattens that history and runs seven forecasting methods. It then picks one
 * twelve-month automatic forecast and regenerates five sets of random station parameters. The
 * forecast helpers share private fields, so the regression and triple-exponential steps must run
 * before the methods that read their slope, intercept, level, trend and seasonal factors.
 */
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using Cytevia.Ado;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl
{
    /// <summary>
    /// The five private forecast fields survive between calls, so a result can depend on what an
    /// earlier call on the same instance left behind.
    /// </summary>
    public class ProduccionBl : IProduccionBl
    {
        /// <summary>
        /// Each ProduccionBl instance creates its own data-access objects; none are passed in from
        /// outside.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly JugadaDal _jugadaDal = new JugadaDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        /// <summary>
        /// Holds the last six seasonal factors left by CalcularExponencialTriple.
        /// ExponencialTripleAnio1 cycles through them, and finds null if the triple method has not
        /// run on this instance.
        /// </summary>
        private List<double> _localListCt;
        /// <summary>
        /// Last positive level (St) from CalcularExponencialTriple, used as the starting level of
        /// the automatic triple-exponential forecast; stays 0 if no level was positive.
        /// </summary>
        private double _localSt;
        /// <summary>
        /// Last positive trend (Gt) from CalcularExponencialTriple, multiplied by the month offset
        /// in ExponencialTripleAnio1.
        /// </summary>
        private double _localGt;
        /// <summary>
        /// Slope of the least-squares line stored by CalcularRegresionLineal. The double and triple
        /// exponential methods use it as their initial trend, and RegresionLinealAnio1 extends the
        /// line with it.
        /// </summary>
        private double _localSlope;
        /// <summary>
        /// Intercept paired with _localSlope; it seeds the starting level of the double and triple
        /// exponential methods.
        /// </summary>
        private double _localIntercept;

        /// <summary>
        /// Retorna la data del modelo del simulador para la vista
        /// </summary>
        /// <param name="data"></param>
        /// <param name="primerInicio"></param>
        /// <returns></returns>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var datosSimulacionDto = new DatosSimulacionDto();
            //Si existe el usuario pone los parametros necesarios para rellenar la vista 
            var userDto = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo);
            // A user row that has JSON wins: the stored simulation is returned as is, including
            // its IdSimulacion, and no group template is consulted.
            if (userDto.DatosVarsJson != null)
            {
                datosSimulacionDto.PrimerInicio = primerInicio;
                datosSimulacionDto.DatosVarsJson = userDto.DatosVarsJson;
                datosSimulacionDto.IdSimulacion = userDto.IdSimulacion;
                datosSimulacionDto.IdentAlumno = userDto.IdentAlumno;
            }
            else
            {
                //Si el grupo tiene el jsonDatos para simularse pone todos los parametros en la vista, sino solo pone un mensaje
                datosSimulacionDto.PrimerInicio = primerInicio;
                // Until a group template is found, the view receives whatever JSON the caller
                // sent; if the group has no template, that is what comes back.
                datosSimulacionDto.DatosVarsJson = data.DatosVarsJson;
                datosSimulacionDto.IdentAlumno = data.IdentAlumno;
                var estructuJsonGrupoDto = _genericDal.SelectJsonGrupo(data.Grupo, data.SimuladorId);
                if (estructuJsonGrupoDto == null) return datosSimulacionDto;
                // The caller's DTO is overwritten with the group template, so InsertSimulacion
                // below stores the template for this student.
                data.DatosVarsJson = estructuJsonGrupoDto.JsonData;
                // Only a template marked Parametrizado creates a simulation row. The method then
                // calls itself with primerInicio true, relying on ExistUser to return the inserted
                // JSON so the first branch ends the recursion.
                if (Util.GetJsonSimuladorProduccion(data.DatosVarsJson).Parametrizado)
                {
                    _genericDal.InsertSimulacion(data);
                    return SelectDatosSimulacion(data, true);
                }
                // A template that is not yet parametrized is only shown: nothing is inserted and
                // IdSimulacion stays unset.
                datosSimulacionDto.DatosVarsJson = data.DatosVarsJson;
            }
            return datosSimulacionDto;
        }
        /// <summary>
        /// Selecciona las empresas permitidas por grupo y las deja no disponibles para los demás
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rolId"></param>
        /// <returns></returns>
        public ProduccionDto SelectEmpresaGrupo(DatosUserDto data, int rolId)
        {
            // Zero means no company has been found yet; a nonzero value after the loop skips the
            // random assignment below.
            var empresaId = 0;
            // dataModel starts from the caller's own JSON, so its Parametros and other untouched
            // fields are kept whichever path sets the company.
            var dataModel = Util.GetJsonSimuladorProduccion(data.DatosVarsJson);
            // Only students look for a classmate's company; any other role goes straight to a
            // random one.
            if (rolId == (int)RolEnum.Estudiante)
            {
                // Candidates are the group's users whose SubGrupo equals the caller's, so members
                // of a subgroup end up sharing the first company found among them.
                var listaUsuarios = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();
                foreach (var usuario in listaUsuarios)
                {
                    var datosUser = _genericDal.ExistUser(data.SimuladorId, usuario.Id, data.Grupo);
                    Console.WriteLine(datosUser.DatosVarsJson);
                    // Skips users with no stored simulation, or whose simulation has no company
                    // yet (EmpresaId 0).
                    if (datosUser.DatosVarsJson == null || Util.GetJsonSimuladorProduccion(datosUser.DatosVarsJson).EmpresaId == 0) continue;
                    // Copies the first qualifying classmate's company, stations, history, forecast
                    // calculations and AleatorioId. The Ft values in each history year and the
                    // error metrics are cleared, so the caller starts without those results.
                    var dataJsonUser = Util.GetJsonSimuladorProduccion(datosUser.DatosVarsJson);
                    empresaId = dataJsonUser.EmpresaId;
                    dataModel.Estaciones = dataJsonUser.Estaciones;
                    dataModel.HistoricoVentas = dataJsonUser.HistoricoVentas;
                    dataModel.HistoricoVentas.ForEach(x => x.Ft = null);
                    dataModel.CalculosPronosticos = dataJsonUser.CalculosPronosticos;
                    dataModel.CalculosPronosticos.ErrorMetrics = null;
                    dataModel.EmpresaId = dataJsonUser.EmpresaId;
                    dataModel.AleatorioId = dataJsonUser.AleatorioId;
                    dataModel.Nombre = dataJsonUser.Nombre;
                    // A five-year classmate history is cut back to four by removing the last year,
                    // matching the four generated years; any other count is kept. The loop ends
                    // after this first match either way.
                    if (dataModel.HistoricoVentas.Count != 5) break;
                    dataModel.HistoricoVentas.Remove(dataModel.HistoricoVentas.Last());
                    break;
                }
                
            }
            // On the random path empresaId is drawn from 0 to 2 and stored plus one, so EmpresaId
            // is 1 to 3. The name uses the raw draw: 0 is Autos (EmpresaId 1), 1 is Granja (2) and
            // 2 is Textil (3). AleatorioId is drawn separately and picks both the sales pattern
            // and the automatic forecast method.
            if (empresaId == 0) 
            {
                empresaId = new Random().Next(0, 3);
                dataModel.AleatorioId = new Random().Next(0, 3);
                dataModel.HistoricoVentas = GenerarHistoricoVentas(dataModel.AleatorioId);
                dataModel.EmpresaId = empresaId + 1;
                // Only the random path recalculates forecasts and stations; a copied company keeps
                // the classmate's calculations.
                dataModel = CalcularPronosticos(dataModel);
                dataModel.Nombre = empresaId == 1 ? "Granja" : empresaId == 0 ? "Autos" : "Textil";
            }
            // Both paths save the resulting model into the caller's user row before returning it.
            data.DatosVarsJson = Util.SetJsonSimuladorProduccion(dataModel);
            _genericDal.UpdateUser(data);
            return dataModel;
        }

        /// <summary>
        /// Prepares a practice run for an explicitly chosen company. With empresa 0, a new random
        /// sales pattern and history are drawn; otherwise the history and AleatorioId already in
        /// the JSON are reused. EmpresaId is stored without an offset, and the name maps 1 to
        /// Autos, 2 to Granja and any other value, 0 included, to Textil. Forecasts and stations
        /// are always recalculated and the model saved.
        /// </summary>
        public ProduccionDto SelectEmpresaPrueba(DatosUserDto data, int empresa)
        {
            var simulacion = Util.GetJsonSimuladorProduccion(data.DatosVarsJson);
            simulacion.SimulacionPrueba = true;
            if (empresa == 0)
            {
                simulacion.AleatorioId = new Random().Next(0, 3);
                simulacion.HistoricoVentas = GenerarHistoricoVentas(simulacion.AleatorioId);
            }
            simulacion.EmpresaId = empresa;
            simulacion.Nombre = empresa == 2 ? "Granja" : empresa == 1 ? "Autos" : "Textil";
            simulacion = CalcularPronosticos(simulacion);
            data.DatosVarsJson = Util.SetJsonSimuladorProduccion(simulacion);
            _genericDal.UpdateUser(data);
            return simulacion;
        }

        /// <summary>
        /// Inserta las fechas de los eventos jugados en la bd
        /// </summary>
        /// <param name="listaJugadas"></param>
        public void InsertFechasJugadas(List<JugadaGrupoDto> listaJugadas)
        {
            // One insert per play, in list order; an empty list inserts nothing.
            foreach (var jugada in listaJugadas)
            {
                _jugadaDal.InsertJugadaGrupo(jugada);
            }
        }
        /// <summary>
        /// Actualizar la fecha del evento jugado
        /// </summary>
        /// <param name="dato"></param>
        public void UpdJugadas(JugadaGrupoDto dato)
        {
            _jugadaDal.UpdateJugadaGrupo(dato);
        }
        /// <summary>
        /// Retorna la lista de fechas de los eventos simulados
        /// </summary>
        /// <param name="idGrupo"></param>
        /// <param name="idSimulador"></param>
        /// <returns></returns>
        public List<JugadaGrupoDto> SelectJugadas(string idGrupo, int idSimulador)
        {
            // Loads every play of the group and keeps only those whose IdJugada equals the
            // simulator id.
            return _jugadaDal.SelectJugadaGrupo(idGrupo).Where(x => x.IdJugada == idSimulador).ToList();
        }
        /// <summary>
        /// Realiza el cálculo de los pronósticos del model
        /// </summary>
        /// <param name="model"></param>
        /// <returns>Modelo con los cálculos</returns>
        public ProduccionDto CalcularPronosticos(ProduccionDto model)
        {
            // The yearly Dt lists are joined in list order into one monthly series, and every
            // method below works on it. A generated history gives 4 years of 12 months, 48 values.
            var valuesDt = new List<int>();
            // A fresh calculations object replaces any previous one, so earlier results such as
            // ErrorMetrics are dropped.
            model.CalculosPronosticos = new CalculosPronosticosProdDto();
            for (var i = 0; i < model.HistoricoVentas.Count; i++)
            {
                valuesDt.AddRange(model.HistoricoVentas[i].Dt);
            }
            model.CalculosPronosticos.FtPromedioSimple = CalcularPromedioSimple(valuesDt);
            // PromedioMovil is the window length and PromedioPonderado must hold exactly three
            // weights, or SumaProducto throws. Sed holds alpha and beta; Set holds alpha, beta and
            // gamma.
            model.CalculosPronosticos.FtPromedioMovil = CalcularPromedioMovil(model.Parametros.Pronosticos.PromedioMovil, valuesDt);
            model.CalculosPronosticos.FtPromedioPonderado = CalcularPromedioPonderado(valuesDt, model.Parametros.Pronosticos.PromedioPonderado);
            // Regression must run before the exponential methods. It stores _localSlope and
            // _localIntercept, which they use as starting trend and level, and it replaces values
            // an earlier series may have left on this instance.
            model.CalculosPronosticos.FtRegresionLineal = CalcularRegresionLineal(valuesDt);
            model.CalculosPronosticos.FtExponencialSimple = CalcularExponencialSimple(valuesDt, model.Parametros.Pronosticos.SesAlfa);
            model.CalculosPronosticos.FtExponencialDoble = CalcularExponencialDoble(valuesDt, model.Parametros.Pronosticos.Sed);
            // The triple method also stores the level, trend and seasonal factors that case 2
            // below reads, so it has to precede the switch.
            model.CalculosPronosticos.FtExponencialTriple = CalcularExponencialTriple(valuesDt, model.Parametros.Pronosticos.Set);
            // AleatorioId 0, 1 and 2 choose the whole-history mean, the extended regression line
            // or the triple exponential for the next twelve months. Any other value leaves
            // FtPronosticoAutomatico as the new calculations object set it.
            switch (model.AleatorioId)
            {
                case 0:
                    model.CalculosPronosticos.FtPronosticoAutomatico = PromedioSimpleAnio1(valuesDt);
                    break;
                case 1:
                    model.CalculosPronosticos.FtPronosticoAutomatico = RegresionLinealAnio1();
                    break;
                case 2:
                    model.CalculosPronosticos.FtPronosticoAutomatico = ExponencialTripleAnio1();
                    break;
            }
            // Station parameters are regenerated on every call. Stations 1, 3 and 4 vary their
            // ranges by EmpresaId; stations 2 and 5 do not.
            model.Estaciones = new List<EstacionesProdDto>
                {
                    AleatoriosEstacion1(model.EmpresaId),
                    AleatoriosEstacion2(),
                    AleatoriosEstacion3(model.EmpresaId),
                    AleatoriosEstacion4(model.EmpresaId),
                    AleatoriosEstacion5()
                };
            return model;
        }
        
        /// <summary>
        /// Realiza la restauración de los datos del estudiante durante la simulación 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ProduccionDto RestaurarDatosTutor(DatosUserDto data)
        {
            // Resets a student: the user row is kept, but its JSON is replaced by the simulator's
            // base template.
            var userData = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo);
            userData.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
            var userModel = new ProduccionDto();
            userModel = Util.GetJsonSimuladorProduccion(userData.DatosVarsJson); 
            userModel.Parametros.Pronosticos = new PronosticosProdDto();
            // SelectEmpresaGrupo parses the template held in userData and assigns a company from a
            // subgroup classmate or at random, according to data.RolId. It already saves once; the
            // model it returns is recalculated and saved again below.
            userModel = SelectEmpresaGrupo(userData, data.RolId);
            // Recalculating here replaces forecasts and stations even when the company was copied
            // from a classmate.
            userModel = CalcularPronosticos(userModel);
            userModel.Parametrizado = true;
            userData.DatosVarsJson = Util.SetJsonSimuladorProduccion(userModel);
            _genericDal.UpdateUser(userData);
            return userModel;
        }
        /// <summary>
        /// Retorna la lista de las jugadas de los grupos 
        /// </summary>
        /// <param name="grupo"></param>
        /// <returns></returns>
        public List<ReporteJugadasEstudianteProduccion> SelectJugadasEstudiantesGrupo(string grupo)
        {
            var listaUsuarios = _usuarioAdo.SelectListUserByGrupo(grupo);
            // A missing or empty user list returns null rather than an empty list.
            if (listaUsuarios == null) return null;
            if (listaUsuarios.Count <= 0) return null;
            var listaLogros = new List<ReporteJugadasEstudianteProduccion>();
            foreach (var usuario in listaUsuarios)
            {
                var reporteJugadasEstudianteProduccion = new ReporteJugadasEstudianteProduccion();
                // The Produccion simulator is looked up through the enum's GetHashCode, and each
                // user's own Grupo is used rather than the grupo argument.
                var datosUser = _genericDal.ExistUser(SimuladorGrupoEnum.Produccion.GetHashCode(), usuario.Id, usuario.Grupo);
                reporteJugadasEstudianteProduccion.Id = usuario.Id;
                reporteJugadasEstudianteProduccion.Nombre = usuario.Apellido + " " + usuario.Nombre;
                reporteJugadasEstudianteProduccion.SubGrupo = usuario.SubGrupo;
                // Users without a stored simulation still appear, with only Id, name and SubGrupo
                // filled; the name is built as surname, then first name.
                if (datosUser.DatosVarsJson != null)
                {
                    var dataJsonUser = Util.GetJsonSimuladorProduccion(datosUser.DatosVarsJson);
                    reporteJugadasEstudianteProduccion.Empresa = dataJsonUser.Nombre;
                    reporteJugadasEstudianteProduccion.ListaJugadas = dataJsonUser.Jugadas;
                }
                listaLogros.Add(reporteJugadasEstudianteProduccion);
            }
            return listaLogros;
        }
        /// <summary>
        /// Inserta la estructura Json en la tabla TaEstructuJsonGrupo para poder realizar la insersión de parametros nuevos por grupo
        /// </summary>
        /// <param name="idGrupo"></param>
        /// <param name="idUsuario"></param>
        /// <param name="idSimulador"></param>
        public void InsertEstructuJson(string idGrupo, string idUsuario, int idSimulador)
        {
            // Copies the simulator's base JSON into a new group row, keeping the source's
            // structure id and simulator id and recording idUsuario as creator.
            var estructJson = _genericDal.SelectJsonByIdSimulator(idSimulador);
            var estructJsonGrupo = new EstructuJsonGrupoDto
            {
                IdEstructura = estructJson.IdEstruct,
                IdGrupo = idGrupo,
                IdSimulador = estructJson.SimuladorId,
                JsonData = estructJson.JsonData,
                CreadoPor = idUsuario
            };
            _genericDal.CreateJsonGrupo(estructJsonGrupo);
        }
        /// <summary>
        /// Genera el historico de ventas de cada empresa
        /// </summary>
        /// <param name="aleatorio"></param>
        /// <returns>Lista con el histórico de ventas</returns>
        private List<HistoricoVentasProdDto> GenerarHistoricoVentas(int aleatorio)
        {
            // Patterns 0, 1 and 2 give flat noise, a rising trend and six-month seasonality; any
            // other value returns an empty list.
            var lista = new List<HistoricoVentasProdDto>();
            switch (aleatorio)
            {
                case 0:
                    lista = GenerarDt1(lista);
                    break;
                case 1:
                    lista = GenerarDt2(lista);
                    break;
                case 2:
                    lista = GenerarDt3(lista);
                    break;
            }
            return lista;
        }
        /// <summary>
        /// Genera el histórico de ventas con un margen de -1500 unidades y +1500 con rango tipo 0 
        /// </summary>
        /// <param name="lista"></param>
        /// <returns>Lista con el histórico de ventas</returns>
        private List<HistoricoVentasProdDto> GenerarDt1(List<HistoricoVentasProdDto> lista)
        {
            var historicoVentasProdDto = new HistoricoVentasProdDto
            {
                AnioId = -3,
                Dt = new List<int>()
            };
            var rand = new Random();

            // Each of the 48 months is 3500 plus a draw from -1500 to 1500 (Next's upper bound is
            // exclusive), so values lie between 2000 and 5000, with no trend.
            for (var i = 0; i < 48; i++)
            {
                historicoVentasProdDto.Dt.Add(3500 + rand.Next(-1500, 1501));
                // After every twelfth value the year is added and a new one started. Inside the
                // initializer the variable still refers to the finished year, so AnioId runs -3,
                // -2, -1, 0. The empty year created after month 48 is never added.
                if (Convert.ToDouble(i + 1) % 12 == 0)
                {
                    lista.Add(historicoVentasProdDto);
                    historicoVentasProdDto = new HistoricoVentasProdDto
                    {
                        AnioId = historicoVentasProdDto.AnioId + 1,
                        Dt = new List<int>()
                    };
                }
            }
            return lista;
        }
        /// <summary>
        /// Genera el histórico de ventas con un margen de 20 unidades y +100 con rango tipo 2  
        /// </summary>
        /// <param name="lista"></param>
        /// <returns>Lista con el histórico de ventas</returns>
        private List<HistoricoVentasProdDto> GenerarDt2(List<HistoricoVentasProdDto> lista)
        {
            var rand = new Random();

            var historicoVentasProdDto = new HistoricoVentasProdDto
            {
                AnioId = -3,
                Dt = new List<int> {rand.Next(600, 801)}
            };
            var current = historicoVentasProdDto.Dt[0];
            // Starts at i = 1 because month 1 is already in the list. Each month adds 20 to 100 to
            // the previous one, so the series only rises. Example: 700, then a draw of 50, gives
            // 750; after 47 steps the last month lies between 1540 and 5500.
            for (var i = 1; i < 48; i++)
            {
                var next = current + rand.Next(20, 101);
                historicoVentasProdDto.Dt.Add(next);
                current = next;
                // Same year split as GenerarDt1: the first year holds the seed plus i = 1 to 11,
                // twelve values.
                if (Convert.ToDouble(i + 1) % 12 == 0)
                {
                    lista.Add(historicoVentasProdDto);
                    historicoVentasProdDto = new HistoricoVentasProdDto
                    {
                        AnioId = historicoVentasProdDto.AnioId + 1,
                        Dt = new List<int>()
                    };
                }
            }
            return lista;
        }
        /// <summary>
        /// Genera el histórico de ventas con un margen de -200 unidades y +200 con rango tipo 1
        /// </summary>
        /// <param name="lista"></param>
        /// <returns></returns>
        private List<HistoricoVentasProdDto> GenerarDt3(List<HistoricoVentasProdDto> lista)
        {
            var rand = new Random();

            //generacion con 2 patrones variables 
            var historicoVentasProdDto = new HistoricoVentasProdDto
            {
                AnioId = -3,
                Dt = new List<int>
                {
                    rand.Next(1400, 1601),
                    rand.Next(2200, 2401),
                    rand.Next(2700, 2901),
                    rand.Next(1900, 2101),
                    rand.Next(1700, 1801),
                    rand.Next(1800, 2001)
                }
            };

            // values starts as the first year's own list. Only positions 0 to 5 are read, so
            // appending months does not disturb it.
            var values = historicoVentasProdDto.Dt;
            var index = 0;

            // Each new month is the month six positions earlier plus a draw from -200 to 200,
            // which keeps a six-month seasonal shape that drifts slowly. Example: a first month of
            // 1500 may give 1620 in month 7, and month 13 then lies within 200 of 1620.
            for (var j = 6; j < 48; j++)
            {
                var newD = values[index] + rand.Next(-200, 201);
                historicoVentasProdDto.Dt.Add(newD);
                index += 1;
                // Once six months have been produced, values becomes a copy of the last six in the
                // current year, and the next block builds on it. At j = 11 this happens before the
                // year is closed, so the copy still comes from the full year.
                if (index == 6)
                {
                    values = historicoVentasProdDto.Dt.GetRange((historicoVentasProdDto.Dt.Count) - 6, 6);
                    index = 0;
                }
                // Splits years at every twelfth month, with AnioId moving from -3 to 0 as in the
                // other generators.
                if (!(Convert.ToDouble(j + 1) % 12 == 0)) continue;
                lista.Add(historicoVentasProdDto);
                historicoVentasProdDto = new HistoricoVentasProdDto
                {
                    AnioId = historicoVentasProdDto.AnioId + 1,
                    Dt = new List<int>()
                };
            }
            return lista;
        }
        /// <summary>//
        /// Calcula el promedio simple con la formula 
        /// Ft+1
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <returns>lista con los cálculos del promedio simple</returns>
        private List<int> CalcularPromedioSimple(List<int> valuesDt)
        {
            // Position 0 is 0 because no earlier month exists; position i is the ceiling of the
            // mean of the first i months, the forecast for month i+1. Example: [10, 20, 25] gives
            // [0, 10, 15], the same length as the input.
            var avgSimple = new List<int> { 0 };
            for (var i = 1; i < valuesDt.Count; i++)
            {
                var p = Convert.ToInt32(Math.Ceiling(valuesDt.Take(i).Average()));
                avgSimple.Add(p);
            }
            return avgSimple;
        }
        /// <summary>
        /// Calcula el promedio movil con la formula
        /// Ft+1 = (Dt + Dt-1 + ... + Dt-N+1) / N
        /// </summary>
        /// <param name="promedioMovil"></param>
        /// <param name="valuesDt"></param>
        /// <returns>lista con los cálculos del promedio movil</returns>
        private List<int> CalcularPromedioMovil(int promedioMovil, List<int> valuesDt)
        {
            var calculos = new List<int>();
            // The first promedioMovil positions are 0 placeholders; each later position i is the
            // ceiling of the mean of the n months before it. Example with n = 3 and [10, 20, 30,
            // 41]: [0, 0, 0, 20]. A window at least as long as the series yields only zeros.
            for (var i = 0; i < promedioMovil; i++) calculos.Add(0);
            var n = calculos.Count;
            for (var i = n; i < valuesDt.Count; i++)
            {
                var e = Convert.ToInt32(Math.Ceiling(valuesDt.GetRange(i - n, n).Average()));
                calculos.Add(e);
            }
            return calculos;
        }
        /// <summary>
        /// Calcula el promedio ponderado con la formula
        /// Ft+1 = (C1 * D1) + (C2 * D2) + ... + (Cn * anio - 24)
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <param name="promedioPonderado"></param>
        /// <returns>lista con los cálculos del promedio ponderado</returns>
        private List<int> CalcularPromedioPonderado(List<int> valuesDt, List<double> promedioPonderado)
        {
            // Three leading zeros, then each month is forecast from the three months before it,
            // with weight[0] on the oldest. Weights are not divided by their sum, so the result is
            // an average only if they add up to 1. Example: weights 0.2, 0.3, 0.5 on 100, 200, 300
            // give 230.
            var avgMovil = new List<int> { 0, 0, 0 };
            for (var i = 3; i < valuesDt.Count; i++)
            {
                var valuesMovil = valuesDt.GetRange(i - 3, 3);
                var result = Convert.ToInt32(Math.Ceiling(SumaProducto(valuesMovil, promedioPonderado)));
                avgMovil.Add(result);
            }
            return avgMovil;
        }
        /// <summary>
        /// Calcula la regresion lineal con las fórmulas
        /// slope = xAvg * yAvg - (sum1y * sum1x / ncount)^2 - (sum1x2 - (sum1x^2) / ncount)
        /// intercept = yAvg - slope * xAvg
        /// [xAvg = sum1x/ncount -- yAvg = sum1y/ncount]
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <returns>lista con los cálculos de la regresion lineal</returns>
        private List<int> CalcularRegresionLineal(List<int> valuesDt)
        {
            var calculos = new List<int>();
            // x is the 1-based month number and y the demand. The output is the fitted line at
            // those same months, rounded up. Example: [10, 20, 30] gives slope 10, intercept 0 and
            // [10, 20, 30].
            var data1n = GenerarLista1n(valuesDt);
            var slope = HallarPendiente(data1n);
            var intercept = HallarIntercepcion(data1n, slope);
            for (var i = 0; i < data1n.Count; i++)
            {
                var e = Convert.ToInt32(Math.Ceiling(intercept + data1n[i].X * slope));
                calculos.Add(e);
            }
            // Stored for the exponential methods and for RegresionLinealAnio1, which extends the
            // same line past the data.
            _localSlope = slope;
            _localIntercept = intercept;
            return calculos;
        }
        /// <summary>
        /// Calcula la exponencial simple con la fórmula 
        /// Ft+1 = α * Dt + (1 - α) * Ft
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <param name="sesAlfa"></param>
        /// <returns>lista con los cálculos del exponencial simple</returns>
        private List<int> CalcularExponencialSimple(List<int> valuesDt, double sesAlfa)
        {
            // The first forecast is the ceiling of the whole series' mean, not the first demand.
            // Each next one blends the previous demand with the previous rounded forecast. Example
            // with alpha 0.5 and [100, 200]: 150, then ceiling(50 + 75) = 125.
            var ft = new List<int> { Convert.ToInt32(Math.Ceiling(valuesDt.Average())) };
            for (var i = 1; i < valuesDt.Count; i++)
            {
                var a = Math.Ceiling((sesAlfa * valuesDt[i - 1]) + ((1 - sesAlfa) * ft[i - 1]));
                ft.Add(Convert.ToInt32(a));
            }
            return ft;
        }
        /// <summary>
        /// Calcula la exponencial doble con las fórmulas
        /// St = α * Dt + (1 - α)*(St - 1 + Gt - 1)
        /// Gt = β * (St - St-1) + (1 - β)*Gt-1
        /// Ft+m = St + m * Gt
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <param name="alfaBeta"> 
        /// <para>[0] = α</para>
        /// <para>[1] = β</para>
        /// </param>
        /// <returns>lista con los cálculos del exponencial doble</returns>
        private List<int> CalcularExponencialDoble(List<int> valuesDt, List<double> alfaBeta)
        {
            var calculos = new List<int>();
            var alfa = alfaBeta[0];
            var beta = alfaBeta[1];
            var data1n = GenerarLista1n(valuesDt);
            // Cached regression values are reused unless they are 0, which only triggers
            // recomputation from this series. Inside CalcularPronosticos the regression has just
            // run on the same series, so both sources agree.
            var slope = _localSlope == 0 ? HallarPendiente(data1n) : _localSlope;
            var intercept = _localIntercept == 0 ? HallarIntercepcion(data1n, slope) : _localIntercept;
            // Index 0 of st and gt holds the starting level and trend; step i writes index i+1.
            var st = new List<double> { intercept };
            var gt = new List<double> { slope };
            for (var i = 0; i < valuesDt.Count; i++)
            {
                var newSt = alfa * valuesDt[i] + (1 - alfa) * (st[i] + gt[i]);
                st.Add(newSt);
                var newGt = beta * (st[i + 1] - st[i]) + (1 - beta) * gt[i];
                gt.Add(newGt);
                // The forecast for month i uses the level and trend from before demand i is
                // absorbed (m = 1). Example: intercept 0, slope 10, alpha and beta 0.5, demand 12
                // give a first forecast of 10. Then St = 11 and Gt = 10.5, so the next forecast is
                // ceiling(21.5) = 22.
                var value = Convert.ToInt32(Math.Ceiling(st[i] + 1 * gt[i]));
                calculos.Add(value);
            }
            return calculos;
        }
        /// <summary>
        /// Calcula la exponencial triple con las fórmulas
        /// St = α * (Dt / Ct-L) + (1 - α)(St-1 + Gt-1) 
        /// Gt = β * (St - St-1) + (1 - β) * Gt -1 
        /// Ct = γ * (Dt / St) + (1 - γ) * Ct-L 
        /// Ft+m = (St + m * Gt) * Ct - L+m 
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <param name="alfaBetaGama">
        /// <para>[0] = α</para>
        /// <para>[1] = β</para>
        /// <para>[2] = γ</para>
        /// </param>
        /// <returns>lista con los cálculos del exponencial triple</returns>
        private List<int> CalcularExponencialTriple(List<int> valuesDt, List<double> alfaBetaGama)
        {
            var counter = 0;
            var calculos = new List<int>();
            var alfa = alfaBetaGama[0];
            var beta = alfaBetaGama[1];
            var gama = alfaBetaGama[2];
            var data1n = GenerarLista1n(valuesDt);
            var slope = _localSlope == 0 ? HallarPendiente(data1n) : _localSlope;
            var intercept = _localIntercept == 0 ? HallarIntercepcion(data1n, slope) : _localIntercept;
            var st = new List<double> { intercept };
            var gt = new List<double> { slope };
            var list1 = new List<double>();
            var list2 = new List<double>();
            // Season length is six months. ct[0..5] will hold the initial factors and each step
            // appends one, so ct[i] is always the factor from one season before month i.
            var ct = new List<double> { 0, 0, 0, 0, 0, 0 };

            // list1 is the regression line at month i+1, and list2 the ratio of demand to that
            // line; e.g. demand 2200 against a line value of 2000 gives 1.1.
            for (var i = 0; i < valuesDt.Count; i++)
            {
                list1.Add(intercept + ((i + 1) * slope));
                list2.Add(valuesDt[i] / list1[i]);
            }

            // Ratios are summed per position in each six-month cycle and divided by the number of
            // cycles. The loop reads i to i+5, so the series length must be a multiple of six; 48
            // months give 8 cycles.
            for (var i = 0; i < list2.Count; i += 6)
            {
                ct[0] += list2[i];
                ct[1] += list2[i + 1];
                ct[2] += list2[i + 2];
                ct[3] += list2[i + 3];
                ct[4] += list2[i + 4];
                ct[5] += list2[i + 5];
                counter++;
            }
            for (var j = 0; j < 6; j++)
            {
                ct[j] = ct[j] / counter;
            }
            for (var i = 0; i < valuesDt.Count; i++)
            {
                // Demand is deseasonalized with ct[i] before updating the level. The new factor
                // combines demand over the updated level with the factor one season back, and is
                // appended as ct[i+6].
                var newSt = alfa * (valuesDt[i] / ct[i]) + (1 - alfa) * (st[i] + gt[i]);
                st.Add(newSt);
                var newGt = beta * (st[i + 1] - st[i]) + (1 - beta) * gt[i];
                gt.Add(newGt);
                var newCt = gama * (valuesDt[i] / st[i + 1]) + (1 - gama) * ct[i];
                ct.Add(newCt);
                // Forecast for month i: the previous level plus one trend step, times this month's
                // seasonal factor.
                var val = Math.Ceiling((st[i] + (1 * gt[i])) * ct[i]);
                calculos.Add(Convert.ToInt32(val));
            }

            //almacenamiento de datos para el cálculo de pronosticos automatico
            _localGt = gt.FindLast(x => x > 0);
            // Like the trend above, the level keeps its last positive value; FindLast yields 0
            // when none is positive.
            _localSt = st.FindLast(x => x > 0);
            // The six newest factors were appended while processing the last six months. They
            // therefore belong to the six months after the series, and ExponencialTripleAnio1 uses
            // them cyclically.
            _localListCt = ct.GetRange(ct.Count - 6, 6);

            return calculos;
        }
        /// <summary>
        /// Calcula los pronosticos automatico del primer año con la fórmula
        /// Ft+1 = (Dt + Dt-1 + ... + Dt-N+1) / N
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <returns>lista con los calculos de pronosticos automaticos</returns>
        private List<int> PromedioSimpleAnio1(List<int> valuesDt)
        {
            var pronostico = new List<int>();
            // Each of the twelve months gets the same value, the ceiling of the whole history's
            // mean; e.g. a mean of 3480.4 gives 3481 twelve times.
            var calculo = Convert.ToInt32(Math.Ceiling(valuesDt.Average()));
            for (var i = 0; i < 12; i++)
            {
                pronostico.Add(calculo);
            }
            return pronostico;
        }
        /// <summary>
        /// Calcula los pronosticos automatico del primer año con la fórmula
        /// y = ax + b + r
        /// </summary>
        /// <returns>lista con los calculos de pronosticos automaticos</returns>
        private List<int> RegresionLinealAnio1()
        {
            var pronostico = new List<int>();
            // Months 49 to 60 are the twelve after a 48-month history, on the line stored by the
            // latest CalcularRegresionLineal call.
            for (var i = 49; i <= 60; i++)
            {
                var calculo = Math.Ceiling(_localIntercept + i * _localSlope);
                pronostico.Add(Convert.ToInt32(calculo));
            }
            return pronostico;
        }
        /// <summary>
        /// Calcula el exponencial triple con la formula
        /// Ft+m = (St + m * Gt) * Ct - L+m 
        /// </summary>
        /// <returns>lista con los calculos del exponencial triple</returns>
        private List<int> ExponencialTripleAnio1()
        {
            var pronostico = new List<int>();
            var j = 0;
            for (var i = 0; i < 12; i++)
            {
                // Month m = i+1 uses the level plus m trend steps, times seasonal factor j, which
                // wraps back to 0 after the sixth; month 7 therefore reuses the first factor.
                j = j < _localListCt.Count ? j : 0;
                var calculo = (_localSt + ((i + 1) * _localGt)) * _localListCt[j];
                pronostico.Add(Convert.ToInt32(Math.Ceiling(calculo)));
                j++;
            }
            return pronostico;
        }
        /// <summary>
        /// Devuelve la suma de producto de los datos de dos listas 
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns>sum</returns>
        private double SumaProducto(List<int> list1, List<double> list2)
        {
            // Both lists must be the same length; otherwise ArgumentException is thrown before any
            // sum is taken.
            if (list1.Count != list2.Count)
            {
                throw new ArgumentException("Las listas deben tener el mismo tamaño", "Tamaño");
            }
            double sum = 0;
            for (var i = 0; i < list1.Count; i++)
            {
                sum += list1[i] * list2[i];
            }
            return sum;
        }
        /// <summary>
        /// Genera una lista de DataPoint o coordenadas de [x,y]
        /// </summary>
        /// <param name="valuesDt"></param>
        /// <returns>dataPoints</returns>
        private List<DataPointDto> GenerarLista1n(List<int> valuesDt)
        {
            var dataPoints = new List<DataPointDto>();
            // X is 1-based, so the first month is x = 1, matching the 49 to 60 range in
            // RegresionLinealAnio1.
            for (var i = 0; i < valuesDt.Count; i++)
            {
                var dp = new DataPointDto
                {
                    Y = valuesDt[i],
                    X = (i + 1)
                };
                dataPoints.Add(dp);
            }
            return dataPoints;
        }
        /// <summary>
        /// Calcula la intercepción con la fructuación X y Y
        /// </summary>
        /// <param name="data"></param>
        /// <param name="slope"></param>
        /// <returns>double</returns>
        private double HallarIntercepcion(List<DataPointDto> data, double slope)
        {
            // Forces the line through the mean point: intercept = mean of y minus slope times mean
            // of x.
            return data.Average(d => d.Y) - slope * data.Average(d => d.X);
        }
        /// <summary>
        /// Calcula la pendiente con la fructuación X y Y
        /// </summary>
        /// <param name="data"></param>
        /// <returns>double</returns>
        private double HallarPendiente(List<DataPointDto> data)
        {
            // Least-squares slope: the summed products of x and y deviations over the summed
            // squared x deviations. Example: (1,10), (2,20), (3,30) give 20 / 2 = 10.
            var averageX = data.Average((d => d.X));
            var averageY = data.Average((d => d.Y));

            var sumCB = data.Sum((d => (d.X - averageX) * (d.Y - averageY)));
            var sumLado = data.Sum((d => Math.Pow((d.X - averageX), 2)));
            return sumCB / sumLado;
        }

        /************* ALEATORIOS *************/
        /// <summary>
        /// Calcula la estación 1 de manera aleatoria
        /// </summary>
        /// <param name="empresa"></param>
        /// <returns>model</returns>
        private EstacionesProdDto AleatoriosEstacion1(int empresa)
        {
            // Upper bounds of Random.Next are exclusive, so Next(1, 6) yields 1 to 5. Company 1
            // gets a warehouse of 1350 and its own material ranges; every other EmpresaId gets 135
            // and the second set of ranges.
            var rand = new Random();
            var model = new EstacionesProdDto
            {
                CantTrabajadores = rand.Next(1, 6),
                TamBodega = empresa == 1 ? 1350 : 135,
                RollosCarnaza = empresa == 1 ? (rand.Next(200, 301)) : (rand.Next(300, 501)),
                RollosVaqueta = empresa == 1 ? (rand.Next(500, 601)) : (rand.Next(200, 401)),
                Hilo = empresa == 1 ? (rand.Next(800, 1001)) : (rand.Next(500, 801))
            };
            return model;
        }
        /// <summary>
        /// Calcula la estación 2 de manera aleatoria
        /// </summary>
        /// <returns>model</returns>
        private EstacionesProdDto AleatoriosEstacion2()
        {
            // The ranges are the same for every company. Each field is drawn independently with an
            // exclusive upper bound; e.g. FrecMantenimiento runs from 5 to 10.
            var rand = new Random();
            var model = new EstacionesProdDto
            {
                TrabajadoresIniciales = rand.Next(1, 7),
                CantMaquinas = rand.Next(3, 7),
                TiempoProcMaquina = rand.Next(3, 7),
                InventarioPlaneacion = rand.Next(100, 501),
                TiempoAliMaquina = rand.Next(20, 61),
                FrecAlistamiento = rand.Next(5, 9),
                FrecMantenimiento = rand.Next(5, 11),
                DurMantenimientoPrev = rand.Next(1, 4),
                CantMantenimientoCorr = rand.Next(1, 6),
                DurMantenimientoCorr = rand.Next(2, 7),
                HorasPerAusentismo = rand.Next(5, 16)
            };
            return model;
        }
        /// <summary>
        /// Calcula la estación 3 de manera aleatoria
        /// </summary>
        /// <param name="empresa"></param>
        /// <returns>model</returns>
        private EstacionesProdDto AleatoriosEstacion3(int empresa)
        {
            // Staffing and machine fields share one set of ranges. Costs and price have three
            // cases: EmpresaId 2, EmpresaId 1, and any other value, 0 and 3 included.
            var rand = new Random();
            var model = new EstacionesProdDto
            {
                TrabajadoresIniciales = rand.Next(15, 31),
                CantMaquinas = rand.Next(12, 19),
                TiempoProcMaquina = rand.Next(15, 21),
                InventarioPlaneacion = rand.Next(50, 201),
                TiempoAliMaquina = rand.Next(10, 31),
                FrecAlistamiento = rand.Next(4, 8),
                FrecMantenimiento = rand.Next(3, 9),
                DurMantenimientoPrev = rand.Next(20, 41),
                CantMantenimientoCorr = rand.Next(4, 9),
                DurMantenimientoCorr = rand.Next(3, 8),
                HorasPerAusentismo = rand.Next(10, 21),
                CostoManoDirecta = empresa == 2 ? rand.Next(2000, 5001) : (empresa == 1 ? rand.Next(1000000, 2500001) : rand.Next(15000, 25001)),
                CostoMateriaPrima = empresa == 2 ? rand.Next(6000, 12001) : (empresa == 1 ? rand.Next(5000000, 8000001) : rand.Next(15000, 25001)),
                PrecioVentaUnitario = empresa == 2 ? rand.Next(25000, 30001) : (empresa == 1 ? rand.Next(30000000, 70000001) : rand.Next(50000, 70001))
            };
            return model;
        }
        /// <summary>
        /// Calcula la estación 4 de manera aleatoria
        /// </summary>
        /// <param name="empresa"></param>
        /// <returns>model</returns>
        private EstacionesProdDto AleatoriosEstacion4(int empresa)
        {
            var rand = new Random();
            // ProductoMrp is one of these six labels, picked with Next(0, 6), so any index from 0
            // to 5 can occur.
            var materiasPrimas = new List<string>
            {
                "Producto Final (A)",
                "Sub Ensamble 1 (B)",
                "Sub Ensamble 2 (C)",
                "Insumo 1 (D)",
                "Insumo 2 (E)",
                "Insumo 3 (F)"
            };

            // Inventory and cost lists hold two sub-assembly entries and three input entries, and
            // the cost lists branch only on whether EmpresaId is 1. StockSeguridad is a fraction
            // from 0.10 to 0.20.
            var model = new EstacionesProdDto
            {
                TrabajadoresIniciales = rand.Next(10, 21),
                CantMaquinas = rand.Next(6, 13),
                TiempoProcMaquina = rand.Next(8, 13),
                InventarioPlaneacion = rand.Next(50, 81),
                FrecAlistamiento = rand.Next(5, 9),
                TiempoAliMaquina = rand.Next(15, 21),
                FrecMantenimiento = rand.Next(10, 16),
                DurMantenimientoPrev = rand.Next(60, 91),
                CantMantenimientoCorr = rand.Next(3, 7),
                DurMantenimientoCorr = rand.Next(8, 11),
                HorasPerAusentismo = rand.Next(5, 16),
                CantidadRequeridaInsumos = new List<int> { rand.Next(3, 6), rand.Next(3, 6), rand.Next(4, 7), rand.Next(1, 7), rand.Next(1, 5) },
                InventarioInicialProdFinal = rand.Next(50, 61),
                InventarioInicialSubEnsambles = new List<int> { rand.Next(20, 51), rand.Next(40, 81) },
                InventarioInicialInsumos = new List<int> { rand.Next(60, 81), rand.Next(30, 61), rand.Next(60, 101) },
                StockSeguridad = (Convert.ToDouble(rand.Next(10, 21)) / 100),
                CostosUnitariosProdFinal = empresa == 1 ? rand.Next(30000000, 70000001) : rand.Next(400, 801),
                CostosUnitariosSubEnsambles = empresa != 1 ? new List<int> { rand.Next(1000, 2001), rand.Next(600, 1201) }
                : new List<int> { rand.Next(5000000, 7000001), rand.Next(2000000, 3000001) },
                CostosUnitariosInsumos = empresa != 1 ? new List<int> { rand.Next(20, 61), rand.Next(2000, 3001), rand.Next(700, 1501) }
                : new List<int> { rand.Next(500000, 8000001), rand.Next(800000, 1500001), rand.Next(700000, 1500001) },
                CostosInventariosProdFinal = empresa == 1 ? rand.Next(50000, 100001) : rand.Next(50, 101),
                CostosInventariosSubEnsambles = empresa != 1 ? new List<int> { rand.Next(30, 81), rand.Next(30, 81) }
                : new List<int> { rand.Next(30000, 80001), rand.Next(30000, 80001) },
                CostosInventariosInsumos = empresa != 1 ? new List<int> { rand.Next(15, 41), rand.Next(50, 101), rand.Next(40, 81) }
                : new List<int> { rand.Next(15000, 40001), rand.Next(50000, 100001), rand.Next(40000, 80001) },
                ProductoMrp = materiasPrimas[rand.Next(0, 6)]
            };
            return model;
        }
        /// <summary>
        /// Calcula la estación 5 de manera aleatoria
        /// </summary>
        /// <returns>model</returns>
        private EstacionesProdDto AleatoriosEstacion5()
        {
            var rand = new Random();
            var tjList = new List<int>();
            var wjList = new List<int>();
            var djList = new List<string>();
            // The full list of weekday hour slots is both sampled here and stored in
            // DiasHorasList.
            var diasHorasList = GenerarDiasHorasSemana();

            // Ten jobs are built as parallel lists at the same index: a slot drawn with
            // replacement (repeats possible), a Tj of 7 to 15 and a Wj of 1 to 5.
            for (var i = 0; i < 10; i++)
            {
                djList.Add(diasHorasList[rand.Next(0, diasHorasList.Count)]);
                tjList.Add(rand.Next(7, 16));
                wjList.Add(rand.Next(1, 6));
            }

            var model = new EstacionesProdDto
            {
                TrabajadoresIniciales = rand.Next(3, 6), // [3-5]
                CantMaquinas = rand.Next(2, 5),
                TiempoProcMaquina = rand.Next(4, 7), // [4-6]
                InventarioPlaneacion = rand.Next(20, 41),
                TiempoAliMaquina = rand.Next(20, 31),
                FrecAlistamiento = rand.Next(8, 16), // [8-15]
                FrecMantenimiento = rand.Next(20, 31), // [20-30]
                DurMantenimientoPrev = rand.Next(20, 31),
                CantMantenimientoCorr = rand.Next(2, 5),
                DurMantenimientoCorr = rand.Next(3, 7),
                HorasPerAusentismo = rand.Next(2, 9),
                TjList = tjList,
                DjList = djList,
                WjList = wjList,
                DiasHorasList = diasHorasList
            };
            return model;
        }
        /// <summary>
        /// Genera una lista de string con los días de la semana, incluyendo su hora
        /// </summary>
        /// <returns>resultado</returns>
        private List<string> GenerarDiasHorasSemana()
        {
            var resultado = new List<string>();
            // A fixed Monday-to-Friday reference week supplies only weekday names and hours;
            // Monday starts at 06:00.
            var fechaInicial = new DateTime(2019, 9, 9, 6, 0, 0);
            var fechaMax = new DateTime(2019, 9, 13, 23, 0, 0);
            while (fechaInicial < fechaMax)
            {
                // Formatted with the Spanish culture and title-cased, e.g. "Lunes 06:00".
                var d = fechaInicial.ToString("dddd HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("es-ES"));
                var myTI = System.Globalization.CultureInfo.CreateSpecificCulture("es-ES").TextInfo;
                resultado.Add(myTI.ToTitleCase(d));
                fechaInicial = fechaInicial.AddHours(1);
                // After 22:00 the clock jumps to 07:00 the next day. After the Friday 22:00 slot
                // this passes fechaMax and ends the loop, giving 17 Monday slots and 16 for each
                // other day, 81 in all.
                if (fechaInicial.Hour > 22)
                {
                    fechaInicial = fechaInicial.AddDays(1);
                    fechaInicial = new DateTime(fechaInicial.Year, fechaInicial.Month, fechaInicial.Day, 7, 0, 0);
                }
            }
            return resultado;
        }
    }
}
