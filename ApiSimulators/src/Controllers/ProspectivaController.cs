using Cytevia.Bl;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using ApiSimulators.Utilities;

namespace ApiSimulators.Controllers
{
    /// <seealso cref="System.Web.Http.ApiController" />
    [RoutePrefix("api/prospectiva")]
    [MyCorsPolicy]
    public class ProspectivaController: ApiController
    {
        //Referencia a la Bl que contiene las reglas de negocio publicada en la capa Bl
        private readonly IGenericBl _genericBl = new GenericBl();
        private readonly IProspectivaBl _prospectivaBl = new ProspectivaBl();

        /// <summary>
        /// Obtiene todas las variables del simulador
        /// </summary>
        /// <param name="id">Identificador del usuario</param>
        /// <param name="idSimulador">Identificador del simulador</param>
        /// <param name="idSeccion">Seccion del simulador</param>
        /// <returns>LISTA DE VARIABLES</returns>
        [HttpGet]
        [Route("getallsimulations")]
        public IList<VarsDataJsonDto> GetAllSimulations(string id, int idSimulador, string idSeccion)
        {
            //Si no existe es por que 
            //El id es de un usuario web
            //O es de un estudiante que se esta registrando apenas, 
            DatosUserDto model = _genericBl.ExistUser(idSimulador, id, idSeccion, false);
                                                  
            if (model.DatosVarsJson == null) return null;

            IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);
            foreach(VarsDataJsonDto items in listVars) {
                items.Factor = Util.SelectFactor(items.Factor);
                items.Dofa = Util.SelectDofa(items.Dofa);
                items.Magnitud = Util.SelectMagnitud(items.Magnitud);
            }

            //Lo posiciona en el paso No1
            model.PasoId = 1;
            _prospectivaBl.ActualizarPaso(model);

            return listVars;

        }

