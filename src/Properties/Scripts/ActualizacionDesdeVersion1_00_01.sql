-- Actualización desde la versión 1.0.1: la base queda en la siguiente versión
UPDATE [dbo].[PGT_VersionBD] SET [Version] = 16777473
