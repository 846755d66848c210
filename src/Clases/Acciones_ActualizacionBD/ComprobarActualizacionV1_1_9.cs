/*
 * EjecutarCodigoPOST reads the XML configuration in PGT_Configuracion row 1 and adds any missing
 * notification elements with defaults. If the periodicity is "Inmediato" and either destination
 * contains the default domain value, it switches to a daily schedule at hour 23. It then writes
 * the XML back with a raw UPDATE. ComprobarActualizacionV27 gives unique names to
 * PREA_GrupoMarcaPeriodoTipoJornada rows whose Nombre is empty.
 */
using BD;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace InterfazBD.Clases.Acciones_ActualizacionBD
{
    public class ComprobarActualizacionV1_1_9 : ComprobarBD
    {
        /// <summary>
        /// 0x01010900 = 16845056 reads as version 1.1.9.0.
        /// </summary>
        public override int Version => 16845056;

        public override void EjecutarCodigoPRE(BD.BDDataContext DC)
        {
        }

        public override void EjecutarCodigoPOST(BD.BDDataContext DC)
        {
            // A missing row or a null XML ends the step without changes.
            var configuracionDB = DC.PGT_Configuracions.Select(x => new { x.ID, x.Configuracion }).FirstOrDefault(x => x.ID == 1);
            if (configuracionDB == null || configuracionDB.Configuracion == null)
            {
                return;
            }
            // The row was read through an anonymous projection, so it is not change-tracked. Edits
            // to this XElement are saved only by the explicit UPDATE below.
            XElement configElement = configuracionDB.Configuracion;
            // Defaults added here are persisted only if the rewrite branch below runs; otherwise
            // they stay in memory.
            if (configElement.Element("PeriodicidadNotificacion") == null)
            {
                XElement pn = new XElement("PeriodicidadNotificacion", "Inmediato");
                configElement.Add(pn);
            }
            if (configElement.Element("EmailNotificacionDestino") == null)
            {
                XElement pn = new XElement("EmailNotificacionDestino", "fenbenia.es");
                configElement.Add(pn);
            }
            if (configElement.Element("EmailNotificacionErrorServidorDestino") == null)
            {
                XElement pn = new XElement("EmailNotificacionErrorServidorDestino", "fenbenia.es");
                configElement.Add(pn);
            }
            if (configElement.Element("PeriodicidadNotificacion").Value == "Inmediato")
            {
                // Both destinations are lowercased, so the domain match ignores case.
                if (configElement.Element("EmailNotificacionDestino").Value.ToLower().Contains("fenbenia.es") || configElement.Element("EmailNotificacionErrorServidorDestino").Value.ToLower().Contains("fenbenia.es"))
                {
                    configElement.Element("PeriodicidadNotificacion").Value = "CadaXDias";
                    // UnidadesNotificacion and HoraNotificacionDiaria are not created above, so
                    // they must already exist; Element returns null and the call would throw
                    // otherwise.
                    configElement.Element("UnidadesNotificacion").RemoveAttributes();
                    configElement.Element("UnidadesNotificacion").Value = "1";
                    configElement.Element("HoraNotificacionDiaria").RemoveAttributes();
                    configElement.Element("HoraNotificacionDiaria").Value = "23";
                    // ExecuteCommand sends {0} as a parameter, not as spliced text.
                    string sql = "UPDATE PGT_Configuracion SET Configuracion = {0} WHERE ID = 1";
                    DC.ExecuteCommand(sql, configElement.ToString());
                    DC.SubmitChanges();
                }
            }

        }
    }

    public class ComprobarActualizacionV27 : ComprobarBD
    {
        public override int Version => 26;

        public override void EjecutarCodigoPRE(BD.BDDataContext DC)
        {
            // All rows are loaded first so every candidate name is checked against every existing
            // name.
            var nombresGrupos_GMPT = DC.PREA_GrupoMarcaPeriodoTipoJornadas.ToList();
            foreach (var gmpt in nombresGrupos_GMPT.Where(x => string.IsNullOrEmpty(x.Nombre)))
            {
                int i = 1;
                string nombreNuevo = "";
                // The loop tries TipoJornada name plus "_1", "_2" and so on until the name is
                // unused. Example: type "Noche" with "Noche_1" already taken gives "Noche_2". Each
                // name is assigned before the next row is handled, so later rows see it and cannot
                // reuse it.
                do
                {
                    nombreNuevo = gmpt.PREA_TipoJornada.Nombre + "_" + i.ToString();
                    i++;
                }
                while (nombresGrupos_GMPT.Select(x => x.Nombre).Contains(nombreNuevo));
                gmpt.Nombre = nombreNuevo;
            }
        }
    }
}
