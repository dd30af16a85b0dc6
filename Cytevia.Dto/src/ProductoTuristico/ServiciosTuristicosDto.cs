/*
 * Models a catalogue of tourism services. ServiciosTuristicosDto holds one list per kind of
 * service, and each service class pairs its own identifying strings and costs with a shared
 * DatosContacto. A cost appears either as a single double on the class or as a list of small
 * description-and-amount items (CostoVehiculo, CostoAlojamiento, CostoAlimentacion). All types are
 * plain data with no validation or initializers, so lists and nested objects stay null until set.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto.ProductoTuristico
{
    public class ServiciosTuristicosDto
    {
        /// <summary>
        /// Each property here is named after its element class, which C# allows. Every list is null
        /// until assigned, so readers should check before iterating.
        /// </summary>
        public List<TrasladoTerrestre> TrasladoTerrestre { get; set; }
        public List<TrasladoFluvial> TrasladoFluvial { get; set; }
        public List<ProveedoresAlojamiento> ProveedoresAlojamiento { get; set; }
        public List<ProveedoresAlimentacion> ProveedoresAlimentacion { get; set; }
        public List<guiaTuristico> guiaTuristico { get; set; }
        public List<Eventos> Eventos { get; set; }
        public List<OperadoresTuristicos> OperadoresTuristicos { get; set; }
        public List<Polizas> Polizas { get; set; }

    }
    public class TrasladoTerrestre
    {
        public string Nombre_Proveedor { get; set; }
        public string RNT { get; set; }
        public string translado { get; set; }
        /// <summary>
        /// Costs are kept per vehicle as a list, so one entry can price several vehicles, while
        /// translado stays a single string.
        /// </summary>
        public List<CostoVehiculo> CostoVehiculo { get; set; }
        public DatosContacto DatosContacto { get; set; }
        
    }

    public class TrasladoFluvial
    {
        public string  nombreProveedor { get; set; }
        public string RNT { get; set; }
        public string translado { get; set; }
        /// <summary>
        /// Unlike TrasladoTerrestre, this class also has a single vehiculo string next to the
        /// per-vehicle cost list. No code here links the two.
        /// </summary>
        public string vehiculo { get; set; }
        public List<CostoVehiculo> CostoVehiculo { get; set; }
        public DatosContacto DatosContacto { get; set; }
    }

    public class ProveedoresAlojamiento
    {
        public string nombreProveedor { get; set; }
        public string RNT { get; set; }
        public List<CostoAlojamiento> alojamiento { get; set; }
        /// <summary>
        /// check_in and check_out are full DateTime values. A default instance holds
        /// DateTime.MinValue in both, and nothing checks their order.
        /// </summary>
        public DateTime check_in { get; set; }
        public DateTime check_out { get; set; }
        public string alimentacionIncluida { get; set; }
        public string regimen { get; set; }
        public DatosContacto DatosContacto { get; set; }

    }

    public class ProveedoresAlimentacion
    {
        public string nombreProveedor { get; set; }
        public string RNT { get; set; }
        public List<CostoAlimentacion> costoAlimentacion { get; set; }
        public DatosContacto DatosContacto { get; set; }

    }

    public class guiaTuristico
    {
        public string nombreGuia { get; set; }
        public string RNT { get; set; }
        public string trajetaProfesional { get; set; }
        public string tipoGuia { get; set; }
        /// <summary>
        /// Languages are an array of Idioma rather than a List, so the length is fixed once the
        /// array is assigned. Each entry pairs a language name with a dominio flag.
        /// </summary>
        public Idioma[] idiomas { get; set; }
        public double costoIncluidoImpuesto { get; set; }
        public DatosContacto DatosContacto { get; set; }

    }

    public class Eventos
    {
        public string NombreSitio { get; set; }
        public string descripcion { get; set; }
        public string tipoEntrada { get; set; }
        /// <summary>
        /// horaEvento and salida are both DateTime values, and nothing here checks that one
        /// precedes the other.
        /// </summary>
        public DateTime horaEvento { get; set; }
        public DateTime salida { get; set; }
        public double costoIncluidoImpuesto { get; set; }
        public DatosContacto DatosContacto { get; set; }

    }

    public class OperadoresTuristicos
    {
        public string nombreOperador { get; set; }
        public string RNT { get; set; }
        public string tipoServicio { get; set; }
        public double costoServicio { get; set; }
        public DatosContacto DatosContacto { get; set; }

    }

    public class Polizas
    {
        public string Aseguradora { get; set; }
        public string NIT { get; set; }
        public string tipoPoliza { get; set; }
        public double costoPoliza { get; set; }
        public DatosContacto DatosContacto { get; set; }
    }


    /// <summary>
    /// Each cost item class pairs a description string with a double amount. For CostoAlimentacion,
    /// the amount is per person.
    /// </summary>
    public class CostoAlimentacion
    {
        public string alimentacion { get; set; }
        public double costoPersona { get; set; }
    }

    public class CostoAlojamiento
    {
        public string alojamiento { get; set; }
        public double costo { get; set; }
    }

    public class CostoVehiculo
    {
        public string vehiculo { get; set; }
        public double costo { get; set; }
    }

    public class Idioma
    {
        public string idioma { get; set; }
        public Boolean dominio { get; set; }
    }

    /// <summary>
    /// Embedded by each of the eight service classes listed in ServiciosTuristicosDto as their
    /// contact block.
    /// </summary>
    public class DatosContacto
    {
        public string nombreContacto {get; set;}
        public string email { get; set; }
        public string descripcion { get; set; }
        public double celular { get; set; }
        public string web { get; set; }
    }
}
