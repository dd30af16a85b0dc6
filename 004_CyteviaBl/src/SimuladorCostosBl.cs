using System.Collections.Generic;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Ado;

namespace Cytevia.Bl
{
    /// <summary>
    /// Business rules for the cost simulator: student state and the simulator's play dates.
    /// </summary>
    public class SimuladorCostosBl : ISimuladorCostosBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly SimuladorCostosDal _simuladorCostosDal = new SimuladorCostosDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        /// <summary>
        /// Same load-or-create flow as ProgramacionBl: a missing state is seeded from the simulator
        /// template and read again.
        /// </summary>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var resultado = new DatosSimulacionDto();

            DatosUserDto simulacion = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);
            if (simulacion.DatosVarsJson != null)
            {
                resultado.PrimerInicio = primerInicio;
                resultado.DatosVarsJson = simulacion.DatosVarsJson;
                resultado.IdSimulacion = simulacion.IdSimulacion;
                resultado.IdentAlumno = simulacion.IdentAlumno;
            }
            else
            {
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                _genericDal.InsertSimulacion(data);
                return SelectDatosSimulacion(data, true);
            }
            return resultado;
        }

        public void ActualizarSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }

        /// <summary>
        /// Copies only the schedule fields before updating.
        /// </summary>
        public void UpdJugadas(CondicionesInicialesDto input)
        {
            var condicion = new CondicionesInicialesDto
            {
                FechaInicial = input.FechaInicial,
                FechaFinal = input.FechaFinal,
                FechaRegistro = input.FechaRegistro,
                Orden = input.Orden,
                DineroInicial = input.DineroInicial,
                SimuladorId = input.SimuladorId
            };
            _simuladorCostosDal.UpdJugadas(condicion);
        }

        /// <summary>
        /// Unlike the update, FechaRegistro is not copied on insert.
        /// </summary>
        public void InsertFechasJugadas(CondicionesInicialesDto input)
        {
            var condicion = new CondicionesInicialesDto
            {
                FechaInicial = input.FechaInicial,
                FechaFinal = input.FechaFinal,
                Orden = input.Orden,
                DineroInicial = input.DineroInicial,
                SimuladorId = input.SimuladorId
            };
            _simuladorCostosDal.InsertCondicionesIniciales(condicion);
        }

        public List<CondicionesInicialesDto> SelectJugadas(int SimuladorId)
        {
            return _simuladorCostosDal.SelectJugadas(SimuladorId);
        }

        public List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo)
        {
            var datos = new List<JugadorDto>();
            var estudiantes = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            for (int i = 0; i < estudiantes.Count; i++)
            {
                var jugador = new JugadorDto
                {
                    Id = estudiantes[i].Id,
                    Nombre = estudiantes[i].Nombre,
                    Apellido = estudiantes[i].Apellido,
                    SubGrupo = estudiantes[i].SubGrupo
                };

                var simulacion = _genericDal.ExistUser(idSimulador, jugador.Id, null, false);
                if (simulacion != null)
                {
                    jugador.DatosVarsJson = simulacion.DatosVarsJson;
                    jugador.IdSimulacion = simulacion.IdSimulacion;
                }
                datos.Add(jugador);
            }

            return datos;
        }

        /// <summary>
        /// Reads the stored state into the cost simulator DTO; nothing changes, so nothing is
        /// saved.
        /// </summary>
        public SimuladorCostosDto CreateDataSimulation(DatosUserDto data)
        {
            return Util.GetJsonSimuladorCostos(data.DatosVarsJson);
        }
    }
}
