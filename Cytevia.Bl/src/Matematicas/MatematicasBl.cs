/*
 * Loads a student's math-simulation state, creating it on first access, and saves updates to it. A
 * student is looked up by simulator, student id and group. The student counts as existing only
 * when the stored DatosVarsJson is non-null; otherwise the simulator's default JsonData seeds a
 * new inserted record.
 */
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
namespace Cytevia.Bl.Matematicas
{
    public class MatematicasBl : IMatematicasBl
    {
        readonly GenericDal _genericDal = new GenericDal();
        readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data)
        {
            DatosSimulacionDto simulacion = new DatosSimulacionDto();
            DatosUserDto userJson = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo);
            if (userJson.DatosVarsJson != null)
            {
                //si el usuario existe
                simulacion.DatosVarsJson = userJson.DatosVarsJson;
                simulacion.IdSimulacion = userJson.IdSimulacion;
                simulacion.IdentAlumno = userJson.IdentAlumno;
            }
            else
            {
                //si el usuario no existe
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                simulacion.DatosVarsJson = data.DatosVarsJson;
                simulacion.IdSimulacion = data.IdSimulacion;
                simulacion.IdentAlumno = data.IdentAlumno;
                _genericDal.InsertSimulacion(data);
            }
            return simulacion;
        }

        public void ActualizarSimulacion(DatosUserDto data)
        {
            // Writes the caller's DTO back as given, including its DatosVarsJson.
            _genericDal.UpdateUser(data);
        }

    }
}
