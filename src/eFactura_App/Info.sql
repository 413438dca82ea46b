-- Esquema de Info.sdf. El programa crea la base desde este archivo cuando falta.
-- Los INSERT de clsConexion no nombran columnas: el orden de las columnas importa.
CREATE TABLE Users (
    ProfileName NVARCHAR(100),
    NIT NVARCHAR(100),
    UserName NVARCHAR(100),
    Requestor NVARCHAR(100),
    Servidor NVARCHAR(20),
    Procesos INT,
    Type NVARCHAR(20),
    FolderPath NVARCHAR(500),
    DestPath NVARCHAR(500),
    Files NVARCHAR(2),
    xmlPath NVARCHAR(500),
    pdfPath NVARCHAR(500),
    htmlPath NVARCHAR(500),
    Auto NVARCHAR(2),
    Hora INT,
    Minuto INT,
    Segundo INT,
    Predeterminado NVARCHAR(2)
);

CREATE TABLE Log (
    Fecha DATETIME,
    Archivo NVARCHAR(500),
    TipoActivo NVARCHAR(100),
    Serie NVARCHAR(100),
    Folio NVARCHAR(100),
    Descripcion NTEXT,
    SeEnvio NVARCHAR(1),
    Guid NVARCHAR(100),
    Servidor NVARCHAR(20),
    CreacionArchivos NTEXT
);

CREATE TABLE Totales (
    Fecha DATETIME,
    Perfil NVARCHAR(100),
    Enviados INT,
    Aceptados INT,
    Rechazados INT,
    Fallidos INT
);
