using Cytevia.Dto;
using Cytevia.Dto.ProductoTuristico;
using System.Collections.Generic;

namespace Cytevia.Bl.ProductoTuristico
{
    //Interface producto turistico
    public interface IProductoTuristicoBI
    {
        //metodo que busca la parametrizacion de producto 
        ProductoTuristicoDto selectParametrizacion(int idSimulador);
        /// <summary>
        /// Returns the market segmentation set up for a simulator, keyed only by simulator id
        /// rather than by a player's data.
        /// </summary>
        List<SegmentacionMercadoDto> selectSegmentacion(int idSimulador);
        /// <summary>
        /// Returns the product distribution set up for a simulator, keyed only by simulator id; the
        /// player-specific saved distribution comes from selectDistribucion.
        /// </summary>
        List<DistribucionProductoDto> selectDistribucionProducto(int idSimulador);
        //Busqueda del inventario turistico
        List<QuestionProductoInventarioDto> selectInventarioTuristico(DatosUserDto dataUser);
        //Busqueda del Cuestionario del Viajero
        List<CuestionarioViajeroDto> selectCuestionarioViajero(DatosUserDto dataUser);
        //Lista de conteo inicial en 0 para eñ gauge
        List<CuestionarioViajeroDto> selectConteoCuestionarioViajero(DatosUserDto dataUser);
        //lista de cuestionariosViajeros nuevo modelo
        List<cuestionariosViajeros> selectCuestionariosViajero(DatosUserDto dataUser);
        //Busca formulario para definir el producto
        DefincionProductoDto selectDefinicionProducto(DatosUserDto dataUser);
        //busca la ficha tecnica del producto para editar
        FichaTecnicaDto selectFichaTecnica(DatosUserDto dataUser);
        //Busca el formulario para definicion de producto si no esta def se carga de definición de productor
        DefincionProductoDto definicionProducto(DatosUserDto dataUser);
        //metodo para buscar los servicios guardados
        ServiciosTuristicosDto selectServiciosTuristicos(DatosUserDto dataUser);
        //Metodo que busca la segmentacion si existe
        List<SegmentacionMercadoDto> selectSegmentacionMercado(DatosUserDto dataUser);
        //Metodo que busca distribucion si existe
        List<DistribucionProductoDto> selectDistribucion(DatosUserDto dataUser);
        //Busca los atractivos turisticos en la parte de definicion de producto 
        List<string> definicionProductoItinerario(DatosUserDto dataUser);
        //Metodo para actualizar el numero de encuestas
        int SeleccionNumeroEncuestas(DatosUserDto dataUser);
        //Carga la region para la parametrizacion del viajero
        string SeleccionRegion(DatosUserDto dataUser);
        //guarda la ficha tecnica del producto turistico
        bool InsertSimulationUser(DatosUserDto dataUser,DataUserProductoTuristicoDto data);
        //Edita la ficha tecnica dle producto turistico
        bool UpdateSimulationUser(DatosUserDto dataUser, QuestionProductoInventarioDto data);
        //Metodo para editar la ficha dle producto
        bool EditSimulationUser(DatosUserDto dataUser, QuestionProductoInventarioDto data);
        //Guarda el cuestionreio del viajero
        bool SaveCuestionarioViajero(DatosUserDto dataUser, cuestionariosViajeros data);
        //Metodo que guarda la definibiion de producto
        bool SaveDefinicionProductoAtractivo(DatosUserDto dataUser, List<string> atractivos);
        //Cuenta los datos del inventario 
        int CountInventario(DatosUserDto dataUser);
        //Conteo cuestionarios de viajero
        int CountCustionarioViajero(DatosUserDto dataUser);
        //Actualiza el numero de encuetas
        bool NumeroEncuestas(DatosUserDto dataUser,int numeroEncuestas);
        //Conteo de respuesta de viajero
        bool CountCuestionarioRespuestasViajero(DatosUserDto dataUse);
        //Guarda los comentarios del viajero
        bool GuardarComentariosViajero(DatosUserDto dataUser, List<CuestionarioViajeroDto> cuestionarios);
        //metodo que permite guardar la definicion de producto
        bool GuardarFormularioDefinicionProducto(DatosUserDto dataUser, DefincionProductoDto defincionProducto);
        //Metodo para guardar servicios del producto turistico
        bool GuardarServiciosProductoTuristico(DatosUserDto dataUser, ServiciosTuristicosDto servicio,string tipoServicio);
        //Metodo para guardar la segmentacion
        bool GuardaSegmentacion(DatosUserDto dataUser, List<SegmentacionMercadoDto> segmentacion);
        //Motodo para guardar la distribucion
        bool GuardaDistribucionProducto(DatosUserDto dataUser, List<DistribucionProductoDto> distribucion);
    }
}
