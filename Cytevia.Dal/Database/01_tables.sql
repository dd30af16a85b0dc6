-- Tables of the entity classes of Cytevia.Dal (columns as the classes declare them).

CREATE TABLE CargueRueda (
  Id_Pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nemotecnico LONGTEXT,
  ValorCierre DECIMAL(18,2) NOT NULL,
  IdCargue INT NOT NULL,
  IdRuedaFk INT,
  Sis_CreadoPor VARCHAR(255),
  Sis_CreadoEn DATETIME,
  NumeroRueda INT
);

CREATE TABLE Categoria (
  IdCategoria INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  NomCat VARCHAR(255),
  Descripcio LONGTEXT
);

CREATE TABLE DataSimulacion (
  IdSimulacion INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IdentAlumno VARCHAR(255),
  DatosVarsJson LONGTEXT,
  IdGrupo VARCHAR(255),
  Anio INT NOT NULL,
  Periodo INT NOT NULL,
  PasoId INT NOT NULL,
  SimuladorId INT NOT NULL,
  IdSubGrupo VARCHAR(255),
  Grupal TINYINT(1) NOT NULL,
  SimulacionPrueba TINYINT(1) NOT NULL,
  Sis_FechaCreacion DATETIME,
  Sis_FechaActualizacion DATETIME
);

CREATE TABLE Empresas (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nit VARCHAR(255),
  RazonSocial LONGTEXT,
  Elegida TINYINT(1)
);

CREATE TABLE EstadosFinancieros (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Empresa INT NOT NULL,
  TipoVariacion VARCHAR(255),
  Anio INT NOT NULL,
  Disponible LONGTEXT,
  InversionesCP LONGTEXT,
  DeudoresCP LONGTEXT,
  InventariosCP LONGTEXT,
  OtrosActivosCp LONGTEXT,
  TotalActivoCorriente LONGTEXT,
  InversionesLp LONGTEXT,
  DeudoresLp LONGTEXT,
  PropiedadesPlantaYEquipo LONGTEXT,
  OtrosActivosLp LONGTEXT,
  TotalActivoNoCorriente LONGTEXT,
  TotalActivo LONGTEXT,
  ObligacionesBancarias LONGTEXT,
  Proveedores LONGTEXT,
  OtrosPasivosCp LONGTEXT,
  ObligacionesLaboralesCp LONGTEXT,
  EstimadosYProvisionesCp LONGTEXT,
  TotalPasivoCorriente LONGTEXT,
  ObligacionesFinancieras LONGTEXT,
  CtasXPagarLp LONGTEXT,
  EstimadosYProvisionesLp LONGTEXT,
  OtrosPasivosLp LONGTEXT,
  TotalPasivoNoCorriente LONGTEXT,
  TotalPasivo LONGTEXT,
  CapitalSocial LONGTEXT,
  SuperavitDeCapital LONGTEXT,
  Reservas LONGTEXT,
  RevalorizacionDelPatrimonio LONGTEXT,
  UtilidadesDelEjercicio LONGTEXT,
  UtilidadesRetenidas LONGTEXT,
  SuperavitPorValorizaciones LONGTEXT,
  TotalPatrimonio LONGTEXT,
  TotalPasivoYPatrimonio LONGTEXT
);

CREATE TABLE EstructuJson (
  IdEstruct INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  JsonData LONGTEXT,
  SimuladorId INT NOT NULL
);

CREATE TABLE HistoricoDataSimulacion (
  IdHistorico INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IdSimulacion INT NOT NULL,
  IdentAlumno VARCHAR(255),
  DatosVarsJson LONGTEXT,
  IdGrupo VARCHAR(255),
  Anio INT,
  Periodo INT,
  PasoId INT,
  SimuladorId INT,
  IdSubGrupo VARCHAR(255),
  Grupal TINYINT(1),
  SimulacionPrueba TINYINT(1),
  Sis_FechaCreacion DATETIME,
  Sis_FechaActualizacion DATETIME
);

CREATE TABLE IndicadoresFinancieros (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Empresa INT NOT NULL,
  Anio INT NOT NULL,
  RotacionDeCartera LONGTEXT,
  RotacionInventarios LONGTEXT,
  RotacionProveedores LONGTEXT,
  RazonCorriente LONGTEXT,
  PruebaAcida LONGTEXT,
  CapitalDeTrabajo LONGTEXT,
  NivelDeEndeudamiento LONGTEXT,
  CrecimientoVentas LONGTEXT,
  CrecimientoUtilidad LONGTEXT,
  MargenDeUtilidad LONGTEXT,
  RentabilidadDelActivo LONGTEXT,
  RentabilidadDelPatrimonio LONGTEXT,
  CoberturaDeIntereses LONGTEXT,
  Gao LONGTEXT,
  Gaf LONGTEXT,
  Gat LONGTEXT
);

