-- Nombres de las filas predefinidas (fr)
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Aide-soignant' WHERE [ID] = -1
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Infirmier' WHERE [ID] = -2
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Médecin' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Superviseurs' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Aides-soignants' WHERE [ID] = -5
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Médecins' WHERE [ID] = -7
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Soins infirmiers' WHERE [ID] = -10
