/*
 * Two code lists, each numbered from 1, so the default value 0 names no member.
 */
namespace Cytevia.Dto.Enums
{
    public enum ETipoProceso
    {
        Producto = 1,
        VariablePrecio = 2,
        CostoFijo = 3,
        CostoVariable = 4
    }
    public enum EProcesoEvaluacion
    {
        Suma = 1,
        Rango = 2,
        SumaRango = 3,
        ParImpar = 4,
        RespuestaCorrecta = 5,
        Contador = 6,
        ContadorRespuestaCorrecta = 7
    }
}
