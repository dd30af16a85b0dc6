/*
 * Runs the industrial simulator's server-side flow: loading or seeding a user's simulation JSON,
 * resolving which parameter JSON applies (the group's own record, else the simulator default),
 * assigning a company shared across a subgroup, building per-student round reports and writing
 * round dates. Group parametrization goes through SelectJsonSimulador, which creates the group
 * JSON record when missing so its ids can be reused for the update. SelectEmpresaGrupo relies on
 * SelectDatosSimulacion to load or create the caller's record before the company is stored in it.
 */
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl
{
    public class Industrial1Bl : IIndustrial1Bl
    {
        private readonly GenericDal _genericDal = new GenericDal();

        private readonly IndustrialDal _industrialDal = new IndustrialDal();

        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        private readonly JugadaDal _jugadaDal = new JugadaDal();
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var value = new DatosSimulacionDto();
            // The lookup is scoped by data.Grupal; a new record is seeded through GetEstructJson,
            // so the group's customized JSON is preferred over the simulator default.
            var simulacionIndustrialData = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, data.Grupal);
            value.PrimerInicio = simulacionIndustrialData.DatosVarsJson == null;
            if (simulacionIndustrialData.DatosVarsJson != null)
            {
                value.DatosVarsJson = simulacionIndustrialData.DatosVarsJson;
            }
            else
            {
                data.DatosVarsJson = GetEstructJson(data.Grupo, data.SimuladorId);            
                _genericDal.InsertSimulacion(data);
                simulacionIndustrialData = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, data.Grupal);
                value.DatosVarsJson = data.DatosVarsJson;
            }
            // PrimerInicio is true for a new record, and the id fields come from the lookup made
            // after the insert.
            value.IdSimulacion = simulacionIndustrialData.IdSimulacion;
            value.IdentAlumno = simulacionIndustrialData.IdentAlumno;
            value.PasoId = simulacionIndustrialData.PasoId;
            return value;
        }

        public Industrial1Dto CompararConParametrosOriginales(string IdGrupo, int IdSimulador, Industrial1Dto simulationDto)
        {
            // The reference parameters come from GetEstructJson; when Equals reports a difference
            // they overwrite the submitted ones, and every other field of simulationDto is
            // returned as received.
            var originalData = Util.GetJsonSimuladorIndustrial1(GetEstructJson(IdGrupo, IdSimulador));
            if (!originalData.Parametros.Equals(simulationDto.Parametros))
            {
                simulationDto.Parametros = originalData.Parametros;
            }

            return simulationDto;
        }

        public string GetEstructJson(string idGrupo, int idSimulador)
        {
            // Group-specific JSON wins; the simulator default is read only when the group has no
            // record.
            var jsonGrupo = _genericDal.SelectJsonGrupo(idGrupo, idSimulador, null);
            string estructJsonData;
            if (jsonGrupo == null)
            {
                estructJsonData = _genericDal.SelectJsonByIdSimulator(idSimulador).JsonData;
            }
            else
            {
                estructJsonData = jsonGrupo.JsonData;
            }

            return estructJsonData;
        }

        public void ActualizarSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }

        public void RestaurarADatosIniciales(DatosUserDto user)
        {
            // Resets to the simulator default, not to the group JSON that GetEstructJson would
            // give, so group parametrization is not reapplied here.
            user.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(user.SimuladorId).JsonData;

            _genericDal.UpdateUser(user);
        }

        /// <summary>
        /// Resets a group's parameters to the simulator default; the group JSON record is created
        /// first when missing, because its id is reused.
        /// </summary>
        public void RestaurarParametrizacion(EstructuJsonGrupoDto input)
        {
            var jsonGrupo = SelectJsonSimulador(new DatosUserDto { Grupo = input.IdGrupo, SimuladorId = input.IdSimulador, IdentAlumno = input.CreadoPor });
            var jsonSimulador = _genericDal.SelectJsonByIdSimulator(input.IdSimulador);

            // Copying Id and IdEstructura from the group record makes UpdateJsonGrupo target it,
            // and JsonData is replaced with the simulator default.
            input.Id = jsonGrupo.Id;
            input.IdEstructura = jsonGrupo.IdEstructura;
            input.ActualizadoPor = input.CreadoPor;
            input.JsonData = jsonSimulador.JsonData;

            _genericDal.UpdateJsonGrupo(input);
            
        }

        public void UpdJugadas(List<CondicionesInicialesDto> input)
        {
            // Each item is copied field by field into a new DTO and sent in its own DAL call;
            // FechaRegistro is carried here but not in InsertFechasJugadas, and an empty list
            // makes no calls.
            for (int i = 0; i < input.Count; i++)
            {
                CondicionesInicialesDto element = new CondicionesInicialesDto()
                {
                    FechaInicial = input[i].FechaInicial,
                    FechaFinal = input[i].FechaFinal,
                    FechaRegistro = input[i].FechaRegistro,
                    Orden = input[i].Orden,
                    DineroInicial = input[i].DineroInicial,
                    SimuladorId = input[i].SimuladorId,
                };

                _industrialDal.UpdJugadas(element);
            }
        }

        public void InsertFechasJugadas(List<CondicionesInicialesDto> input)
        {
            for (int i = 0; i < input.Count; i++)
            {
                CondicionesInicialesDto element = new CondicionesInicialesDto()
                {
                    FechaInicial = input[i].FechaInicial,
                    FechaFinal = input[i].FechaFinal,
                    Orden = input[i].Orden,
                    DineroInicial = input[i].DineroInicial,
                    SimuladorId = input[i].SimuladorId,
                };

                _industrialDal.InsertCondicionesIniciales(element);
            }
        }
        /// <summary>
        /// Keeps the group's rounds that are rounds of the simulator.
        /// </summary>
        public List<JugadaGrupoDto> SelectJugadas(string Grupo, int SimuladorId)
        {
            List<int> jugadasSimulador = _jugadaDal.SelectListJugada(SimuladorId).Select(x => x.Id).ToList();
            return _jugadaDal.SelectJugadaGrupo(Grupo).Where(x => jugadasSimulador.Contains(x.IdJugada)).ToList();
        }

        public SeleccionEmpresaEstudiantes SelectEmpresaGrupo(DatosUserDto data, int rolId)
        {
            // Estudiantes starts as an empty list, so callers in non-student roles get no students
            // and no drawn company.
            var empresaYEstudiantes = new SeleccionEmpresaEstudiantes() { Estudiantes = new List<UserDto>() };

            if (rolId == (int)RolEnum.Estudiante)
            {
                // Only subgroup mates count; the first whose stored JSON holds a nonzero EmpresaId
                // sets the company, otherwise one is drawn, the +1 reaching the last enum value
                // because Next excludes its upper bound.
                List<UserDto> listaEstudiantesGrupo = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();
                empresaYEstudiantes.Estudiantes = listaEstudiantesGrupo;

                foreach (var estudiante in listaEstudiantesGrupo)
                {
                    var simulacion = _genericDal.ExistUser(data.SimuladorId, estudiante.Id, data.Grupo, false);
                    if (simulacion.DatosVarsJson != null)
                    {
                        if (Util.GetJsonSimuladorIndustrial1(simulacion.DatosVarsJson).EmpresaId != 0)
                        {
                            int empresaId = Util.GetJsonSimuladorIndustrial1(simulacion.DatosVarsJson).EmpresaId;
                            empresaYEstudiantes.Empresa = empresaId;
                            break;
                        }
                    }                    
                }

                if (empresaYEstudiantes.Empresa == 0)
                {
                    Random aleatorio = new Random();
                    empresaYEstudiantes.Empresa = aleatorio.Next((int)EmpresasIndustrialesEnum.Habansbacar, (int)EmpresasIndustrialesEnum.AlejandraGremin + 1);
                } 
            }

            // SelectDatosSimulacion inserts the caller's record when it does not exist yet, so the
            // company is written onto stored JSON; for non-student roles EmpresaId takes whatever
            // Empresa holds, since nothing assigned it.
            Industrial1Dto i1dto = Util.GetJsonSimuladorIndustrial1(SelectDatosSimulacion(data, false).DatosVarsJson);
            i1dto.EmpresaId = empresaYEstudiantes.Empresa;
            data.DatosVarsJson = Util.SetJsonSimuladorIndustrial1(i1dto);
            _genericDal.UpdateUser(data);
            return empresaYEstudiantes;
        }
        public List<ReporteSimulacionEstudiante> SelectJugadasEstudiantesGrupo(string grupo, int simuladorid)
        {
            // Null is returned both when the user list is null and when it is empty; otherwise
            // every group member gets one entry, with ListaJugadas left unset for members without
            // stored JSON.
            var listaEstudiantes = _usuarioAdo.SelectListUserByGrupo(grupo);

            if (listaEstudiantes != null)
            {
                if (listaEstudiantes.Count > 0)
                {
                    var listaEstudianteTemp = new List<ReporteSimulacionEstudiante>();
                    foreach (var estudiante in listaEstudiantes)
                    {
                        var simulacionEstudiante = new ReporteSimulacionEstudiante();
                        // The lookup uses each student's own Grupo rather than the grupo argument,
                        // and the name is built as surname, a space, then first name.
                        var simulacionActual = _genericDal.ExistUser(simuladorid, estudiante.Id, estudiante.Grupo, false);
                        simulacionEstudiante.Id = estudiante.Id;
                        simulacionEstudiante.Nombre = estudiante.Apellido + " " + estudiante.Nombre;
                        simulacionEstudiante.SubGrupo = estudiante.SubGrupo;

                        if (simulacionActual.DatosVarsJson != null)
                        {
                            simulacionEstudiante.ListaJugadas = Util.GetJsonSimuladorIndustrial1(simulacionActual.DatosVarsJson).Jugadas;
                        }
                        listaEstudianteTemp.Add(simulacionEstudiante);
                    }
                    return listaEstudianteTemp;
                }
                return null;
            }
            return null;            
        }

        /// <summary>
        /// The incoming JSON replaces the group's; the group record is created first when missing.
        /// </summary>
        public void ModificarParametrizacionGrupo(EstructuJsonGrupoDto input)
        {
            var jsonGrupo = SelectJsonSimulador(new DatosUserDto { Grupo = input.IdGrupo, SimuladorId = input.IdSimulador, IdentAlumno = input.CreadoPor });

            // The group record's ids are copied onto the input so UpdateJsonGrupo overwrites that
            // record with the input's JsonData, recorded as updated by its creator.
            input.Id = jsonGrupo.Id;
            input.IdEstructura = jsonGrupo.IdEstructura;
            input.ActualizadoPor = input.CreadoPor;

            _genericDal.UpdateJsonGrupo(input);
        }

        private EstructuJsonGrupoDto SelectJsonSimulador(DatosUserDto data)
        {
            // Returns the group's JSON record, creating it from the simulator default and reading
            // it back when missing; if CreateJsonGrupo returns false, the null from the first
            // lookup is returned.
            var jsonSimuladorGrupo = _genericDal.SelectJsonGrupo(data.Grupo, data.SimuladorId, null);
            if (jsonSimuladorGrupo == null)
            {
                EstructJsonDto jsonSimulador = _genericDal.SelectJsonByIdSimulator(data.SimuladorId);
                EstructuJsonGrupoDto jsonSimuladorGrupoInput = new EstructuJsonGrupoDto
                {
                    CreadoPor = data.IdentAlumno,
                    IdGrupo = data.Grupo,
                    IdSimulador = data.SimuladorId,
                    JsonData = jsonSimulador.JsonData
                };

                if (_genericDal.CreateJsonGrupo(jsonSimuladorGrupoInput))
                {
                    return _genericDal.SelectJsonGrupo(data.Grupo, data.SimuladorId, null);
                }
            }
            return jsonSimuladorGrupo;
        }
    }
}
