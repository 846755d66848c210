-- Nombres de las filas predefinidas (x_es_ho)
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Auxiliar de enfermería' WHERE [ID] = -1
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Enfermero' WHERE [ID] = -2
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Médico' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Supervisores' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Auxiliares de enfermería' WHERE [ID] = -5
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Médicos' WHERE [ID] = -7
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Enfermería' WHERE [ID] = -10
