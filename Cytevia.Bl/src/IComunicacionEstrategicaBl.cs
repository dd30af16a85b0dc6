/*
 * Contract for the strategic communication simulator. It covers lookup lists and the technical
 * sheet, and forms for the directive, management and operative stages plus feedback, each saved
 * per section and step. A final stage saves per-user answers, images and a matrix, and a last
 * method lists tutor results. Most methods take either the user's simulation input or a
 * DatosUserDto with a section id and a step number.
 */
using System.Collections.Generic;
using Cytevia.Dto;
using Cytevia.Dto.ComunicacionEstrategica;

namespace Cytevia.Bl
{
    public interface IComunicacionEstrategicaBl
    {
        /// <summary>
        /// Returns an untyped object, so callers must know its shape.
        /// </summary>
        object GetListasFichaTecnica(int idSimulador);
        FichaTecnicaDto GetFichaTecnica(JSimulationUserDto input);
        List<FormDto> GetFormDirectivo(JSimulationUserDto input);
        List<FormDto> GetFormManagement(JSimulationUserDto input);
        List<FormDto> GetFormOperative(JSimulationUserDto input);
        JComunicacionEstrategicaDto GetFormFeedback(JSimulationUserDto input);
        bool GetvalidDirectivo(JSimulationUserDto input, int step, DatosUserDto dataUser);
        List<FormDto> GetForm(JSimulationUserDto input, int step);
        //save 
        bool SaveFichaTecnica(JSimulationUserDto input);
        List<ModelGenericoDto> GetRetroFichaTecnica(JSimulationUserDto input);
        bool SaveFormDirective(TransactionDto input);
        bool SaveFormManagement(List<FormDto> input, string IdSeccion, DatosUserDto dataUser, int step);
        bool SaveUserOperative(List<FormDto> input, string IdSeccion, DatosUserDto dataUser, int step);
        bool SaveFormFinish(string IdSeccion, DatosUserDto dataUser, int step);
        //etapa final
        bool SaveFormUser(List<FormDto> input, string IdSeccion, DatosUserDto dataUser, int iduser);
        bool SaveFormUserImg(List<listImg> listImg, string IdSeccion, DatosUserDto dataUser, int iduser);
        bool SaveUserMatriz(MatrizFormDto input, string IdSeccion, DatosUserDto dataUser, int step);
        MatrizFormDto SelectMatriz(DatosUserDto dataUser, int step);
        List<tutorResultadosDto> listTutoResult(DatosUserDto dtoUser);
    }
}
