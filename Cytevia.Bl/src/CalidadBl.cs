/*
 * Manages a user's quality-simulator record. SelectDatosSimulacion returns the stored JSON, or
 * seeds a new record from the simulator's default JSON. SelectEmpresaGrupo picks the company and
 * merges its data into that JSON, and RestaurarDatosTutor resets the record to the default. All
 * three use the shared GenericDal instance. SelectEmpresaGrupo parses data.DatosVarsJson, so that
 * field must already hold the user's JSON.
 */
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl
{
    public class CalidadBl : ICalidadBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        private readonly JugadaDal _jugadaDal = new JugadaDal();
        
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var value = new DatosSimulacionDto();
            // A null DatosVarsJson on the lookup result marks a user with no stored simulation;
            // the fourth argument is fixed to false here, where Industrial1Bl passes data.Grupal.
            var datosVarsJson = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);
            if (datosVarsJson.DatosVarsJson != null)
            {
                value.PrimerInicio = primerInicio;
                value.DatosVarsJson = datosVarsJson.DatosVarsJson;
                value.IdSimulacion = datosVarsJson.IdSimulacion;
                value.IdentAlumno = datosVarsJson.IdentAlumno;
                return value;
            }
            else
            {                
                // New users are seeded with the simulator's default JSON, which InsertSimulacion
                // stores and which is returned as is.
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                _genericDal.InsertSimulacion(data);
                value.PrimerInicio = primerInicio;
                value.DatosVarsJson = data.DatosVarsJson;
                value.IdSimulacion = data.IdSimulacion;
                value.IdentAlumno = data.IdentAlumno;
                return value;
            }
        }

        public CalidadDto SelectEmpresaGrupo(DatosUserDto data, int rolId)
        {
            var datosSimulacion = Util.GetJsonSimuladorCalidad(data.DatosVarsJson);
            int empresaEstudiantes = 0;

            // For an administrator, the rounds, current round and company come from the incoming
            // JSON and everything else is reloaded from the simulator default, flagged as a test
            // simulation; a null round list falls back to the default's rounds.
            if (rolId == (int)RolEnum.Administrador)
            {
                var jugadas = datosSimulacion.Jugadas;
                var jugadaId = datosSimulacion.JugadaActualId;
                empresaEstudiantes = datosSimulacion.EmpresaId;
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                datosSimulacion = Util.GetJsonSimuladorCalidad(data.DatosVarsJson);

                datosSimulacion.EmpresaId = empresaEstudiantes;
                datosSimulacion.Jugadas = jugadas ?? datosSimulacion.Jugadas;
                datosSimulacion.JugadaActualId = jugadaId;
                datosSimulacion.SimulacionPrueba = true;
            }

            if(rolId == (int)RolEnum.Estudiante)
            {
                // Students share a company with their subgroup: the first member whose stored JSON
                // has a nonzero EmpresaId supplies it, and the loop stops there.
                var listaEstudiantesGrupo = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();

                foreach (var estudiante in listaEstudiantesGrupo)
                {
                    var simulacion = _genericDal.ExistUser(data.SimuladorId, estudiante.Id, data.Grupo, false);
                    if (simulacion.DatosVarsJson != null)
                    {
                        if (Util.GetJsonSimuladorCalidad(simulacion.DatosVarsJson).EmpresaId != 0)
                        {
                            empresaEstudiantes = Util.GetJsonSimuladorCalidad(simulacion.DatosVarsJson).EmpresaId;
                            break;
                        }
                    }
                }
            }           

            // Zero means no company was found; Next excludes its upper bound, so the +1 lets the
            // last enum value be drawn.
            if (empresaEstudiantes == 0)
            {
                Random aleatorio = new Random();
                empresaEstudiantes = aleatorio.Next((int)EmpresasCalidadEnum.BosquesServant, (int)EmpresasCalidadEnum.Ralpharaudt + 1);
            }
            
            datosSimulacion.EmpresaId = empresaEstudiantes;
            // The chosen company's improvements are appended to the existing ones, its stations
            // replace the current ones and queue-time data starts empty; the company catalog is
            // set to null before the DTO is serialized and saved.
            var empresasData = datosSimulacion.EmpresasSoloApi.Find(e => e.EmpresaId == datosSimulacion.EmpresaId);
            datosSimulacion.Nombre = empresasData.Nombre;
            datosSimulacion.Parametros.Mejoras.AddRange(empresasData.Mejoras);
            datosSimulacion.Parametros.Estaciones = empresasData.Estaciones;
            datosSimulacion.Parametros.DataTiemposEnCola = new List<DataTiemposEnCola>();
            datosSimulacion.EmpresasSoloApi = null;
            data.DatosVarsJson = Util.SetJsonSimuladorCalidad(datosSimulacion);
            _genericDal.UpdateUser(data);
            return datosSimulacion;
        }

        public void RestaurarDatosTutor(DatosUserDto data)
        {
            // The found record's JSON is overwritten with the simulator default and saved back.
            var datosSimulacion = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);
            datosSimulacion.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
            _genericDal.UpdateUser(datosSimulacion);
        }
    }
}
