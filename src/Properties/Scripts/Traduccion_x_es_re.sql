-- Nombres de las filas predefinidas (x_es_re)
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Gerocultor' WHERE [ID] = -1
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Enfermero' WHERE [ID] = -2
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Médico' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Supervisores' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Gerocultores' WHERE [ID] = -5
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Médicos' WHERE [ID] = -7
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Enfermería' WHERE [ID] = -10
