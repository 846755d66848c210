-- Nombres de las filas predefinidas (en)
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Caregiver' WHERE [ID] = -1
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Nurse' WHERE [ID] = -2
GO
UPDATE [dbo].[SBA_TipoTrabajador] SET [Nombre] = N'Doctor' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Supervisors' WHERE [ID] = -3
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Caregivers' WHERE [ID] = -5
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Doctors' WHERE [ID] = -7
GO
UPDATE [dbo].[TRA_GrupoTrabajador] SET [Nombre] = N'Nursing' WHERE [ID] = -10
