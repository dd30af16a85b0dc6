-- Stored procedures shared by every simulator (GenericDal, JugadaDal, ReporteDal and the
-- Sp_Jugadas_* rounds of the Dal classes). Parameters are named as the EF function imports.
DELIMITER //

CREATE PROCEDURE Sp_User_SelectSimulacion(IN IdSimulador INT, IN IdUser VARCHAR(255), IN IdSeccion VARCHAR(255), IN Grupal BOOLEAN)
BEGIN
  SELECT d.IdSimulacion, d.DatosVarsJson, d.Anio, d.IdentAlumno, d.PasoId, d.Periodo, d.SimuladorId, d.IdGrupo, d.IdSubGrupo, d.Grupal, d.SimulacionPrueba
  FROM DataSimulacion d
  WHERE d.SimuladorId = IdSimulador AND d.IdentAlumno = IdUser AND (IdSeccion IS NULL OR d.IdGrupo = IdSeccion) AND d.Grupal = Grupal
  ORDER BY d.IdSimulacion DESC LIMIT 1;
END //

CREATE PROCEDURE Sp_User_SelectSimulacion_date(IN IdSimulador INT, IN IdUser VARCHAR(255), IN IdSeccion VARCHAR(255), IN Grupal BOOLEAN)
BEGIN
  SELECT d.IdSimulacion, d.DatosVarsJson, d.Anio, d.IdentAlumno, d.PasoId, d.Periodo, d.SimuladorId, d.IdGrupo, d.IdSubGrupo, d.Grupal, d.SimulacionPrueba
  FROM DataSimulacion d
  WHERE d.SimuladorId = IdSimulador AND d.IdentAlumno = IdUser AND (IdSeccion IS NULL OR d.IdGrupo = IdSeccion) AND d.Grupal = Grupal
  ORDER BY COALESCE(d.Sis_FechaActualizacion, d.Sis_FechaCreacion) DESC LIMIT 1;
END //

CREATE PROCEDURE Sp_User_InsertSimulacion(IN Json LONGTEXT, IN Usuario VARCHAR(255), IN PasoId INT, IN Grupo VARCHAR(255), IN SimuladorId INT, IN SubGrupo VARCHAR(255), IN Grupal BOOLEAN, IN SimulacionPrueba BOOLEAN, IN FechaCreacion DATETIME)
BEGIN
  INSERT INTO DataSimulacion (IdentAlumno, DatosVarsJson, IdGrupo, Anio, Periodo, PasoId, SimuladorId, IdSubGrupo, Grupal, SimulacionPrueba, Sis_FechaCreacion)
  VALUES (Usuario, Json, Grupo, 0, 0, PasoId, SimuladorId, SubGrupo, Grupal, SimulacionPrueba, FechaCreacion);
  SELECT 'True';
END //

CREATE PROCEDURE Sp_User_UpdateSimulacion(IN IdUsuario VARCHAR(255), IN Json LONGTEXT, IN IdSimulador INT, IN IdSeccion VARCHAR(255), IN IdPaso INT, IN FechaActualizacion DATETIME)
BEGIN
  UPDATE DataSimulacion d SET d.DatosVarsJson = Json, d.PasoId = IdPaso, d.Sis_FechaActualizacion = FechaActualizacion
  WHERE d.IdentAlumno = IdUsuario AND d.SimuladorId = IdSimulador AND (IdSeccion IS NULL OR d.IdGrupo = IdSeccion);
END //

CREATE PROCEDURE Sp_User_DeleteSimulacion(IN IdUsuario VARCHAR(255), IN IdSimulador INT, IN Grupo VARCHAR(255))
BEGIN
  DELETE h FROM HistoricoDataSimulacion h WHERE h.IdentAlumno = IdUsuario AND h.SimuladorId = IdSimulador AND h.IdGrupo = Grupo;
  DELETE d FROM DataSimulacion d WHERE d.IdentAlumno = IdUsuario AND d.SimuladorId = IdSimulador AND d.IdGrupo = Grupo;
END //

CREATE PROCEDURE Sp_User_SelectPaso(IN IdPaso INT, IN IdSimulador INT)
BEGIN
  SELECT p.PasoId AS Id, p.Descripcion, p.UrlPaso, p.urlVideo AS UrlVideo, p.paso AS Paso, p.SimuladorId, p.texto AS Texto, p.title AS Title
  FROM Pasos p WHERE p.paso = IdPaso AND p.SimuladorId = IdSimulador;
END //

CREATE PROCEDURE Sp_User_SelectPasosSimulador(IN SimuladorId INT)
BEGIN
  SELECT p.PasoId, p.Descripcion, p.UrlPaso, p.SimuladorId, p.urlVideo, p.paso, p.texto, p.title
  FROM Pasos p WHERE p.SimuladorId = SimuladorId ORDER BY p.paso;
