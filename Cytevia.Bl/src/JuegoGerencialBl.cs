/*
 * Handles a management-game simulation: forwards play and initial-condition queries to
 * JuegoGerencialDal, and builds per-student simulation data through GenericDal and UsuarioAdo.
 * SelectDatosSimulacion looks up a student's stored simulation JSON. When there is none, it loads
 * the simulator's JSON, inserts a simulation record with it and repeats the lookup.
 * SelectGrupoEstudiantes merges a group's user list with each user's stored simulation data. All
 * methods share the three data-access objects, which each instance creates once.
 */
using Cytevia.Dal;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using Cytevia.Ado;

namespace Cytevia.Bl
{
    public class JuegoGerencialBl : IJuegoGerencialBl
    {
        readonly JuegoGerencialDal _juegoGerencialDal = new JuegoGerencialDal();
        readonly GenericDal _genericDal = new GenericDal();
        readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        public JugadaDto SelectJugada(int SimuladorId)
        {
            return _juegoGerencialDal.SelectJugadas(SimuladorId);
        }

        public void InsertCondicionesIniciales(List<CondicionesInicialesDto> input)
        {
            // Each item is inserted with its own call, in list order, and an empty list inserts
            // nothing. Only the five listed fields are copied, so any other property set on an
            // input item never reaches the insert.
            for (int i = 0; i < input.Count; i++)
            {
                CondicionesInicialesDto condiciones = new CondicionesInicialesDto
                {
                    FechaInicial = input[i].FechaInicial,
                    FechaFinal = input[i].FechaFinal,
                    Orden = input[i].Orden,
                    DineroInicial = input[i].DineroInicial,
                    SimuladorId = input[i].SimuladorId
                };
                _juegoGerencialDal.InsertCondicionesIniciales(condiciones);
            }

        }
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            DatosSimulacionDto output = new DatosSimulacionDto();

            DatosUserDto user = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);
            // A non-null DatosVarsJson is the sign that the student already has a simulation
            // record.
            if (user.DatosVarsJson != null)
            {
                // PrimerInicio echoes the caller's flag. The recursive call passes true, so the
                // result shows the record was just created.
                output.PrimerInicio = primerInicio;
                output.DatosVarsJson = user.DatosVarsJson;
                output.IdSimulacion = user.IdSimulacion;
                output.IdentAlumno = user.IdentAlumno;
            }
            else
            {
                // This sets DatosVarsJson on the caller's own object, and that value is what
                // InsertSimulacion receives.
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                if (data.DatosVarsJson == null)
                {
                    // If the simulator has no JSON, nothing is inserted and an output with default
                    // values is returned, with PrimerInicio false.
                    return output;
                }
                _genericDal.InsertSimulacion(data);
                // Recursion relies on ExistUser now finding the row InsertSimulacion added.
                return SelectDatosSimulacion(data, true);
            }

            return output;
        }

        public CondicionesInicialesDto SelectJugadaValidation(int SimuladorId)
        {
            return _juegoGerencialDal.SelectJugadaValidation(SimuladorId);
        }

        public void UpdSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }

        public List<JugadorDto> SelectGrupoEstudiantes(string idSimulador, string idGrupo)
        {
            List<JugadorDto> output = new List<JugadorDto>();

            List<UserDto> resultUserIds = _usuarioAdo.SelectListUserByGrupo(idGrupo);

            // int.Parse throws on a non-numeric id, and it runs only after the group's users have
            // been fetched.
            int idSimuladorInt = int.Parse(idSimulador);
            for (int i = 0; i < resultUserIds.Count; i++)
            {
                JugadorDto jug = new JugadorDto
                {
                    Id = resultUserIds[i].Id,
                    Nombre = resultUserIds[i].Nombre,
                    Apellido = resultUserIds[i].Apellido,
                };
                // Users without stored data are still added, with null DatosVarsJson and
                // IdSimulacion.
                DatosUserDto datosAlumno = _genericDal.ExistUser(idSimuladorInt, jug.Id, null, false);
                if (datosAlumno.DatosVarsJson != null)
                {
                    jug.DatosVarsJson = datosAlumno.DatosVarsJson;
                    jug.IdSimulacion = datosAlumno.IdSimulacion;
                }
                output.Add(jug);
            }
            return output;
        }

        public void DeleteCondicionesIniciales(DateTime? FechaRegistro, int SimuladorId)
        {
            _juegoGerencialDal.DeleteCondicionesIniciales(FechaRegistro, SimuladorId);
        }

        public CondicionesInicialesDto SelectJugadaLast(int SimuladorId)
        {
            return _juegoGerencialDal.SelectJugadaLast(SimuladorId);
        }

    }
}
