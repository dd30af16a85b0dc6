-- Industrial simulator (9, api/industrial1) and management game (4, api/juegogerencial): their
-- structure JSON, the industrial round that the group's play dates refer to, and the default
-- structure JSON that Sp_UpdJsonByDefault restores.
INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES
  ('{"Parametros":{"CallCenter":null,"Diagnostico":null,"Textil":null},"Parametrizado":true,"DefectoParam":true,"EmpresaId":0,"Jugadas":[{"Jugo":false,"Orden":1}],"JugadaActualId":1,"OmitirTutorial":false}', 9),
  ('{}', 4);

INSERT INTO Jugada (Ju_IdSimulador_FK, Ju_Orden) VALUES (9, 1);

CREATE TABLE EstructuJsonDefecto (
  SimuladorId INT NOT NULL PRIMARY KEY,
  JsonData LONGTEXT
);

INSERT INTO EstructuJsonDefecto (SimuladorId, JsonData) SELECT e.SimuladorId, e.JsonData FROM EstructuJson e WHERE e.SimuladorId = 9;

DELIMITER //

CREATE PROCEDURE Sp_UpdJsonByDefault(IN SimuladorId INT)
BEGIN
  UPDATE EstructuJson e JOIN EstructuJsonDefecto d ON d.SimuladorId = e.SimuladorId SET e.JsonData = d.JsonData WHERE e.SimuladorId = SimuladorId;
END //

DELIMITER ;