END //

CREATE PROCEDURE Sp_User_SelectPasoIds_Grupo(IN IdGrupo VARCHAR(255), IN IdSimulador INT)
BEGIN
  SELECT d.PasoId FROM DataSimulacion d WHERE d.IdGrupo = IdGrupo AND d.SimuladorId = IdSimulador ORDER BY d.IdSimulacion;
END //

CREATE PROCEDURE Sp_Jugadas_CantidadJugadas(IN idSimulador INT)
BEGIN
  SELECT CAST(COUNT(*) AS INT) FROM Pasos p WHERE p.SimuladorId = idSimulador;
END //

CREATE PROCEDURE Sp_User_SelectJsonByIdSimulador(IN Id INT)
BEGIN
  SELECT e.IdEstruct AS Id, e.JsonData AS Json, e.SimuladorId FROM EstructuJson e WHERE e.SimuladorId = Id ORDER BY e.IdEstruct LIMIT 1;
END //

CREATE PROCEDURE Sp_Admin_UpdJson(IN SimuladorId INT, IN Json LONGTEXT)
BEGIN
  UPDATE EstructuJson e SET e.JsonData = Json WHERE e.SimuladorId = SimuladorId;
END //

CREATE PROCEDURE Sp_EstructuJsonGrupo_Create(IN IdEstructuraFk INT, IN IdGrupo VARCHAR(255), IN JsonData LONGTEXT, IN CreadoPor VARCHAR(255))
BEGIN
  IF EXISTS (SELECT 1 FROM EstructuJsonGrupo g WHERE g.EstGrup_IdEstruct_FK = IdEstructuraFk AND g.EstGrup_IdGrupo = IdGrupo) THEN
    SELECT 'False';
  ELSE
    INSERT INTO EstructuJsonGrupo (EstGrup_IdEstruct_FK, EstGrup_IdGrupo, EstGrup_JsonData, Sis_CreadoEn, Sis_CreadoPor)
    VALUES (IdEstructuraFk, IdGrupo, JsonData, NOW(), CreadoPor);
    SELECT 'True';
  END IF;
END //

CREATE PROCEDURE Sp_EstructuJsonGrupo_Update(IN Id INT, IN IdEstructuraFk INT, IN IdGrupo VARCHAR(255), IN JsonData LONGTEXT, IN ActualizadoPor VARCHAR(255))
BEGIN
  UPDATE EstructuJsonGrupo g SET g.EstGrup_IdEstruct_FK = IdEstructuraFk, g.EstGrup_IdGrupo = IdGrupo, g.EstGrup_JsonData = JsonData, g.Sis_ModificadoEn = NOW(), g.Sis_ModificadoPor = ActualizadoPor
  WHERE g.EstGrup_Id_PK = Id;
  SELECT IF(ROW_COUNT() > 0, 'True', 'False');
END //

CREATE PROCEDURE Sp_EstructuJsonGrupo_Delete(IN Id INT)
BEGIN
  DELETE g FROM EstructuJsonGrupo g WHERE g.EstGrup_Id_PK = Id;
  SELECT IF(ROW_COUNT() > 0, 'True', 'False');
END //

CREATE PROCEDURE Sp_EstructuJsonGrupo_Select(IN IdGrupo VARCHAR(255), IN IdSimulador INT, IN Tutor VARCHAR(255))
BEGIN
  SELECT g.EstGrup_Id_PK AS Id, g.EstGrup_IdEstruct_FK AS IdEstructura, g.EstGrup_IdGrupo AS IdGrupo, g.EstGrup_JsonData AS JsonData, e.SimuladorId AS IdSimulador,
         g.Sis_CreadoEn AS CreadoEn, g.Sis_CreadoPor AS CreadoPor, g.Sis_ModificadoEn AS ModificadoEn, g.Sis_ModificadoPor AS ModificadoPor
  FROM EstructuJsonGrupo g JOIN EstructuJson e ON e.IdEstruct = g.EstGrup_IdEstruct_FK
  WHERE g.EstGrup_IdGrupo = IdGrupo AND e.SimuladorId = IdSimulador AND (Tutor IS NULL OR g.Sis_CreadoPor = Tutor)
  ORDER BY g.EstGrup_Id_PK;
END //

CREATE PROCEDURE Sp_Jugada_SelectByIdSimulador(IN IdSimulador INT)
BEGIN
  SELECT j.Ju_Id_PK AS Id, j.Ju_IdSimulador_FK AS IdSimulador, j.Ju_Orden AS Orden FROM Jugada j WHERE j.Ju_IdSimulador_FK = IdSimulador ORDER BY j.Ju_Id_PK;
