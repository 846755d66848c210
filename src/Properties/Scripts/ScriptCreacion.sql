-- Creación de la base de datos: tablas del modelo BD y filas predefinidas
CREATE TABLE [dbo].[PAC_Imagen] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Imagen] VARBINARY(MAX) NULL,
    [Icono32] VARBINARY(MAX) NULL,
    [Formato] NVARCHAR(10) NULL,
    [TamX] INT NULL,
    [TamY] INT NULL
)
GO
CREATE TABLE [dbo].[PAC_Persona] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDTipoDocumento] INT NOT NULL,
    [Documento] NVARCHAR(50) NULL,
    [PIN] NVARCHAR(20) NULL,
    [NombreCompleto] NVARCHAR(200) NULL,
    [TelefonoFijo] NVARCHAR(50) NULL,
    [TelefonoMovil] NVARCHAR(50) NULL,
    [TelefonoTrabajo] NVARCHAR(50) NULL,
    [TelefonoAdicional] NVARCHAR(50) NULL
)
GO
CREATE TABLE [dbo].[PAC_TelefonosContactosCliente] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDCliente] INT NOT NULL,
    [IDContacto] INT NOT NULL,
    [Nombre] NVARCHAR(250) NULL,
    [TipoTelefono] INT NOT NULL,
    [Telefono] NVARCHAR(50) NULL,
    [Visible] BIT NOT NULL,
    [Favorito] BIT NOT NULL
)
GO
CREATE TABLE [dbo].[CLI_Cliente_Contacto] (
    [IDCliente] INT NOT NULL,
    [IDPersona] INT NOT NULL,
    PRIMARY KEY ([IDCliente], [IDPersona])
)
GO
CREATE TABLE [dbo].[PGT_VersionBD] (
    [Version] INT NOT NULL PRIMARY KEY,
    [Idioma] INT NULL,
    [Tipo] NVARCHAR(50) NULL
)
GO
CREATE TABLE [dbo].[PGT_Perfil] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL
)
GO
CREATE TABLE [dbo].[PGT_Configuracion] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Configuracion] XML NULL
)
GO
CREATE TABLE [dbo].[PREA_TipoJornada] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL
)
GO
CREATE TABLE [dbo].[PREA_GrupoMarcaPeriodoTipoJornada] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL,
    [IDTipoJornada] INT NOT NULL
)
GO
CREATE TABLE [dbo].[VIS_Visita] (
    [ID] INT NOT NULL PRIMARY KEY,
    [FechaInicio] DATETIME NOT NULL,
    [FechaFin] DATETIME NULL
)
GO
CREATE TABLE [dbo].[VIS_VisitaPersona] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDVisita] INT NOT NULL,
    [IDPersona] INT NOT NULL,
    [IDHistoricoPerfilPersona] INT NULL,
    [IDPerfil] INT NULL
)
GO
CREATE TABLE [dbo].[ACC_Perfil] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL
)
GO
CREATE TABLE [dbo].[ACC_HistoricoPerfilPersona] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDPersona] INT NOT NULL,
    [IDPerfil] INT NOT NULL,
    [FechaInicio] DATETIME NULL,
    [FechaFin] DATETIME NULL
)
GO
CREATE TABLE [dbo].[ACC_Persona] (
    [IDPersona] INT NOT NULL PRIMARY KEY,
    [IDPerfil] INT NULL
)
GO
CREATE TABLE [dbo].[ACC_Acceso] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Codigo] NVARCHAR(50) NULL,
    [Fecha] DATETIME NOT NULL,
    [IDRecurso] INT NOT NULL,
    [IDTipoEstado] INT NOT NULL,
    [IDTipoIdentificacion] INT NOT NULL,
    [Permitido] BIT NOT NULL,
    [IDPersona] INT NULL
)
GO
CREATE TABLE [dbo].[REC_Recurso] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDTipoRecurso] INT NOT NULL,
    [IDPersona] INT NULL,
    [Configuracion] XML NULL
)
GO
CREATE TABLE [dbo].[ACC_Lector_ZonasAcceso] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDRecurso] INT NOT NULL,
    [IDZonaOrigen] INT NOT NULL,
    [IDZonaDestino] INT NOT NULL
)
GO
CREATE TABLE [dbo].[TRA_GrupoTrabajador] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL,
    [EsSupervisorLocal] BIT NOT NULL,
    [IDTipoTrabajador] INT NULL
)
GO
CREATE TABLE [dbo].[TRA_Trabajador] (
    [IDPersona] INT NOT NULL PRIMARY KEY,
    [IDGrupoTrabajador] INT NULL,
    [IDTipoTrabajador] INT NULL
)
GO
CREATE TABLE [dbo].[SBA_TipoTrabajador] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL
)
GO
CREATE TABLE [dbo].[SBA_TipoMotivoAccion] (
    [ID] INT NOT NULL PRIMARY KEY,
    [Nombre] NVARCHAR(100) NULL,
    [Activo] BIT NOT NULL,
    [RealizarEnHabitacion] BIT NOT NULL,
    [IDTipoAccion] INT NOT NULL
)
GO
CREATE TABLE [dbo].[SBA_TipoMotivoAccion_TipoTrabajador] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDTipoMotivoAccion] INT NOT NULL,
    [IDTipoTrabajador] INT NOT NULL,
    [IDTipoAccion] INT NOT NULL
)
GO
CREATE TABLE [dbo].[SBA_Aviso] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDTipoOrigen] INT NOT NULL,
    [IDOrigen] INT NULL,
    [IDZona] INT NULL
)
GO
CREATE TABLE [dbo].[SBA_DisparoAviso] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDAviso] INT NOT NULL
)
GO
CREATE TABLE [dbo].[SBA_PersonalEnHabitacion] (
    [ID] INT NOT NULL PRIMARY KEY,
    [IDDisparoAviso] INT NOT NULL,
    [IDTipoActor] INT NOT NULL,
    [IDActor] INT NOT NULL,
    [FechaEntrada] DATETIME NOT NULL,
    [FechaSalida] DATETIME NULL
)
GO
CREATE TABLE [dbo].[SBA_Presencia] (
    [UUIDPresencia] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [IDZona] INT NULL,
    [IDTerminal] INT NULL,
    [IDPersonal] INT NULL,
    [FechaInicio] DATETIME NOT NULL,
    [TipoPresenciaInicio] INT NOT NULL,
    [IDRecursoInicio] INT NULL,
    [FechaFin] DATETIME NULL,
    [TipoPresenciaFin] INT NOT NULL,
    [IDRecursoFin] INT NULL,
    [IDTipoTrabajador] INT NULL
)
GO
CREATE TABLE [dbo].[SBA_Actividad] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDPresencia] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[SBA_Actividad_DisparoAviso] (
    [ID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDActividad] INT NOT NULL,
    [IDDisparoAviso] INT NOT NULL
)
GO
INSERT INTO [dbo].[SBA_TipoTrabajador] ([ID], [Nombre]) VALUES (-1, N'Cuidador')
GO
INSERT INTO [dbo].[SBA_TipoTrabajador] ([ID], [Nombre]) VALUES (-2, N'Enfermero')
GO
INSERT INTO [dbo].[SBA_TipoTrabajador] ([ID], [Nombre]) VALUES (-3, N'Médico')
GO
INSERT INTO [dbo].[TRA_GrupoTrabajador] ([ID], [Nombre], [EsSupervisorLocal], [IDTipoTrabajador]) VALUES (-3, N'Supervisores', 0, NULL)
GO
INSERT INTO [dbo].[TRA_GrupoTrabajador] ([ID], [Nombre], [EsSupervisorLocal], [IDTipoTrabajador]) VALUES (-5, N'Cuidadores', 0, NULL)
GO
INSERT INTO [dbo].[TRA_GrupoTrabajador] ([ID], [Nombre], [EsSupervisorLocal], [IDTipoTrabajador]) VALUES (-7, N'Médicos', 0, NULL)
GO
INSERT INTO [dbo].[TRA_GrupoTrabajador] ([ID], [Nombre], [EsSupervisorLocal], [IDTipoTrabajador]) VALUES (-10, N'Enfermería', 0, NULL)
GO
INSERT INTO [dbo].[PGT_Configuracion] ([ID], [Configuracion]) VALUES (1, '<Configuracion><PeriodicidadNotificacion>CadaXDias</PeriodicidadNotificacion><UnidadesNotificacion>1</UnidadesNotificacion><HoraNotificacionDiaria>23</HoraNotificacionDiaria><EmailNotificacionDestino></EmailNotificacionDestino><EmailNotificacionErrorServidorDestino></EmailNotificacionErrorServidorDestino></Configuracion>')
GO
INSERT INTO [dbo].[PGT_VersionBD] ([Version], [Idioma], [Tipo]) VALUES (16845571, 1, N'Residencias')
