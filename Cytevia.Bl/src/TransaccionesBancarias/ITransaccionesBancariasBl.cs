/*
 * Declares the banking-transaction operations: loading and saving a simulator's JSON data by
 * simulator id, saving a user's play, and reading play results, group rankings and a user's saved
 * play.
 */
using Cytevia.Dto;
using Cytevia.Dto.TransaccionesBancarias;
using System.Collections.Generic;

namespace Cytevia.Bl.TransaccionesBancarias
{
    public interface ITransaccionesBancariasBl
    {
        DataJson selectJson(int idSimulador);

        bool saveDataJson(DataJson data);

        void pruebaData();

        bool saveData(SaveData data, DatosUserDto user);

        listData playResult(DatosUserDto user);
        List<RankingGame> ranking(string idGrupo,int numeroJugada);

        SaveDataPlay selectPlayUser(DatosUserDto user);
    }
}