END //

CREATE PROCEDURE Sp_Jugada_Insert(IN IdSimulador INT, IN Orden INT)
BEGIN
  INSERT INTO Jugada (Ju_IdSimulador_FK, Ju_Orden) VALUES (IdSimulador, Orden);
  SELECT 'True';
END //

CREATE PROCEDURE Sp_Jugada_Update(IN Id INT, IN Orden INT, IN IdSimulador INT)
BEGIN
  UPDATE Jugada j SET j.Ju_Orden = Orden, j.Ju_IdSimulador_FK = IdSimulador WHERE j.Ju_Id_PK = Id;
  SELECT IF(ROW_COUNT() > 0, 'True', 'False');
END //

CREATE PROCEDURE Sp_Jugada_Delete(IN Id INT)
BEGIN
  DELETE j FROM Jugada j WHERE j.Ju_Id_PK = Id;
  SELECT IF(ROW_COUNT() > 0, 'True', 'False');
END //

CREATE PROCEDURE Sp_JugadaGrupo_Select(IN IdGrupo VARCHAR(255))
BEGIN
  SELECT g.JuGrup_Id_PK AS Id, g.JuGrup_FechaInicio AS FechaInicio, g.JuGrup_FechaFin AS FechaFin, g.JUGrup_IdJugada_FK AS IdJugadaFk, g.JuGrup_Estado AS Estado,
         g.JuGrup_DineroInicial AS DineroInicial, g.JuGrup_IdGrupo AS IdGrupo, g.Sis_CreadoEn AS CreadoEn, g.Sis_CreadoPor AS CreadoPor, g.Sis_ModificadoEn AS ModificadoEn, g.Sis_ModificadoPor AS ModificadoPor
  FROM JugadaGrupo g WHERE g.JuGrup_IdGrupo = IdGrupo ORDER BY g.JUGrup_IdJugada_FK;
END //

CREATE PROCEDURE Sp_JugadaGrupo_Create(IN IdJugadaFk INT, IN IdGrupo VARCHAR(255), IN FechaInicio DATETIME, IN FechaFin DATETIME, IN Estado BOOLEAN, IN DineroInicial DECIMAL(18,2), IN CreadoPor VARCHAR(255))
BEGIN
  INSERT INTO JugadaGrupo (JUGrup_IdJugada_FK, JuGrup_IdGrupo, JuGrup_FechaInicio, JuGrup_FechaFin, JuGrup_Estado, JuGrup_DineroInicial, Sis_CreadoEn, Sis_CreadoPor)
  VALUES (IdJugadaFk, IdGrupo, FechaInicio, FechaFin, Estado, DineroInicial, NOW(), CreadoPor);
  SELECT 'True';
END //

CREATE PROCEDURE Sp_JugadaGrupo_Update(IN Id INT, IN IdGrupo VARCHAR(255), IN FechaInicio DATETIME, IN FechaFin DATETIME, IN Estado BOOLEAN, IN DineroInicial DECIMAL(18,2), IN ModificadoPor VARCHAR(255))
BEGIN
  UPDATE JugadaGrupo g SET g.JuGrup_IdGrupo = IdGrupo, g.JuGrup_FechaInicio = FechaInicio, g.JuGrup_FechaFin = FechaFin, g.JuGrup_Estado = Estado,
         g.JuGrup_DineroInicial = DineroInicial, g.Sis_ModificadoEn = NOW(), g.Sis_ModificadoPor = ModificadoPor
  WHERE g.JuGrup_Id_PK = Id;
  SELECT IF(ROW_COUNT() > 0, 'True', 'False');
END //

CREATE PROCEDURE Sp_JugadaGrupo_Delete(IN IdJugadaGrupo INT)
BEGIN
  DELETE g FROM JugadaGrupo g WHERE g.JuGrup_Id_PK = IdJugadaGrupo;
  SELECT IF(ROW_COUNT() > 0, 'True', 'False');
END //

CREATE PROCEDURE Sp_Jugadas_Insert(IN fechaInicial DATETIME, IN fechaFinal DATETIME, IN Orden INT, IN DineroInicial BIGINT, IN SimuladorId INT)
BEGIN
  DECLARE registro DATETIME DEFAULT NOW();
  IF Orden > 1 THEN
    SELECT COALESCE(MAX(j.FechaRegistro), registro) INTO registro FROM Jugadas j WHERE j.SimuladorId = SimuladorId;
  END IF;
  INSERT INTO Jugadas (FechaInicial, FechaFinal, FechaRegistro, Orden, DineroInicial, SimuladorId) VALUES (fechaInicial, fechaFinal, registro, Orden, DineroInicial, SimuladorId);