CREATE TABLE Jugadas (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  FechaInicial DATETIME NOT NULL,
  FechaFinal DATETIME NOT NULL,
  FechaRegistro DATETIME NOT NULL,
  Orden INT NOT NULL,
  DineroInicial BIGINT,
  SimuladorId INT
);

CREATE TABLE Listas (
  IdLista INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Valor INT NOT NULL,
  Texto LONGTEXT,
  NombreLista INT NOT NULL,
  IdTipo INT NOT NULL
);

CREATE TABLE LogCargueRueda (
  IdLogCargueRueda INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id_Pk INT,
  Nemotecnico LONGTEXT,
  ValorCierre DECIMAL(18,2),
  IdCargue INT,
  IdRuedaFk INT,
  Sis_CreadoPor VARCHAR(255),
  Sis_CreadoEn DATETIME,
  NumeroRueda INT,
  Estado LONGTEXT
);

CREATE TABLE NombreListas (
  IdNombre INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(255)
);

CREATE TABLE Pasos (
  PasoId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Descripcion LONGTEXT,
  UrlPaso LONGTEXT,
  SimuladorId INT NOT NULL,
  urlVideo LONGTEXT,
  paso INT,
  texto LONGTEXT,
  title LONGTEXT
);

CREATE TABLE Preguntas (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Banco VARCHAR(255),
  Pregunta LONGTEXT,
  Anio INT NOT NULL,
  TipoAnalisis VARCHAR(255),
  Tabla VARCHAR(255),
  Campo VARCHAR(255),
  Realimentacion LONGTEXT
);

CREATE TABLE Rueda (
  Id_Pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  NumRueda INT NOT NULL,
  FechaApertura DATETIME NOT NULL,
  HoraApertura TIME NOT NULL,
  FechaCierre DATETIME NOT NULL,
  HoraCierre TIME NOT NULL,
  CapitalPortafolio DECIMAL(18,2) NOT NULL,
  HasLarga TINYINT(1) NOT NULL,
  DiasFestivos LONGTEXT,
  Sis_CreadoPor VARCHAR(255),
  Sis_CreadoEn DATETIME NOT NULL,
  Sis_ModificadoPor VARCHAR(255),
  Sis_ModificadoEn DATETIME,
  IdGrupo VARCHAR(255)
);

CREATE TABLE Simulador (
  IdSimulador INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  NomSimulador VARCHAR(255),
  Descripcion LONGTEXT,
  Categoria INT NOT NULL
);

CREATE TABLE VarEconomica (
  Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(255),
  Periodo1 DOUBLE,
  Periodo2 DOUBLE,
  Periodo3 DOUBLE,
  Periodo4 DOUBLE,
  Periodo5 DOUBLE,
  Sis_CreadoEn DATETIME NOT NULL,
  Sis_CreadoPor VARCHAR(255),
  Sis_ModificadoEn DATETIME,
  Sis_ModificadoPor VARCHAR(255)
);

CREATE TABLE EstadosResultados (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Empresa INT NOT NULL,
  Anio INT NOT NULL,
  TipoAnalisis VARCHAR(255),
  IngresosOperacionales LONGTEXT,
  CostoDeVentas LONGTEXT,
  UtilidadBruta LONGTEXT,
  GastosDeAdministracion LONGTEXT,
  GastosDeComercializacion LONGTEXT,
  UtilidadOperacional LONGTEXT,
  IngresosNoOperacionales LONGTEXT,
  GastosFinancieros LONGTEXT,
  GastosNoOperacionales LONGTEXT,
  UtilidadAntesDeImpuestos LONGTEXT,
  ImpuestoDeRenta LONGTEXT,
  UtilidadNetaUdi LONGTEXT
);

CREATE TABLE LogRueda (
  IdLog INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id_Pk INT,
  NumRueda INT,
  FechaApertura DATETIME,
  HoraApertura TIME,
  FechaCierre DATETIME,
  HoraCierre TIME,
  CapitalPortafolio DECIMAL(18,2),
  HasLarga TINYINT(1),
  DiasFestivos LONGTEXT,
  Sis_CreadoPor VARCHAR(255),
  Sis_CreadoEn DATETIME
);

