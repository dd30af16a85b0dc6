using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.Generic;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl
{
    /// <summary>
    /// Entry points used by the simulator client. This class starts or resumes one student's
    /// simulation, handles a group's plays, and lists the students of a group.
    /// </summary>
    public class FrameworkUnityBl : IFrameworkUnityBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly JugadaDal _playDal = new JugadaDal();
        private readonly UsuarioAdo _userAdo = new UsuarioAdo();

        /// <summary>
        /// Consult the user if this exist and returns a object with the data
        /// </summary>
        /// <param name="data">data user</param>
        /// <returns></returns>
        public DatosSimulacionDto SelectDataSimulation(DatosUserDto data)
        {

            DatosSimulacionDto result = new DatosSimulacionDto();
            // The stored record is looked up before anything is inserted. On a first start it is
            // looked up again after the insert, so the fields copied at the end come from the new row.
            DatosUserDto user = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, data.Grupal);
            bool primerInicio = user.DatosVarsJson == null;

            if (user.DatosVarsJson != null)
            {
                result.DatosVarsJson = user.DatosVarsJson;
            }
            else
            {
                // With no saved variables, the simulator's template JSON becomes the student's
                // starting state and is stored as a new simulation row.
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                _genericDal.InsertSimulacion(data);
                user = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, data.Grupal);
                result.DatosVarsJson = data.DatosVarsJson;
            }

            // True exactly when the insert branch ran. On a first start, IdSimulacion, IdentAlumno
            // and PasoId come from the lookup made after the insert.
            result.PrimerInicio = primerInicio;
            result.IdSimulacion = user.IdSimulacion;
            result.IdentAlumno = user.IdentAlumno;
            result.PasoId = user.PasoId;

            return result;
        }

        /// <summary>
        /// Accion para insertar jugadas en un Grupo
        /// </summary>
        /// <param name="listdates"></param>
        public void InsertDates(List<JugadaGrupoDto> listdates)
        {
            // Each play is written by its own call. The loop stops at the first exception, and
            // rows already written are not undone here.
            foreach (JugadaGrupoDto x in listdates) _playDal.InsertJugadaGrupo(x);
        }

        /// <summary>
        /// Accion para updatear jugadas en un Grupo
        /// </summary>
        /// <param name="listdates"></param>
        public void UpdateDates(List<JugadaGrupoDto> listdates)
        {
            // Updated one by one in list order. An exception leaves the earlier updates in place.
            foreach (JugadaGrupoDto x in listdates) _playDal.UpdateJugadaGrupo(x);
        }

        /// <summary>
        /// Accion para seleccionar jugadas de un Grupo
        /// </summary>
        /// <param name="idGroup"></param>
        /// <param name="idSimulator"></param>
        /// <returns></returns>
        public List<JugadaGrupoDto> SelectDates(string idGroup, int idSimulator)
        {
            // Every play of the group is loaded, then filtered in memory to the simulator's plays.
            var jugadas = _playDal.SelectListJugada(idSimulator).Select(j => j.Id).ToList();
            return _playDal.SelectJugadaGrupo(idGroup).Where(x => jugadas.Contains(x.IdJugada)).ToList();
        }

        /// <summary>
        /// Accion para seleccionar estudiantes de un grupo
        /// </summary>
        /// <param name="idSimulator"></param>
        /// <param name="idGroup"></param>
        /// <returns></returns>
        public List<JugadorDto> SelectStudents(int idSimulator, string idGroup)
        {
            List<JugadorDto> list = new List<JugadorDto>();
            List<UserDto> users = _userAdo.SelectListUserByGrupo(idGroup);

            for (int i = 0; i < users.Count; i++)
            {
                JugadorDto obj = new JugadorDto
                {
                    Id = users[i].Id,
                    Nombre = users[i].Nombre,
                    Apellido = users[i].Apellido,
                    SubGrupo = users[i].SubGrupo
                };

                // One lookup per student, always as an individual (non-group) simulation. A group
                // of 30 students costs 30 calls.
                DatosUserDto sim = _genericDal.ExistUser(idSimulator, obj.Id, idGroup, false);

                // Students with no stored simulation are still listed, with a null DatosVarsJson
                // and the default IdSimulacion.
                if (sim != null)
                {
                    obj.DatosVarsJson = sim.DatosVarsJson;
                    obj.IdSimulacion = sim.IdSimulacion;
                }

                list.Add(obj);
            }
            return list;
        }
    }
}
