/*
 * Backfills access records for people who took part in visits and links each visit participant to
 * a profile history row. BuscarLectoresEntradaSalida runs first and fixes the entry and exit
 * readers that CrearAccesoEntrada and CrearAccesoSalida stamp on every new ACC_Acceso. Finished
 * visits get an entry access at the matched history start and an exit access at its end. Open
 * visits get only an entry access, and only when the person also has a resource of type -2.
 * Nothing is written until the single SubmitChanges at the end of EjecutarCodigoPOST.
 */
using BD;

using System.Collections.Generic;
using System.Linq;

namespace InterfazBD.Clases.Acciones_ActualizacionBD
{
    // Crear accesos para las personas que tenian visitas activas
    public class ComprobarActualizacionV35 : ComprobarBD
    {
        /// <summary>
        /// Readers whose first zone link has IDZonaOrigen -2; also used to detect existing entry
        /// accesses.
        /// </summary>
        private List<REC_Recurso> _ListaLectoresEntrada;
        /// <summary>
        /// Readers whose first zone link has IDZonaDestino -2; also used to detect existing exit
        /// accesses.
        /// </summary>
        private List<REC_Recurso> _ListaLectoresSalida;
        /// <summary>
        /// Reader assigned to new entry accesses: the first entry reader flagged EsLectorEspecial,
        /// otherwise the first entry reader.
        /// </summary>
        private REC_Recurso _LectorEntrada;
        private REC_Recurso _LectorSalida;

        public override int Version => 34;

        public override void EjecutarCodigoPOST(BDDataContext DC)
        {
            // Must run before the loops, because both CrearAcceso methods read the reader fields
            // it fills.
            BuscarLectoresEntradaSalida(DC);

            // All visits are loaded once and then split in memory into finished visits and open
            // visits.
            var lVisitas = DC.VIS_Visitas.ToList();

            foreach (VIS_Visita v in lVisitas.Where(x => x.FechaFin.HasValue).ToList())
            {
                foreach (VIS_VisitaPersona vp in v.VIS_VisitaPersonas)
                {
                    var lHistoricos = vp.PAC_Persona.ACC_HistoricoPerfilPersonas;

                    // Takes the first closed history row, in collection order, that starts up to
                    // 10 seconds before the visit or at any point until it ends. For a visit from
                    // 10:00:00 to 11:00:00, a row starting at 09:59:55 matches and one starting at
                    // 09:59:45 does not.
                    var historico = lHistoricos.FirstOrDefault(x => x.FechaFin != null && x.FechaInicio >= v.FechaInicio.AddSeconds(-10) && x.FechaInicio <= v.FechaFin);

                    if (historico != null)
                    {
                        vp.ACC_HistoricoPerfilPersona = historico;
                        vp.ACC_Perfil = historico.ACC_Perfil;

                        CrearAccesoEntrada(vp.PAC_Persona, historico.FechaInicio ?? v.FechaInicio);
                        CrearAccesoSalida(vp.PAC_Persona, historico.FechaFin ?? v.FechaFin.Value);
                    }
                }
            }

            foreach (VIS_Visita v in lVisitas.Where(x => x.FechaFin == null).ToList())
            {
                foreach (VIS_VisitaPersona vp in v.VIS_VisitaPersonas)
                {
                    // For open visits, the open history row with the latest start is used.
                    var historico = vp.PAC_Persona.ACC_HistoricoPerfilPersonas.Where(x => x.FechaFin == null).OrderByDescending(x => x.FechaInicio).FirstOrDefault();
                    var acc = vp.PAC_Persona.ACC_Persona;

                    if (historico != null && acc != null)
                    {
                        // The profile comes from the person's ACC_Persona, not from the history
                        // row.
                        vp.ACC_Perfil = acc.ACC_Perfil;
                        // No exit access is created here because the visit has not ended.
                        if (vp.PAC_Persona.REC_Recursos.Any(x => x.IDTipoRecurso == -2))
                        {
                            vp.ACC_HistoricoPerfilPersona = historico;

                            CrearAccesoEntrada(vp.PAC_Persona, historico.FechaInicio ?? v.FechaInicio);
                        }
                    }
                }
            }

            DC.SubmitChanges();
        }

        private void BuscarLectoresEntradaSalida(BDDataContext dc)
        {
            var lZonas = dc.ACC_Lector_ZonasAccesos.Select(x => x.REC_Recurso).ToList();
            // Only the first zone link of each reader decides whether it counts as an entry
            // reader.
            _ListaLectoresEntrada = lZonas.Where(x => x.ACC_Lector_ZonasAccesos.First().IDZonaOrigen == -2).ToList();
            _LectorEntrada = _ListaLectoresEntrada.FirstOrDefault();
            foreach(REC_Recurso r in _ListaLectoresEntrada)
            {
                if(EsLectorEspecial(r))
                {
                    _LectorEntrada = r;
                    break;
                }
            }

            _ListaLectoresSalida = lZonas.Where(x => x.ACC_Lector_ZonasAccesos.First().IDZonaDestino == -2).ToList();
            _LectorSalida = _ListaLectoresSalida.FirstOrDefault();
            foreach (REC_Recurso r in _ListaLectoresSalida)
            {
                if (EsLectorEspecial(r))
                {
                    _LectorSalida = r;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true only when the configuration value is "true" in any letter case; a missing
        /// value, an empty value or any exception gives false.
        /// </summary>
        private static bool EsLectorEspecial(REC_Recurso lector)
        {
            try
            {
                string sEsLector = lector.GetCampoConfiguracion("EsLectorEspecial");
                if (string.IsNullOrEmpty(sEsLector))
                {
                    return false;
                }
                else
                {
                    return sEsLector.ToUpper() == "TRUE";
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private void CrearAccesoEntrada(PAC_Persona p, System.DateTime d)
        {
            // Skips creation when the person already has an access at an entry reader within 2
            // seconds of d. For d = 12:00:00, accesses from 11:59:58 to 12:00:02 count, so running
            // this twice adds no duplicates.
            if (p.ACC_Accesos.Where(x => x.Fecha >= d.AddSeconds(-2) && x.Fecha <= d.AddSeconds(2)).ToList().Any(x => _ListaLectoresEntrada.Contains(x.REC_Recurso)))
                return;

            // The object is not added to a table directly; it is attached to the person through
            // PAC_Persona and is inserted by the SubmitChanges call in EjecutarCodigoPOST.
            new ACC_Acceso()
            {
                Codigo = "",
                Fecha = d,
                IDRecurso = _LectorEntrada.ID,
                IDTipoEstado = 1,
                IDTipoIdentificacion = 1,
                Permitido = true,
                PAC_Persona = p
            };
        }

        private void CrearAccesoSalida(PAC_Persona p, System.DateTime d)
        {
            // Same ±2 second duplicate check as the entry access, but against exit readers.
            if (p.ACC_Accesos.Where(x => x.Fecha >= d.AddSeconds(-2) && x.Fecha <= d.AddSeconds(2)).ToList().Any(x => _ListaLectoresSalida.Contains(x.REC_Recurso)))
                return;

            new ACC_Acceso()
            {
                Codigo = "",
                Fecha = d,
                IDRecurso = _LectorSalida.ID,
                IDTipoEstado = 1,
                IDTipoIdentificacion = 1,
                Permitido = true,
                PAC_Persona = p
            };
        }
    }
}
