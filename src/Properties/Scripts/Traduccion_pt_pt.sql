-- Nombres de las filas predefinidas (pt_pt)
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Cuidador' WHERE [ID] = -1
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Enfermeiro' WHERE [ID] = -2
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Médico' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Supervisores' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Cuidadores' WHERE [ID] = -5
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Médicos' WHERE [ID] = -7
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Enfermagem' WHERE [ID] = -10
