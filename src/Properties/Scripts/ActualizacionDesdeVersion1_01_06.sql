-- Actualización desde la versión 1.1.6: la base queda en la siguiente versión
UPDATE [dbo].[PGT_VersionBD] SET [Version] = 16844289