END //

CREATE PROCEDURE Sp_Jugadas_Update(IN FechaInicial DATETIME, IN FechaFinal DATETIME, IN FechaRegistro DATETIME, IN SimuladorId INT, IN Orden INT, IN DineroInicial BIGINT)
BEGIN
  UPDATE Jugadas j SET j.FechaInicial = FechaInicial, j.FechaFinal = FechaFinal, j.DineroInicial = DineroInicial
  WHERE j.SimuladorId = SimuladorId AND j.FechaRegistro = FechaRegistro AND j.Orden = Orden;
END //

CREATE PROCEDURE Sp_Jugadas_Delete(IN FechaRegistro DATETIME, IN SimuladorId INT)
BEGIN
  DELETE j FROM Jugadas j WHERE j.FechaRegistro = FechaRegistro AND j.SimuladorId = SimuladorId;
END //

CREATE PROCEDURE Sp_Jugadas_SelectToTutor(IN SimuladorId INT)
BEGIN
  SELECT j.Id, j.FechaInicial, j.FechaFinal, j.FechaRegistro, j.Orden, j.DineroInicial, j.SimuladorId FROM Jugadas j WHERE j.SimuladorId = SimuladorId ORDER BY j.Orden, j.Id;
END //

CREATE PROCEDURE Sp_Jugadas_Select(IN SimuladorId INT)
BEGIN
  SELECT j.DineroInicial, j.Orden, j.FechaFinal FROM Jugadas j
  WHERE j.SimuladorId = SimuladorId AND j.FechaFinal >= NOW() ORDER BY j.Orden;
END //

CREATE PROCEDURE Sp_InsertLogSimuladores(IN `User` VARCHAR(255), IN UserGroup VARCHAR(255), IN IdSimulador INT, IN Json LONGTEXT, IN Error LONGTEXT, IN Message LONGTEXT, IN StackTrace LONGTEXT, IN `Inner` LONGTEXT)
BEGIN
  INSERT INTO LogSimuladores (LogSim_User, LogSim_UserGroup, LogSim_IdSimulador_Fk, LogSim_Json, LogSim_Error, LogSim_Ex_Message, LogSim_Ex_StackTrace, LogSim_Ex_Inner, LogSim_Date)
  VALUES (`User`, UserGroup, IdSimulador, Json, Error, Message, StackTrace, `Inner`, NOW());
END //

CREATE PROCEDURE SP_Calificaciones(IN Opcion INT, IN Id_Estudiante VARCHAR(255), IN Id_Grupo VARCHAR(255), IN Subgrupo VARCHAR(255), IN Calificacion LONGTEXT)
BEGIN
  IF Opcion = 3000 THEN
    INSERT INTO Calificaciones (Id_Estudiante, Id_Grupo, SubGrupo, Calificacion, Creado_Por, Fecha_Creacion) VALUES (Id_Estudiante, Id_Grupo, Subgrupo, Calificacion, Id_Estudiante, NOW());
  ELSEIF Opcion = 4000 THEN
    UPDATE Calificaciones c SET c.Calificacion = Calificacion, c.Fecha_Actualizacion = NOW() WHERE c.Id_Estudiante = Id_Estudiante AND c.Id_Grupo = Id_Grupo;
  END IF;
  SELECT c.ID, c.Id_Estudiante, c.Id_Grupo, c.SubGrupo, c.Calificacion, c.Creado_Por, c.Fecha_Creacion, c.Fecha_Actualizacion FROM Calificaciones c
  WHERE c.Id_Grupo = Id_Grupo AND (Opcion = 2000 OR c.Id_Estudiante = Id_Estudiante) ORDER BY c.ID;
END //

CREATE PROCEDURE ReporteSimulador(IN SimuladorId INT, IN IdGrupo VARCHAR(255))
BEGIN
  SELECT u.IdUsuario, CONCAT(u.Nombre, ' ', u.Apellido) AS Usuario,
         CONCAT(CAST(COALESCE(ROUND(100 * MAX(d.PasoId) / NULLIF((SELECT COUNT(*) FROM Pasos p WHERE p.SimuladorId = SimuladorId), 0)), 0) AS CHAR), '%') AS Progreso
  FROM Usuario u LEFT JOIN DataSimulacion d ON d.IdentAlumno = u.IdUsuario AND d.SimuladorId = SimuladorId AND d.IdGrupo = u.Grupo
  WHERE u.Grupo = IdGrupo AND u.RolId = 5
  GROUP BY u.IdUsuario, u.Nombre, u.Apellido ORDER BY u.IdUsuario;
END //

DELIMITER ;
