namespace Cytevia.Dto
{
    /// <summary>Role ids that the business classes compare: Estudiante as in ERol; Administrador is
    /// the role that CalidadController passes (10) for a tutor's test run.</summary>
    public enum RolEnum
    {
        Administrador = 10,
        Estudiante = 5
    }

    /// <summary>First and last company id of the quality simulator's company list.</summary>
    public enum EmpresasCalidadEnum
    {
        BosquesServant = 1,
        Ralpharaudt = 2
    }

    /// <summary>First and last company id of the industrial simulator's company list.</summary>
    public enum EmpresasIndustrialesEnum
    {
        Habansbacar = 1,
        AlejandraGremin = 2
    }

    /// <summary>Simulator ids of the group simulators.</summary>
    public enum SimuladorGrupoEnum
    {
        Produccion = 12
    }
}
