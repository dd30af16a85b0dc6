-- Tables of the Ado layer (Cytevia.Ado): the learning platform's users and session tokens, the
-- final reports, the time spent on each step and the CORS origins of each environment.
CREATE TABLE Usuario (
  IdUsuario VARCHAR(255) NOT NULL PRIMARY KEY,
  Nombre VARCHAR(255) NOT NULL,
  Apellido VARCHAR(255) NOT NULL,
  Correo VARCHAR(255) NOT NULL,
  RolId INT NOT NULL,
  Rol VARCHAR(50) NOT NULL,
  Guid VARCHAR(64) NOT NULL UNIQUE,
  Grupo VARCHAR(255) NOT NULL,
  SubGrupo VARCHAR(255),
  IsGrupal TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE TokenUsuario (
  IdUsuario VARCHAR(255) NOT NULL,
  Token VARCHAR(512) NOT NULL,
  PRIMARY KEY (IdUsuario, Token)
);

CREATE TABLE InformeFinal (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IdUsuario VARCHAR(255) NOT NULL,
  IdSeccion VARCHAR(255) NOT NULL,
  IdSimulador INT NOT NULL,
  SimulacionTerminada TINYINT(1) NOT NULL,
  Path VARCHAR(1024) NOT NULL,
  NombreArchivo VARCHAR(255) NOT NULL,
  FechaCreacion DATETIME NOT NULL
);

CREATE TABLE TiempoTranscurrido (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IdUsuario VARCHAR(255) NOT NULL,
  IdSeccion VARCHAR(255),
  IdSimulador INT NOT NULL,
  HasGrupal INT NOT NULL,
  TiempoPaso TIME NOT NULL,
  NombrePaso VARCHAR(255),
  FechaCreacion DATETIME NOT NULL
);

CREATE TABLE OrigenCors (
  Ambiente INT NOT NULL PRIMARY KEY,
  Origenes VARCHAR(2048) NOT NULL
);