        /// <summary>
        /// Obtiene las primeras 10 magnitud 2 y 3 y posteriormente obtiene las top 10
        /// </summary>
        /// <param name="id">Id del alumno</param>
        /// <param name="idSimulador">Id del simulador</param>
        /// <param name="grupo">Id del grupo</param>
        /// <returns>returna lista de tipo pregunta</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("getvarsranking")]
        public IList<VarsDataJsonDto> GetVarsRanking(string id, int idSimulador, string grupo)
        {
            try
            {
                DatosUserDto model = _genericBl.ExistUser(idSimulador, id, grupo, false);

                //Si no existe es por que el alumno no ha pasado por lo menos la parte de ingreso de preguntas
                if (model.DatosVarsJson == null) return null;

                //Lo posiciona en el paso No2
                model.PasoId = 2;
                _prospectivaBl.ActualizarPaso(model);

                IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);

                //Si la longitud de las variables es mayor a cero es por que este alumno tiene la estructura con las preguntas
                if (listVars.Count(x => Convert.ToInt32(x.Magnitud) >= 2) >= 10)
                {
                    //Si Magnitud es igual a 3 >= 10 entonces el metodo de las variables top es retornado porque
                    //el estudiante puso al menos 10 variables altamente influyentes.
                    if (listVars.Count(x => Convert.ToUInt32(x.Magnitud) == 3) >= 10)
                    {
                        List<VarsDataJsonDto> listVarsRanking = listVars.Where(x => Convert.ToUInt32(x.Magnitud) == 3).ToList();
                        String jsonVarsRank = Util.SetDataToJson(listVarsRanking);
                        return Util.GetDataJson(jsonVarsRank);
                    }
                    //Aqui las variables seleccionadas tienen almenos 1 magnitud 3 y 2 para pasar a la siguiente etapa
                    else
                    {
                        List<VarsDataJsonDto> listVarsRanking = listVars.Where(x => Convert.ToInt32(x.Magnitud) >= 2).OrderByDescending(x => x.Magnitud).ToList();
                        String jsonVarsRank = Util.SetDataToJson(listVarsRanking);
                        return Util.GetDataJson(jsonVarsRank);
                    }
                }
                else
                {
                    String vacia = "[{'msg':'No hay suficientes variables de magnitud 2 o 3 para la siguiente etapa.'}]";
                    return Util.GetDataJson(vacia);
                }
            }
            catch
            {
                String vacia = "[{'msg':'error'}]";
                return Util.GetDataJson(vacia);
            }



        }


        /// <summary>
        /// Obtiene los datos correspondientes retornados por el metodo Getvarsranking
        /// </summary>
        /// <param name="id">Id del alumno</param>
        /// <param name="idSimulador">Id del simulador</param>
        /// <param name="grupo">Id del grupo</param>
        /// <param name="pasoId">Id del paso en el que se encuentra el usuario</param>
        /// <returns>Lista de las variables correspondientes al paso. En caso de error 500</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("getResumenvars")]
        public IList<VarsDataJsonDto> GetResumenVars(string id, int idSimulador, string grupo, int pasoId)
        {

            DatosUserDto model = _genericBl.ExistUser(idSimulador, id, grupo, false);


            //Si no existe es por que el alumno no ha pasado por lo menos la parte de ingreso de preguntas
            if (model.DatosVarsJson == null) return null;


            //Los retorna como una lista tipo preguntas
            IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);

            //Si la longitud de las variables es mayor a cero es por que este alumno tiene la estructura con las preguntas
            if (listVars.Any(c => Convert.ToUInt32(c.Ranking) != 0))
            {
                //Selecciona solo las que tienen ranking
                List<VarsDataJsonDto> selectVars = listVars.Where(c => Convert.ToUInt32(c.Ranking) != 0).ToList();
                //ordenamiento para mostrar las variables seleccionadas
                selectVars.Sort((x, y) => Convert.ToInt32(x.Ranking).CompareTo(Convert.ToInt32(y.Ranking)));
                String jsonVarsRank = Util.SetDataToJson(selectVars);
                IList<VarsDataJsonDto> varsAns = Util.GetDataJson(jsonVarsRank);
                foreach (VarsDataJsonDto items in varsAns)
                {
                    items.Factor = Util.SelectFactor(items.Factor);
                    items.Dofa = Util.SelectDofa(items.Dofa);
                    items.Magnitud = Util.SelectMagnitud(items.Magnitud);
                }

                //Posiciona al alumno en el paso indicado.
                model.PasoId = pasoId;
                _prospectivaBl.ActualizarPaso(model);

                return varsAns;
            }

            return null;
        }
        

        /// <summary>
        /// Abtiene las variables que corresponden a la zona de poder y conflicto.
        /// </summary>
        /// <param name="alumno">Id del alumno</param>
        /// <param name="simulador">Id del simulador</param>
        /// <param name="grupo">Id del grupo</param>
        /// <returns>Lista de las variables de la zona de poder y conflicto</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("zonapoderconflicto")]
        public IHttpActionResult ZonaPoderConflicto(string alumno, int simulador, string grupo)
        {
            try
            {
                IList<VarsDataJsonDto> variables = GetResumenVars(alumno, simulador, grupo, 6);

                //LISTA DE LA ZONA PODER Y CONFLICTO
                List<VarsDataJsonDto> listPoder = new List<VarsDataJsonDto>();
                List<VarsDataJsonDto> listConflicto = new List<VarsDataJsonDto>();

                var maxInfluencia = variables.First(x => x.TotalInflu == variables.Max(v => Convert.ToInt32(v.TotalInflu)).ToString());

                var maxDependencia = variables.First(x => x.TotalDep == variables.Max(v => Convert.ToInt32(v.TotalDep)).ToString());

                int maxIntInfluencia = Convert.ToInt32(maxInfluencia.TotalInflu);
                int maxIntDependernecia = Convert.ToInt32(maxDependencia.TotalDep);

                foreach(VarsDataJsonDto item in variables)
                {
                    if (EsConflicto(item, maxIntInfluencia, maxIntDependernecia))
                    {
                        listConflicto.Add(new VarsDataJsonDto
                        { IdVar = item.IdVar, NomVar = item.NomVar, Factor = item.Factor, Descript = item.Descript, Dofa = item.Dofa, Magnitud = item.Magnitud, Indicador = item.Indicador, TotalDep = item.TotalDep, TotalInflu = item.TotalInflu, Ranking = item.Ranking });
                    }
                    if(EsPoder(item, maxIntInfluencia, maxIntDependernecia))
                    {
                        listPoder.Add(new VarsDataJsonDto
                        { IdVar = item.IdVar, NomVar = item.NomVar, Factor = item.Factor, Descript = item.Descript, Dofa = item.Dofa, Magnitud = item.Magnitud, Indicador = item.Indicador, TotalDep = item.TotalDep, TotalInflu = item.TotalInflu, Ranking = item.Ranking });
                    }

                }
                DatosUserDto modelPaso = _genericBl.ExistUser(simulador, alumno, grupo, false);
                modelPaso.PasoId = 6;
                _prospectivaBl.ActualizarPaso(modelPaso);

                return Ok(new ListPoderConflictoDto { ZonaPoder = listPoder, ZonaConflicto = listConflicto });
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }

            
        }


        /// <summary>
        /// Obtiene las variables que son de zona de poder con las respectivas 3 hipotesis de dependencia baja.
        /// </summary>
        /// <param name="alumno">Id del alumno</param>
        /// <param name="simulador">id del simulador</param>
        /// <param name="grupo">id del grupo</param>
        /// <returns>Lista de las variables altamente influyentes y que poseen hipotesis de dependencia baja</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("matrizhipotesisdepbaja")]
        public IHttpActionResult MatrizHipotesisDepBaja(string alumno, int simulador, string grupo)
        {
            try
            {
                IList<VarsDataJsonDto> variables = GetResumenVars(alumno, simulador, grupo, 7);
                //VARIABLES QUE PERTENECEN A LA ZONA DE PODER (ALTA INFLUENCIA)
                
                List<VarsDataJsonDto> listPoder = new List<VarsDataJsonDto>();

                //VARIABLE CON MAXIMA INFLUENCIA
                int maxInfluencia = Convert.ToInt32(variables.First(x => x.TotalInflu == variables.Max(v => Convert.ToInt32(v.TotalInflu)).ToString()).TotalInflu);

                //VARIABLE CON MAXIMA DEPENDENCIA
                int maxDependencia = Convert.ToInt32(variables.First(x => x.TotalDep == variables.Max(v => Convert.ToInt32(v.TotalDep)).ToString()).TotalDep);

                //CICLO PARA SACAR LAS VARIABLES QUE PERTENECEN A LA ZONA DE PODER
                for (int i = 0; i < variables.Count; i++)
                {
                    if (EsPoder(variables[i], maxInfluencia, maxDependencia))
                    {
                        listPoder.Add(new VarsDataJsonDto {
                            IdVar = variables[i].IdVar,
                            NomVar = variables[i].NomVar,
                            HipotDepBaja = variables[i].HipotDepBaja,
                            TotHipDepBaja=variables[i].TotHipDepBaja
                        });
                    }
                }

                //La variable con maxima influencia se debe mostrar obligatoriamente
                VarsDataJsonDto varPoder = variables.First(x => x.TotalInflu == variables.Max(v => Convert.ToInt32(v.TotalInflu)).ToString());

                VarsDataJsonDto varFind = listPoder.Find(v => v.IdVar == varPoder.IdVar);                
                if (varFind == null)
                {
                    listPoder.Add(varPoder);
                }
                DatosUserDto modelPaso = _genericBl.ExistUser(simulador, alumno, grupo, false);
                modelPaso.PasoId = 7;
                _prospectivaBl.ActualizarPaso(modelPaso);

                return Ok(listPoder);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }
                

        /// <summary>
        /// Obtiene las variables que son de zona de conflicto con las respectivas hipotesis de dependencia alta
        /// </summary>
        /// <param name="alumno">Id del alumno</param>
        /// <param name="simulador">Id del simulador</param>
        /// <param name="grupo">Id del grupo</param>
        /// <returns>Las variables altamente dependientes y sus respectivas hipotesis de dependencia alta</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("matrizhipotesisdepalta")]        
        public IHttpActionResult MatrizHipotesisDepAlta(string alumno, int simulador, string grupo)
        {
            try
            {
                IList<VarsDataJsonDto> variables = GetResumenVars(alumno, simulador, grupo, 8);
                DatosUserDto modelR = new DatosUserDto { IdentAlumno = alumno, SimuladorId = simulador, Grupo = grupo };

                ListVarsDependenciaAltaDto list = VarsZonaConflicto(variables, modelR);
                DatosUserDto modelPaso = _genericBl.ExistUser(simulador, alumno, grupo, false);
                modelPaso.PasoId = 8;
                _prospectivaBl.ActualizarPaso(modelPaso);

                return Ok(list);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }

        /// <summary>
        /// Metodo para obtener los escenarios generados por el usuario y poder guardarlos
        /// </summary>
        /// <param name="alumno">identificador del estudiante</param>
        /// <param name="simulador">id del simulador</param>
        /// <param name="grupo">id del grupo</param>
        /// <returns>Lista de escenarios</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("selectrutasestudiante")]
        public IList<EscenariosMeta> SelectRutasEstudiante(string alumno, int simulador, string grupo)
        {
            List<EscenariosMeta> listEscenarios = new List<EscenariosMeta>();

            DatosUserDto model = _genericBl.ExistUser(simulador, alumno, grupo, false);

            if (model.DatosVarsJson == null) return null;

            //Lo posiciona en el paso No9
            model.PasoId = 9;
            _genericBl.UpdateSimulacion(model);

            IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);

            List<VarsDataJsonDto> listAnalizadas = listVars.Where(c => Convert.ToUInt32(c.Ranking) != 0).ToList();

            List<MatrizHipotesis> lsHip1 = new List<MatrizHipotesis>();
            List<MatrizHipotesis> lsHip2 = new List<MatrizHipotesis>();
            List<MatrizHipotesis> lsHip3 = new List<MatrizHipotesis>();

            List<MatrizHipotesis> lsHipPoder1 = new List<MatrizHipotesis>();
            List<MatrizHipotesis> lsHipPoder2 = new List<MatrizHipotesis>();
            List<MatrizHipotesis> lsHipPoder3 = new List<MatrizHipotesis>();

            int maxInfluencia = Convert.ToInt32(listAnalizadas.First(x => x.TotalInflu == listAnalizadas.Max(v => Convert.ToInt32(v.TotalInflu)).ToString()).TotalInflu);

            //VARIABLE CON MAXIMA DEPENDENCIA
            int maxDependencia = Convert.ToInt32(listAnalizadas.First(x => x.TotalDep == listAnalizadas.Max(v => Convert.ToInt32(v.TotalDep)).ToString()).TotalDep);
            foreach (VarsDataJsonDto rutas in listAnalizadas)
            {
                //Solo pasan hipotesis de dependencia baja cuando la variable es de poder
                if (rutas.VarPoder == true || EsPoder(rutas, maxInfluencia, maxDependencia))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        MatrizHipotesis lm1_1 = new MatrizHipotesis(); //Primera Hipotesis
                        MatrizHipotesis lm1_2 = new MatrizHipotesis(); // Segunda Hipotesis
                        MatrizHipotesis lm1_3 = new MatrizHipotesis(); //Tercera Hipotesis

                        lm1_1.Valor = rutas.HipotDepBaja[i].Valor;
                        lm1_1.Hipotesis = rutas.HipotDepBaja[i].Hipotesis;
                        lm1_1.VariableId = rutas.IdVar;

                        lsHip1.Add(lm1_1);

                        lm1_2.Valor = rutas.HipotDepBaja[i].Valor;
                        lm1_2.Hipotesis = rutas.HipotDepBaja[i].Hipotesis;
                        lm1_2.VariableId = rutas.IdVar;

                        lsHip2.Add(lm1_2);

                        lm1_3.Valor = rutas.HipotDepBaja[i].Valor;
                        lm1_3.Hipotesis = rutas.HipotDepBaja[i].Hipotesis;
                        lm1_3.VariableId = rutas.IdVar;

                        lsHip3.Add(lm1_3);
                    }
                    //Guarda en la lista Poder las variables que son de poder, para asi ubicarlas primero en las rutas.
                    MatrizHipotesis lsHipPoder1_1 = new MatrizHipotesis(); //Primera Hipotesis
                    lsHipPoder1_1.Valor = rutas.HipotDepBaja[0].Valor;
                    lsHipPoder1_1.Hipotesis = rutas.HipotDepBaja[0].Hipotesis;
                    lsHipPoder1_1.VariableId = rutas.IdVar;

                    lsHipPoder1.Add(lsHipPoder1_1);

                    MatrizHipotesis lsHipPoder1_2 = new MatrizHipotesis(); // Segunda Hipotesis
                    lsHipPoder1_2.Valor = rutas.HipotDepBaja[1].Valor;
                    lsHipPoder1_2.Hipotesis = rutas.HipotDepBaja[1].Hipotesis;
                    lsHipPoder1_2.VariableId = rutas.IdVar;

                    lsHipPoder2.Add(lsHipPoder1_2);

                    MatrizHipotesis lsHipPoder1_3 = new MatrizHipotesis(); //Tercera Hipotesis
                    lsHipPoder1_3.Valor = rutas.HipotDepBaja[2].Valor;
                    lsHipPoder1_3.Hipotesis = rutas.HipotDepBaja[2].Hipotesis;
                    lsHipPoder1_3.VariableId = rutas.IdVar;

                    lsHipPoder3.Add(lsHipPoder1_3);
                }
                //Solo pasan las que tienen IdvarDepende
                else if (rutas.IdVarDepende != 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        MatrizHipotesis lm1_1 = new MatrizHipotesis(); //Primera Hipotesis
                        MatrizHipotesis lm1_2 = new MatrizHipotesis(); // Segunda Hipotesis
                        MatrizHipotesis lm1_3 = new MatrizHipotesis(); //Tercera Hipotesis

                        lm1_1.Valor = rutas.HipotDepAlta_1[i].Valor;
                        lm1_1.Hipotesis = rutas.HipotDepAlta_1[i].Hipotesis;
                        lm1_1.VariableId = rutas.IdVar;

                        lsHip1.Add(lm1_1);

                        lm1_2.Valor = rutas.HipotDepAlta_2[i].Valor;
                        lm1_2.Hipotesis = rutas.HipotDepAlta_2[i].Hipotesis;
                        lm1_2.VariableId = rutas.IdVar;

                        lsHip2.Add(lm1_2);

                        lm1_3.Valor = rutas.HipotDepAlta_3[i].Valor;
                        lm1_3.Hipotesis = rutas.HipotDepAlta_3[i].Hipotesis;
                        lm1_3.VariableId = rutas.IdVar;

                        lsHip3.Add(lm1_3);
                    }
                }

            }

            var rutas1 = new List<RutasEscenarioMeta>();
            rutas1.AddRange(GenerarRutas(lsHip1, lsHipPoder1));
            rutas1.AddRange(GenerarRutas(lsHip2, lsHipPoder2));
            rutas1.AddRange(GenerarRutas(lsHip3, lsHipPoder3));

            rutas1.Sort((x, y) => Convert.ToInt32(y.Probabilidad).CompareTo(Convert.ToInt32(x.Probabilidad)));

            List<List<RutasEscenarioMeta>> list = rutas1.Select((x, i) => new { Index = i, Value = x })
                  .GroupBy(x => x.Index / 10)
                  .Select(x => x.Select(v => v.Value).ToList())
                  .ToList();


            List<RutasEscenarioMeta> listTop10 = list.First();

            for (int i = 0; i < listTop10.Count; i++)
            {
                EscenariosMeta escena = new EscenariosMeta();
                escena.Escenario = i + 1;
                escena.Probabilidad = Math.Round(listTop10[i].Probabilidad, 2).ToString() + "%";
                for (int j = 0; j < listTop10[i].Hipotesis.Count; j++)
                {
                    listTop10[i].Hipotesis[j].Hipotesis = listTop10[i].Hipotesis[j].Hipotesis.Replace("#", " número ");
                    listTop10[i].Hipotesis[j].Hipotesis = listTop10[i].Hipotesis[j].Hipotesis.Replace("-", " ");

                    string nomvar = listAnalizadas.Find(v => v.IdVar == listTop10[i].Hipotesis[j].VariableId).NomVar.Replace("\n", "");
                    nomvar = nomvar.Replace('-', ' ');
                    nomvar = nomvar.Replace('#', ' ');
                    string var = j == (listTop10[i].Hipotesis.Count - 1) ? "" : "\n#";
                    escena.Hipotesis = escena.Hipotesis + nomvar + " - " + listTop10[i].Hipotesis[j].Hipotesis + var;
                    escena.IdVariables = escena.IdVariables + listTop10[i].Hipotesis[j].VariableId + "/";
                }
                listEscenarios.Add(escena);
            }

            return listEscenarios;
        }

        /// <summary>
        /// Metodo para obtener el escenario meta y posteriormente realizar el plan de accion.
        /// </summary>
        /// <param name="alumno">Id del alumno</param>
        /// <param name="simulador">Id del simulador</param>
        /// <param name="grupo">Id del grupo</param>
        /// <returns>Rutas finales (escenario meta)</returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("getescenariometa")]
        public IHttpActionResult GetEscenarioMeta(string alumno, int simulador, string grupo)
        {
            try
            {
                DatosUserDto model = _genericBl.ExistUser(simulador, alumno, grupo, false);
                //Si no existe es por que el alumno no ha pasado por lo menos la parte de ingreso de preguntas
                if (model.DatosVarsJson == null) return null;

                //Lo posiciona en el paso No10
                model.PasoId = 10;
                _genericBl.UpdateSimulacion(model);

                IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);

                RutasFinales rutasMeta = new RutasFinales { Hipotesis = new List<RutasDto>() };

                //Obtener las hipotesis del escenario meta seleccionado y posteriormente asignarle valor 
                EscenariosMeta infoEscenario = listVars.First(e => e.EscenarioMeta != null).EscenarioMeta;
                string[] ids = infoEscenario.IdVariables.Split('/');
                string[] hip = infoEscenario.Hipotesis.Split('#');
                for (int i = 0; i < hip.Length; i++)
                {
                    if (hip[i] != "")
                    {
                        VarsDataJsonDto _VarJson = listVars.First(e => e.IdVar == Convert.ToInt32(ids[i]));
                        //dependencias
                        string[] selc = hip[i].Split('-');
                        RutasDto rutasDto = new RutasDto { Hipotesis = selc[1].Substring(1), Nombre = _VarJson.NomVar, VariableId = _VarJson.IdVar };
                        rutasMeta.Hipotesis.Add(rutasDto);
                    }
                }
                rutasMeta.Probabilidad = infoEscenario.Probabilidad;

                return Ok(rutasMeta);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }        

        [HttpGet]
        [Route("getpaso")]
        public PasoDto GetPaso(int paso, int idSimulador, string id, string grupo)
        {
            try
            {
                var model = _genericBl.GetPaso(paso, idSimulador);
                var modelR = _genericBl.ExistUser(idSimulador, id, grupo, false);
                if (modelR.DatosVarsJson != null)
                {
                    IList<VarsDataJsonDto> listVars = Util.GetDataJson(modelR.DatosVarsJson);
                    if (listVars[0].UltimoPaso == null)
                    {
                        listVars[0].UltimoPaso = new List<int>();
                    }
                    int exitsVisto = listVars[0].UltimoPaso.FindLastIndex(f => f == model.Paso);
                    model.Visto = exitsVisto != -1;
                    if (!model.Visto)
                    {
                        listVars[0].UltimoPaso.Add(model.Paso);
                        modelR.DatosVarsJson = Util.SetDataToJson(listVars);
                        _genericBl.UpdateSimulacion(modelR);               
                    }                    
                }
                return model;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }



        /// <summary>
        /// Metodo que guarda una variable a medida que el estudiante va ingresando
        /// </summary>
        /// <param name="entity">Una variable</param>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("addsimulation")]
        public object AddSimulation(VarsDataJsonDto entity)
        {
            try
            {
                var model = _genericBl.ExistUser(entity.Simulador, entity.Alumno, entity.Grupo, false);
                if (model.DatosVarsJson == null)
                {

                    DatosUserDto modelo = new DatosUserDto();
                    //trae el formulario por defecto
                    EstructJsonDto struc = _genericBl.JsonByIdSimulator(entity.Simulador);

                    IList<VarsDataJsonDto> vars = Util.GetDataJson(struc.JsonData);

                    // Si no existe en el json la estructura VarsDataJsonDto
                    if (!vars.Any(c => false))
                    {
                        //Obtengo el primer registro y por aqui añado en la primera variable
                        VarsDataJsonDto navigation = vars.FirstOrDefault();
                        if (navigation != null)
                        {
                            navigation.IdVar = 1;
                            navigation.Alumno = entity.Alumno;
                            navigation.Grupo = entity.Grupo;
                            navigation.Simulador = entity.Simulador;
                            navigation.NomVar = entity.NomVar;
                            navigation.Factor = entity.Factor;
                            navigation.Descript = entity.Descript;
                            navigation.Dofa = entity.Dofa;
                            navigation.Magnitud = entity.Magnitud;
                            navigation.Indicador = entity.Indicador;
                        }
                        //convierto el modelo a json
                        string jsonVars = struc.JsonData = Util.SetDataToJson(vars);

                        //almaceno la estructura en defecto y ademas esta la variable junto a sus datos
                        modelo.IdentAlumno = entity.Alumno;
                        modelo.DatosVarsJson = jsonVars;
                        modelo.Grupo = entity.Grupo;
                        modelo.PasoId = 1;
                        modelo.SimuladorId = entity.Simulador;

                        _prospectivaBl.InsertarVariables(modelo);

                        return Json("La variable ha sido guardada exitosamente");

                    }
                }
                else if (model.DatosVarsJson != null)
                {

                    IList<VarsDataJsonDto> listModelWeb = Util.GetDataJson(model.DatosVarsJson) ?? new List<VarsDataJsonDto>();
                    // Si el nombre de la variable esta en el modelo retorna al front
                    if (listModelWeb.Any(x => x.NomVar.ToLower() == entity.NomVar.ToLower()))
                    {
                        return Json("Ya se encuentra registrada esta variable");
                    }
                    int number = listModelWeb.Max(x => (int?)x.IdVar) ?? 0;
                    if (number == 30)
                    {
                        return Json("Ya has identificado las treinta tendencias que afectarán a tu negocio en el futuro, ahora en la siguiente etapa debes identificar las diez tendencias clave que definirán tu planeación estratégica.");
                    }
                    entity.IdVar = number == 0 ? 1 : number + 1;
                    listModelWeb.Add(entity);
                    model.DatosVarsJson = Util.SetDataToJson(listModelWeb);
                }

                _prospectivaBl.InsertarVariables(model);

                if (entity.IdVar == 30)
                {
                    return Json("Ya has identificado las treinta tendencias que afectarán a tu negocio en el futuro, ahora en la siguiente etapa debes identificar las diez tendencias clave que definirán tu planeación estratégica.");
                }


                //si todo sale bien returna success
                return Json("La variable ha sido guardada exitosamente");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Metodo que actualiza el dofa a partir de el modelo DATOS USUARIO DTO
        /// </summary>
        /// <param name="entity">recibe parametros: identAlumno o id usuario, simulador y grupo para poder actualizar, retorna un success al modificar</param>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("updatesimulation")]
        public object UpdateSimulation(VarsDataJsonDto entity)
        {
            try
            {

                var modelR = _genericBl.ExistUser(entity.Simulador, entity.Alumno, entity.Grupo, false);

                if (modelR.DatosVarsJson == null) return null;

                IList<VarsDataJsonDto> listVars = Util.GetDataJson(modelR.DatosVarsJson);
                if (listVars.Any(x => x.NomVar.ToLower() == entity.NomVar.ToLower() && x.IdVar != entity.IdVar))
                {
                    return Json("Ya se encuentra registrada esta variable");
                }
                if (listVars.Any(x => x.IdVar == entity.IdVar))
                {

                    VarsDataJsonDto vars = listVars.First(x => x.IdVar == entity.IdVar);

                    vars.NomVar = entity.NomVar;
                    vars.Dofa = entity.Dofa;
                    vars.Factor = entity.Factor;
                    vars.Descript = entity.Descript;
                    vars.Magnitud = entity.Magnitud;
                    vars.Ranking = "0";
                    vars.Indicador = entity.Indicador;
                    vars.Dependencia = null;
                    vars.Influendencia = null;
                    vars.ValorInfludencia = null;
                    vars.TotalDep = null;
                    vars.TotalInflu = null;

                    List<VarsDataJsonDto> listRankings = listVars.Where(s => s.Dependencia != null).ToList();

                    List<VarsDataJsonDto> listInfluencia = listVars.Where(s => s.Influendencia != null).ToList();

                    string vIdVar = entity.IdVar.ToString();

                    for (int i = 0; i < listRankings.Count(); i++)
                    {

                        for (int j = 0; j < listRankings[i].Dependencia.Count(); j++)
                        {
                            string[] numeros = listRankings[i].Dependencia[j].Posicion.Split('-');
                            if (numeros[0] == vIdVar || numeros[1] == vIdVar)
                            {
                                var index = listVars.IndexOf(listRankings[i]);
                                int rest = Convert.ToInt32(listVars[index].TotalDep) - Convert.ToInt32(listRankings[i].Dependencia[j].Valor);
                                listVars[index].TotalDep = rest.ToString();
                                listVars[index].Dependencia.RemoveAt(j);
                            }
                        }
                    }

                    for (int i = 0; i < listInfluencia.Count(); i++)
                    {

                        for (int j = 0; j < listInfluencia[i].Influendencia.Count(); j++)
                        {
                            string[] numeros = listInfluencia[i].Influendencia[j].Posicion.Split('-');
                            if (numeros[0] == vIdVar || numeros[1] == vIdVar)
                            {
                                var index = listVars.IndexOf(listInfluencia[i]);
                                int rest = Convert.ToInt32(listVars[index].TotalInflu) - Convert.ToInt32(listInfluencia[i].Influendencia[j].Valor);
                                listVars[index].TotalInflu = rest.ToString();
                                listVars[index].Influendencia.RemoveAt(j);
                            }
                        }
                    }


                    modelR.DatosVarsJson = Util.SetDataToJson(listVars);
                    _genericBl.UpdateSimulacion(modelR);

                    return Json("La variable ha sido modificada exitosamente");
                }
                return Json("No se realizaron actualizaciones");
            }
            catch
            {
                return Json("Error");
            }
        }

        /// <summary>
        /// Metodo para eliminar una variable y su respectiva informacion
        /// </summary>
        /// <param name="entity">recibe parametros: identAlumno o id usuario, simulador y grupo para poder actualizar, retorna un success al eliminar</param>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpDelete]
        [Route("deletesimulation")]
        public object DeleteSimulation(VarsDataJsonDto entity)
        {
            try
            {
                var model = _genericBl.ExistUser(entity.Simulador, entity.Alumno, entity.Grupo, false);
                if (model.DatosVarsJson == null) return null;
                IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);
                if (listVars.Any(x => x.IdVar == entity.IdVar))
                {
                    listVars.Remove(listVars.First(x => x.IdVar == entity.IdVar));
                    model.DatosVarsJson = Util.SetDataToJson(listVars);
                    _genericBl.UpdateSimulacion(model);
                    return Json("Success");
                }
                return Json("No Eliminado");
            }
            catch
            {
                return Json("Error");
            }
        }


        /// <summary>
        /// Metodo que recibe la lista de variables y realiza el registro de las 10 top
        /// </summary>
        /// <param name="entity">Lista de variables</param>
        /// <returns>Mensaje indicando si ya se rankearon 10 variables, null: si hubo un error</returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("updatevarsranking")]
        public object UpdateVarsRanking(List<VarsDataJsonDto> entity)
        {
            int varsRank = 0;
            for (int j=0; j<entity.Count; j++)
            {
                VarsDataJsonDto model = entity[j];
                var existModel = _genericBl.ExistUser(model.Simulador, model.Alumno, model.Grupo, false);
                if (existModel.DatosVarsJson == null)
                {
                    return null;
                }
                IList<VarsDataJsonDto> listVars = Util.GetDataJson(existModel.DatosVarsJson);

                VarsDataJsonDto var = listVars.First(x => x.IdVar == model.IdVar);

                if (var.Ranking != model.Check)
                {
                    var.Ranking = model.Check;
                    varsRank = listVars.Count(x => Convert.ToInt32(x.Ranking) > 0);
                    //VARIABLE A LA QUE SE LE MODIFICO LAS CASILLAS DE RANKING, DEBEN PONERSE DESDE 0;
                    List<VarsDataJsonDto> modelRanking = listVars.Where(s => s.Ranking != null).ToList();
                    modelRanking.ForEach(c =>
                    {
                        c.Dependencia = null; c.Influendencia = null; c.ValorInfludencia = null; c.TotalDep = null; c.TotalInflu = null; ;
                    });

                    existModel.DatosVarsJson = Util.SetDataToJson(listVars);

                    //Lo posiciona en el paso No2
                    existModel.PasoId = 2;
                    _genericBl.UpdateSimulacion(existModel);
                }
            }
            return Json(varsRank >= 10 ? "Ya has rankeado 10 variables, ahora puedes ir a la siguiente etapa." : "No se han realizado cambios.");
        }

        /// <summary>
        /// Metodo que se encarga de guardar la matriz de dependencias e influencias
        /// </summary>
        /// <param name="matrizIm">Lista de variables con datos dependientes e independientes</param>
        /// <returns>1: si se guardaron correctamente, null: si hubo un error</returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("addmatrizimpactos")]
        public object AddMatrizImpactos(List<VarsDataJsonDto> matrizIm)
        {
            try
            {
                if (matrizIm != null)
                {

                    var model = _genericBl.ExistUser(matrizIm[0].Simulador, matrizIm[0].Alumno, matrizIm[0].Grupo, false);
                    foreach (var matriz in matrizIm)
                    {
                        if (model.DatosVarsJson == null) return null;

                        model.PasoId = 4;
                      
                        IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);

                        if (listVars.Any(x => x.IdVar.Equals(matriz.IdVar)))
                        {
                            VarsDataJsonDto varsIdVars = listVars.First(x => x.IdVar == matriz.IdVar);
                            //Si los datos de la matriz son modificados, para esto debe limpiar todo, ya que si no se van acumulando los datos dependientes e influenciadores
                            varsIdVars.HipotDepBaja = null;
                            varsIdVars.TotHipDepBaja = 0;
                            varsIdVars.HipotDepAlta_1 = null;
                            varsIdVars.HipotDepAlta_2 = null;
                            varsIdVars.HipotDepAlta_3 = null;
                            varsIdVars.TotHipDepAlta = 0;
                            varsIdVars.EscenarioMeta = null;
                            varsIdVars.VarPoder = false; 
                            varsIdVars.IdVarDepende = 0;
                            varsIdVars.VarPoder = false; 

                            List<MatrizDeImpactos> valorDepend = varsIdVars.Dependencia;
                            List<MatrizDeImpactos> updateDepend = new List<MatrizDeImpactos>();

                            List<MatrizDeImpactos> valorInlfuen = varsIdVars.Influendencia;
                            List<MatrizDeImpactos> updateInlfuen = new List<MatrizDeImpactos>();

                            if (matriz.IdentDiagonal == 0)
                            {
                                //Si la lista de dependencia es null debe ir a la parte else a realizar el guardado inicial y crear la lista de 0,
                                if (valorDepend != null)
                                {
                                    updateDepend = valorDepend;
                                    if (!updateDepend.Any(x => x.Posicion.Equals(matriz.ValorDependencia.Posicion)))
                                    {
                                        updateDepend.Add(matriz.ValorDependencia);
                                    }
                                    else
                                    {
                                        //SI LOS VALORES LLEGAN A SER MODIFICADOS EN LA MATRIZ SE ACTUALIZAN
                                        foreach (var v in updateDepend)
                                        {
                                            if (v.Posicion == matriz.ValorDependencia.Posicion)
                                            {
                                                v.Valor = matriz.ValorDependencia.Valor;
                                            }
                                        }
                                    }
                                }
                                // Aqui es donde ya se guarda
                                else
                                {
                                    updateDepend.Add(new MatrizDeImpactos { Posicion = matriz.ValorDependencia.Posicion, Valor = matriz.ValorDependencia.Valor });
                                }
                                varsIdVars.TotalDep = matriz.TotalDep;
                                varsIdVars.Dependencia = updateDepend;
                                model.DatosVarsJson = Util.SetDataToJson(listVars);
                                _genericBl.UpdateSimulacion(model);
                            }
                            else if (matriz.IdentDiagonal == 1)
                            {

                                if (valorInlfuen != null)
                                {
                                    updateInlfuen = valorInlfuen;
                                    if (!updateInlfuen.Any(x => x.Posicion.Equals(matriz.ValorInfludencia.Posicion)))
                                    {
                                        updateInlfuen.Add(matriz.ValorInfludencia);
                                    }
                                    else
                                    {
                                        foreach (var v in updateInlfuen)
                                        {
                                            if (v.Posicion == matriz.ValorInfludencia.Posicion)
                                            {
                                                v.Valor = matriz.ValorInfludencia.Valor;
                                                v.IdVarDep = matriz.ValorInfludencia.IdVarDep;
                                                v.TotalVarDep = matriz.ValorInfludencia.TotalVarDep;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    updateInlfuen.Add(new MatrizDeImpactos { Posicion = matriz.ValorInfludencia.Posicion, Valor = matriz.ValorInfludencia.Valor, IdVarDep=matriz.ValorInfludencia.IdVarDep, TotalVarDep = matriz.ValorInfludencia.TotalVarDep });
                                }
                                varsIdVars.TotalInflu = matriz.TotalInflu;

                                varsIdVars.Influendencia = updateInlfuen;
                                model.DatosVarsJson = Util.SetDataToJson(listVars);
                                _genericBl.UpdateSimulacion(model);
                            }
                        }
                    }

                    return Ok(200);
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// Obtiene los datos necesarios para poder generar el reporte MicMac
        /// </summary>
        /// <param name="model">Modelo con datos del Alumno, Grupo y Simulador </param>
        /// <returns>Lista de variables con la respectiva dependencia e influencia y nombre de variable.</returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("reportmicmac")]
        public IHttpActionResult ReportMicMac(VarsDataJsonDto model)
        {
            try
            {
                IList<VarsDataJsonDto> variables = GetResumenVars(model.Alumno, model.Simulador, model.Grupo, 5);
                string[][] parametros = new string[variables.Count][];

                for (int i = 0; i < variables.Count; i++)
                {
                    string[] ob = { 
                              variables[i].TotalDep,
                              variables[i].TotalInflu,
                              "7",
                              variables[i].NomVar};
                    parametros[i] = ob;

                }
                return Ok(parametros);
            }

            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }

        /// <summary>
        /// Metodo que se encarga de guardar las hipotesis de dependencia baja
        /// </summary>
        /// <param name="modelHip">Lista de Hipotesis de Dependencia Baja que pertenece a una variable en particular</param>
        /// <returns>1: si se guardaron correctamente, null: si hubo un error</returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("addhipdepbaja")]
        public object AddHipDepBaja(VarsDataJsonDto modelHip)
        {
            try
            { 
            if(modelHip != null)
            {
                var model = _genericBl.ExistUser(modelHip.Simulador, modelHip.Alumno, modelHip.Grupo, false);
                if (model.DatosVarsJson == null) return null;
                    
                    IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);
                    // LISTA PARA GUARDAR LAS HIPOTESIS DE LA VARIABLE QUE PERTENECEN A LA MATRIZ DE DEPENDENCIA BAJA
                    List<MatrizHipotesis> upDateHipDepBaja = new List<MatrizHipotesis>();

                if (listVars.Any(x => x.IdVar.Equals(modelHip.IdVar)))
                {
                    VarsDataJsonDto varsIdVars = listVars.First(x => x.IdVar == modelHip.IdVar);


                    List<MatrizHipotesis> upHipotesis = varsIdVars.HipotDepBaja;

                        // Si la lista HIpotesis es diferente a Null quiere decir que entonces se va a hacer un Update o actualizacion de datos, en caso contrario se va a realizar un Insert o guardado de datos
                        if (upHipotesis != null)
                        {
                            upDateHipDepBaja = upHipotesis;
                            upDateHipDepBaja = modelHip.HipotDepBaja;
                        }
                        else
                        {
                            List<MatrizHipotesis> listHip = modelHip.HipotDepBaja;
                            foreach (MatrizHipotesis m in listHip)
                            {
                                upDateHipDepBaja.Add(new MatrizHipotesis
                                {
                                    Hipotesis = m.Hipotesis,
                                    Valor = m.Valor
                                });
                            }
                        }
                        varsIdVars.TotHipDepBaja = modelHip.TotHipDepBaja;
                    varsIdVars.HipotDepBaja = upDateHipDepBaja;
                    model.PasoId = 7;
                        model.DatosVarsJson = Util.SetDataToJson(listVars);
                _genericBl.UpdateSimulacion(model);

                return Ok(1);
                }
            }
                return null;
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }


        /// <summary>
        /// Metodo que se encarga de guardar la matriz de Hipotesis de Dependencia Alta
        /// </summary>
        /// <param name="modelHipAlt">Lista de Hipotesis de Dependencia Alta que pertenece a una variable en particular</param>
        /// <returns>1: si se guardaron correctamente, null: si hubo un error</returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("addhipdepalta")]
        public object AddHipDepAlta(VarsDataJsonDto modelHipAlt)
        {
            if (modelHipAlt != null)
            {

                var model = _genericBl.ExistUser(modelHipAlt.Simulador, modelHipAlt.Alumno, modelHipAlt.Grupo, false);
                if (model.DatosVarsJson == null) return null;

                IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);

                if (listVars.Any(x => x.IdVar.Equals(modelHipAlt.IdVar)))
                {
                    VarsDataJsonDto varsIdVars = listVars.First(x => x.IdVar == modelHipAlt.IdVar);


                    List<MatrizHipotesis> upCategoria_1 = varsIdVars.HipotDepAlta_1;
                    List<MatrizHipotesis> upDateHipDepAlta_1 = new List<MatrizHipotesis>();


                    List<MatrizHipotesis> upCategoria_2 = varsIdVars.HipotDepAlta_2;
                    List<MatrizHipotesis> upDateHipDepAlta_2 = new List<MatrizHipotesis>();

                    List<MatrizHipotesis> upCategoria_3 = varsIdVars.HipotDepAlta_3;
                    List<MatrizHipotesis> upDateHipDepAlta_3 = new List<MatrizHipotesis>();


                    if (modelHipAlt.IdentDiagonal == 0)
                    {
                        // Si la lista HipotDepAlta_1 es diferente a Null quiere decir que entonces se va a hacer un Update o actualizacion de datos, en caso contrario se va a realizar un Insert o guardado de datos
                        if (upCategoria_1 != null)
                        {
                            upDateHipDepAlta_1 = upCategoria_1;
                            upDateHipDepAlta_1 = modelHipAlt.HipotDepAlta_1;
                        }
                        else
                        {
                            List<MatrizHipotesis> listModHip_1 = modelHipAlt.HipotDepAlta_1;
                            foreach (MatrizHipotesis m in listModHip_1)
                            {
                                upDateHipDepAlta_1.Add(new MatrizHipotesis
                                {
                                    Hipotesis = m.Hipotesis,
                                    Valor = m.Valor
                                });
                            }
                        }
                        varsIdVars.TotHipDepAlta = modelHipAlt.TotHipDepAlta;
                        varsIdVars.HipotDepAlta_1 = upDateHipDepAlta_1;
                        model.DatosVarsJson = Util.SetDataToJson(listVars);
                        model.PasoId = 8;
                        _genericBl.UpdateSimulacion(model);

                        return Ok(1);
                        
                    }
                    else if (modelHipAlt.IdentDiagonal == 1)
                    {

                        // Si la lista HipotDepAlta_2 es diferente a Null quiere decir que entonces se va a hacer un Update o actualizacion de datos, en caso contrario se va a realizar un Insert o guardado de datos
                        if (upCategoria_2 != null)
                        {
                            upDateHipDepAlta_2 = upCategoria_2;
                            upDateHipDepAlta_2 = modelHipAlt.HipotDepAlta_2;
                        }
                        else
                        {
                            List<MatrizHipotesis> listModHip_2 = modelHipAlt.HipotDepAlta_2;
                            foreach (MatrizHipotesis m in listModHip_2)
                            {
                                upDateHipDepAlta_2.Add(new MatrizHipotesis
                                {
                                    Hipotesis = m.Hipotesis,
                                    Valor = m.Valor
                                });
                            }
                        }
                        varsIdVars.TotHipDepAlta = modelHipAlt.TotHipDepAlta;
                        varsIdVars.HipotDepAlta_2 = upDateHipDepAlta_2;
                        model.DatosVarsJson = Util.SetDataToJson(listVars);
                        _genericBl.UpdateSimulacion(model);
                        return Ok(1);
                    }
                    else if (modelHipAlt.IdentDiagonal == 2)
                    {

                        // Si la lista HipotDepAlta_3 es diferente a Null quiere decir que entonces se va a hacer un Update o actualizacion de datos, en caso contrario se va a realizar un Insert o guardado de datos
                        if (upCategoria_3 != null)
                        {
                            List<MatrizHipotesis> listModHip_3 = modelHipAlt.HipotDepAlta_3;
                            upDateHipDepAlta_3 = listModHip_3;
                        }
                        else
                        {
                            List<MatrizHipotesis> listModHip_3 = modelHipAlt.HipotDepAlta_3;
                            foreach (MatrizHipotesis m in listModHip_3)
                            {
                                upDateHipDepAlta_3.Add(new MatrizHipotesis
                                {
                                    Hipotesis = m.Hipotesis,
                                    Valor = m.Valor
                                });
                            }
                        }
                        varsIdVars.TotHipDepAlta = modelHipAlt.TotHipDepAlta;
                        varsIdVars.HipotDepAlta_3 = upDateHipDepAlta_3;
                        model.DatosVarsJson = Util.SetDataToJson(listVars);
                        _genericBl.UpdateSimulacion(model);
                        return Ok(1);
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Metodo que se encarga de guarda el escenario meta y los datos de la variable de poder a la que pertenece las hipotesis
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("saveescenariometa")]
        public IHttpActionResult SaveEscenarioMeta(GuardarEscenariosMeta modelo)
        {
            try
            {
                if (modelo != null)
                {
                    var model = _genericBl.ExistUser(modelo.Simulador, modelo.IdAlumno, modelo.Grupo, false);

                    if (model.DatosVarsJson == null) return null;

                    IList<VarsDataJsonDto> listVars = Util.GetDataJson(model.DatosVarsJson);
                    List<VarsDataJsonDto> listModelsWithEscenarioMeta = listVars.Where(e => e.EscenarioMeta != null).ToList();

                    foreach (VarsDataJsonDto items in listModelsWithEscenarioMeta)
                    {
                        //Inicialmente borra todo por si se eligen nuevos escenarios meta
                        items.EscenarioMeta = null;
                    }

                    string[] ids = modelo.IdVariables.Split('/');
                    int idPoder = Convert.ToInt32(ids[0]);

                    //guardar escenario meta a la variable de poder
                    if (listVars.Any(x => x.IdVar.Equals(idPoder)))
                    {
                        VarsDataJsonDto varsIdPoder = listVars.First(x => x.IdVar == idPoder);
                        varsIdPoder.EscenarioMeta = modelo;

                        model.DatosVarsJson = Util.SetDataToJson(listVars);
                        model.PasoId = 9;
                        _genericBl.UpdateSimulacion(model);
                    }
                        return Ok(1);
                    }
                    else return null;
                
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }


        /// <summary>
        /// Metodo que se encarga de realizar un ajuste en la jugada, eliminando posiciones en las matrices, rehaciendo desde el paso 3 y reiniciando el ranking.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("ajustarsimulation")]
        public IHttpActionResult AjustarSimulation(DatosUserDto model)
        {
            try
            {
                var modelUpdate = _genericBl.ExistUser(model.SimuladorId, model.IdentAlumno, model.Grupo, false);

                if (modelUpdate.DatosVarsJson == null) return null;

                IList<VarsDataJsonDto> listVariables = Util.GetDataJson(modelUpdate.DatosVarsJson);
                
                foreach (VarsDataJsonDto Variables in listVariables)
                {
                    Variables.Ranking = null;
                    Variables.Check = null;
                    Variables.ValorDependencia = null;
                    Variables.Dependencia = null;
                    Variables.ValorInfludencia = null;
                    Variables.Influendencia = null;
                    Variables.TotalDep = null;
                    Variables.TotalInflu = null;
                    Variables.IdentDiagonal = 0;
                    Variables.HipotDepBaja = null;
                    Variables.TotHipDepBaja = 0;
                    Variables.HipotDepAlta_1 = null;
                    Variables.HipotDepAlta_2 = null;
                    Variables.HipotDepAlta_3 = null;
                    Variables.TotHipDepAlta = 0;
                    Variables.EscenarioMeta = null;
                    Variables.VarPoder = false;
                    Variables.IdVarDepende = 0;
                    

                }

                modelUpdate.DatosVarsJson = Util.SetDataToJson(listVariables);

                _genericBl.UpdateSimulacion(modelUpdate);

                return Ok(1);

            }
            catch
            {
                return Json("Error");
            }
        }

        #region METODOS PRIVADOS. 
        /// <summary>
        /// Metodo que se encarga de realizar las rutas de los escenarios, cada ruta se conforma de 12 hipotesis.
        /// </summary>
        /// <param name="listHipotesis">Hipotesis de Dependencia Baja, Hipotesis de Dependencia Alta de la misma clasificación (1,2,3)</param>
        /// <param name="listHipotesisPoder">Hipotesis de Dependencia Baja para variables de poder de la misma clasificación (1,2,3) </param>
        /// <returns>Lista de rutas almacenadas con sus respectiva probabilidad de ocurrir.</returns>
        private List<RutasEscenarioMeta> GenerarRutas(List<MatrizHipotesis> listHipotesis, List<MatrizHipotesis> listHipotesisPoder)
        {
            List<RutasEscenarioMeta> rutas = new List<RutasEscenarioMeta>();
            listHipotesis.Sort((x, y) => Convert.ToInt32(y.Valor).CompareTo(Convert.ToInt32(x.Valor)));
            listHipotesisPoder.Sort((x, y) => Convert.ToInt32(y.Valor).CompareTo(Convert.ToInt32(x.Valor)));

            //Realiza las rutas, de acuerdo a el ranking que se le asigno a cada hipotesis
            for (int i = 0; i < listHipotesisPoder.Count; i++)
            {
                for (int j = 0, total = listHipotesis.Count / 3; j + total < listHipotesis.Count; j++)
                {
                    var ruta = new RutasEscenarioMeta();
                    ruta.Hipotesis = new List<MatrizHipotesis>();
                    ruta.Hipotesis.Add(listHipotesisPoder[i]);
                    float sum = float.Parse(listHipotesisPoder[i].Valor);
                    for (int k = j; k < listHipotesis.Count; k++)
                    {
                        var verificar =
                           ruta.Hipotesis.Find(v => v.VariableId == listHipotesis[k].VariableId);
                        if (verificar == null)
                        {
                            ruta.Hipotesis.Add(listHipotesis[k]);
                            sum = sum + float.Parse(listHipotesis[k].Valor);
                        }
                    }
                    ruta.Probabilidad = (sum / ruta.Hipotesis.Count);
                    rutas.Add(ruta);
                }
            }

            return rutas;
        }

        public List<RutasAnalizar> ListRutasAnalizar(List<MatrizHipotesis> rutas, VarsDataJsonDto varAnalizar)
        {
            List<RutasAnalizar> modelLater = new List<RutasAnalizar>();

            modelLater.Clear();
            foreach (MatrizHipotesis items in rutas)
            {
                int count = modelLater.Count();
                if (count == 0)
                {
                    modelLater.Add(new RutasAnalizar
                    {
                        Idvar = varAnalizar.IdVar,
                        Nomvar = varAnalizar.NomVar,
                        Hipotesis = items.Hipotesis,
                        Valor = items.Valor

                    });
                }

                else if (modelLater.Any(x => Convert.ToInt32(x.Valor) == Convert.ToUInt32(items.Valor)))
                {
                    modelLater.Add(new RutasAnalizar
                    {
                        Idvar = varAnalizar.IdVar,
                        Nomvar = varAnalizar.NomVar,
                        Hipotesis = items.Hipotesis,
                        Valor = items.Valor
                    });
                }

            }
            return modelLater;
        }

        private bool EsConflicto(VarsDataJsonDto vars, int maxInfluencia, int maxDependencia)
        {
            float maxInlfuenAns = Convert.ToSingle(maxInfluencia) / 2;
            float maxDependerAns = (Convert.ToSingle(maxDependencia)) / 2;

            if ((Convert.ToInt32(vars.TotalDep) >= maxDependerAns) & (Convert.ToInt32(vars.TotalInflu) >= maxInlfuenAns))
            {
                return true;
            }

            return false;
        }
        private bool EsPoder(VarsDataJsonDto vars, int maxInfluencia, int maxDependencia)
        {
            float maxInlfuenAns = Convert.ToSingle(maxInfluencia) / 2;
            float maxDependerAns = (Convert.ToSingle(maxDependencia)) / 2;

            if ((Convert.ToInt32(vars.TotalDep) < maxDependerAns) && (Convert.ToInt32(vars.TotalInflu) >= maxInlfuenAns))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Metodo que se encarga de obtener las variables de conflicto,
        /// SELECCIONA solo 9, las demas las oculta.
        /// </summary>
        /// <param name="variables">Lista de variables</param>
        /// <param name="data">Datos del usuario (id, grupo, simulador) </param>
        /// <returns>Lista con las variables de conflicto con datos de: hipotesis de dependencia alta, influencia y dependencia</returns>
        private ListVarsDependenciaAltaDto VarsZonaConflicto(IList<VarsDataJsonDto> variables, DatosUserDto data)
        {
            //Lista de las variables de la zona de conflicto
            List<VarsDataJsonDto> listVarsConflicto = new List<VarsDataJsonDto>();
            //Listas de lasvariables dependientes de las variables de la lista anterior
            List<VarsDataJsonDto> variablesDependientes = new List<VarsDataJsonDto>();
            List<MatrizDeImpactos> ListValoresDependientes = new List<MatrizDeImpactos>();

            List<VarsDataJsonDto> listVarsPoder = new List<VarsDataJsonDto>();

            var model = _genericBl.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);

            if (model.DatosVarsJson == null) return null;

            List<VarsDataJsonDto> modelAll = Util.GetDataJson(model.DatosVarsJson).ToList();

            //VARIABLE CON MAXIMA INFLUENCIA
            int maxInfluencia = Convert.ToInt32(variables.First(x => x.TotalInflu == variables.Max(v => Convert.ToInt32(v.TotalInflu)).ToString()).TotalInflu);

            //VARIABLE CON MAXIMA DEPENDENCIA
            int maxDependencia = Convert.ToInt32(variables.First(x => x.TotalDep == variables.Max(v => Convert.ToInt32(v.TotalDep)).ToString()).TotalDep);

            //Realiza el LINQ para obtener la variable con maxima influencia segun la matriz
            VarsDataJsonDto varPoder = variables.First(x => x.TotalInflu == variables.Max(v => Convert.ToInt32(v.TotalInflu)).ToString());
            int ind = variables.IndexOf(varPoder);
            variables[ind].VarPoder = true;

            //Guarda la marca como variable con poder en el modelo del momento.
            modelAll.Find(v => v.IdVar == varPoder.IdVar).VarPoder = true;

            //FIN DEL LINQ

            //FIRST DE VARIABLES DE CONFLICTO
            for (int i = 0; i < variables.Count; i++)
            {
                if (EsConflicto(variables[i], maxInfluencia, maxDependencia) && (!variables[i].VarPoder))
                {

                    // SELECCIONA SOLO 9
                    // Guarda el get de las variables a las que influye las variables seleccionadas
                    string max = "0";
                    listVarsConflicto.Add(variables[i]);
                    ListValoresDependientes = variables[i].Dependencia;
                    List<MatrizDeImpactos> MaxIgualInflu = new List<MatrizDeImpactos>();
                    int defaultItem = 9 - i;

                    for (int j = 0; j < defaultItem; j++)
                    {
                        if (ListValoresDependientes.Count > defaultItem)
                        {
                            ListValoresDependientes.RemoveAt(defaultItem);
                        }
                    }

                    if (ListValoresDependientes.Count > 0)
                    {
                        max = ListValoresDependientes.Max(v => Convert.ToInt32(v.Valor)).ToString();
                        MaxIgualInflu = ListValoresDependientes.FindAll(d => d.Valor == max);
                    }

                    max = defaultItem == 0 ? "0" : max;

                    // Esta parte solo se realiza en caso de que ninguna variable dependiente sea de magnitud 3, por ende se usa la variable con mayor influencia
                    if (max != "3")
                    {
                        varPoder = variables.First(x => x.TotalInflu == variables.Max(v => Convert.ToInt32(v.TotalInflu)).ToString());
                    }
                    else
                    {
                        // SI HAY MAS DE UNA CON EL VALOR MAXIMO DEBE MIRAR CUAL TIENE MAYOR INFLUENCIA
                        if (MaxIgualInflu.Count > 1)
                        {
                            int variableId = 0;
                            int maxI = 0;
                            listVarsPoder.Clear();
                            for (int k = 0; k < MaxIgualInflu.Count; k++)
                            {
                                string[] index = MaxIgualInflu[k].Posicion.Split('-');
                                VarsDataJsonDto itemVar = variables.First(x => x.IdVar == Convert.ToInt32(index[1]));

                                int maxSearch = Convert.ToInt32(itemVar.TotalInflu);
                                if (maxSearch == maxI)
                                {
                                    itemVar = variables.First(x => x.IdVar == variableId);
                                    listVarsPoder.Add(itemVar);
                                }
                                if (maxSearch > maxI)
                                {
                                    variableId = itemVar.IdVar;
                                    maxI = maxSearch;
                                }
                            }

                            // Selecciona la variable de poder con mayor cantidad de ranking de influencia,
                            // El List Variables de poder sera mayor a 0 solo si existe empate en la influencia
                            if (listVarsPoder.Count > 0)
                            {
                                varPoder = listVarsPoder.FirstOrDefault();
                            }


                            // En caso contrario, se selecciona la variable dependiente con mayor influencia
                            else
                            {
                                varPoder = variables.FirstOrDefault(v => v.IdVar == variableId);
                            }
                        }
                        // Si solo hay una variable con el valor maximo, se selecciona esa
                        else
                        {
                            string[] index = MaxIgualInflu[0].Posicion.Split('-');
                            VarsDataJsonDto variablePoder = variables.First(x => x.IdVar == Convert.ToInt32(index[1]));
                            varPoder = variables.FirstOrDefault(v => v.IdVar == variablePoder.IdVar);
                        }

                        // Si la variable escogida es de conflicto, se toma la variable con maxima influencia
                        if (EsConflicto(varPoder, maxInfluencia, maxDependencia))
                        {
                            varPoder = variables.FirstOrDefault(v => v.IdVar == variables[ind].IdVar);
                        }
                    }

                    //Asocia la variable dependiente a la variable de la zona de conflicto
                    variables[i].IdVarDepende = varPoder.IdVar;

                    variablesDependientes.Add(varPoder);

                    //Guarda la marca como variable dependiente en el modelo del momento.
                    modelAll.Find(v => v.IdVar == variables[i].IdVar).VarPoder = variables[i].VarPoder;
                    modelAll.Find(v => v.IdVar == variables[i].IdVar).IdVarDepende = variables[i].IdVarDepende;
                    modelAll.Find(v => v.IdVar == varPoder.IdVar).VarPoder = true;
                }

            }


            //Guarda el momento e información de las variables
            model.DatosVarsJson = Util.SetDataToJson(modelAll);
            _genericBl.UpdateSimulacion(model);

            return new ListVarsDependenciaAltaDto { HipotesisDepAlta = listVarsConflicto, VariableDependiente = variablesDependientes };
        }

        #endregion

    }

}
