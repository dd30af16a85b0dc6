/*
 * Bundles a parametrization, a student's company data, an int group number and a step name as
 * text.
 */
namespace Cytevia.Dto
{
    public class EntidadesDto
    {
        public ParametrizacionDto Parametrizacion { get; set; }


        public EmpresaEstudianteDto Estudiante { get; set; }

        public int GrupoEmpresa { get; set; }

        public string Paso { get; set; }

    }
}
