namespace Cytevia.Dto
{
    /// <summary>Role ids of the learning platform's users (the same ids as ERol).</summary>
    public enum RolEnum
    {
        Administrador = 1,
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