CREATE TABLE EstructuJsonGrupo (
  EstGrup_Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  EstGrup_IdEstruct_FK INT NOT NULL,
  EstGrup_IdGrupo VARCHAR(255),
  EstGrup_JsonData LONGTEXT,
  Sis_CreadoEn DATETIME NOT NULL,
  Sis_CreadoPor VARCHAR(255),
  Sis_ModificadoEn DATETIME,
  Sis_ModificadoPor VARCHAR(255)
);

CREATE TABLE Jugada (
  Ju_Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Ju_IdSimulador_FK INT NOT NULL,
  Ju_Orden INT NOT NULL
);

CREATE TABLE JugadaGrupo (
  JuGrup_Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  JUGrup_IdJugada_FK INT NOT NULL,
  JuGrup_IdGrupo VARCHAR(255),
  JuGrup_FechaInicio DATETIME NOT NULL,
  JuGrup_FechaFin DATETIME NOT NULL,
  JuGrup_Estado TINYINT(1) NOT NULL,
  JuGrup_DineroInicial DECIMAL(18,2),
  Sis_CreadoEn DATETIME NOT NULL,
  Sis_CreadoPor VARCHAR(255),
  Sis_ModificadoEn DATETIME,
  Sis_ModificadoPor VARCHAR(255)
);

CREATE TABLE LogSimuladores (
  LogSim_Id_Pk INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  LogSim_User VARCHAR(255),
  LogSim_UserGroup LONGTEXT,
  LogSim_IdSimulador_Fk INT NOT NULL,
  LogSim_Ex_Message LONGTEXT,
  LogSim_Ex_StackTrace LONGTEXT,
  LogSim_Ex_Inner LONGTEXT,
  LogSim_Date DATETIME,
  LogSim_Json LONGTEXT,
  LogSim_Error LONGTEXT
);

CREATE TABLE AuditoriaApi (
  AuditoriaId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RequestURI LONGTEXT,
  Accion LONGTEXT,
  Respuesta LONGTEXT,
  Fecha DATETIME,
  Duracion TIME,
  ObejtoEntrada LONGTEXT
);

CREATE TABLE EmailConfiguration (
  Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Email LONGTEXT,
  PassEmail LONGTEXT,
  Host LONGTEXT,
  Port INT NOT NULL,
  `SSL` TINYINT(1) NOT NULL,
  Active TINYINT(1) NOT NULL,
  Notificacion TINYINT(1) NOT NULL
);

CREATE TABLE ErrorNotificacion (
  Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id_FK_Notificacion INT NOT NULL,
  ErrorCode LONGTEXT,
  DateSubmit DATETIME NOT NULL
);

CREATE TABLE Notificacion (
  Id_PK INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RegistrationDate DATETIME NOT NULL,
  EmailFromConfig INT NOT NULL,
  EmailTo LONGTEXT,
  CC LONGTEXT,
  CCO LONGTEXT,
  SubjectMail LONGTEXT,
  Body LONGTEXT,
  IsHTML TINYINT(1) NOT NULL,
  Attached LONGTEXT,
  CreatedBy LONGTEXT,
  PendingSubmit TINYINT(1) NOT NULL,
  SubmittedSuccess TINYINT(1) NOT NULL,
  DateSubmit DATETIME NOT NULL,
  ErrorSubmit TINYINT(1) NOT NULL
);

CREATE TABLE Calificaciones (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id_Estudiante VARCHAR(255),
  Id_Grupo VARCHAR(255),
  SubGrupo VARCHAR(255),
  Calificacion LONGTEXT,
  Creado_Por VARCHAR(255),
  Fecha_Creacion DATETIME NOT NULL,
  Fecha_Actualizacion DATETIME
);

CREATE TABLE Historico_Calificaciones (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ID_Calificaciones INT NOT NULL,
  Id_Estudiante VARCHAR(255),
  Id_Grupo VARCHAR(255),
  SubGrupo VARCHAR(255),
  Calificacion LONGTEXT,
  Creado_Por VARCHAR(255),
  Fecha_Creacion DATETIME NOT NULL
);

CREATE TABLE Opciones_Preguntas (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id_Pregunta INT,
  Opcion LONGTEXT,
  Correcta TINYINT(1) NOT NULL,
  Orden INT NOT NULL,
  Creado_Por VARCHAR(255),
  Fecha_Creacion DATETIME NOT NULL,
  Fecha_Actualizacion DATETIME,
  Estado TINYINT(1) NOT NULL
);

CREATE TABLE Preguntas_Simuladores (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Id_Simulador INT NOT NULL,
  Nivel INT NOT NULL,
  Pregunta LONGTEXT,
  Creado_Por VARCHAR(255),
  Fecha_Creacion DATETIME NOT NULL,
  Fecha_Actualizacion DATETIME,
  Estado TINYINT(1) NOT NULL
);
