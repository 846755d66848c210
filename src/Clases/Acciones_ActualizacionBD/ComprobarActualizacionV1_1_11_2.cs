/*
 * EjecutarCodigoPOST runs three data migrations in a fixed order, and each one calls SubmitChanges
 * itself. The first gives several fixed TRA_GrupoTrabajador rows a worker type. The second enables
 * every SBA_TipoMotivoAccion and links each one to worker type -1. The third copies each client
 * contact's non-empty phone fields into PAC_TelefonosContactosCliente rows. The public
 * MigrarDisparosAActividades builds one SBA_Actividad per SBA_DisparoAviso, and it uses
 * ConvertirPresenciaPersonalHabitacionEnSBAPresencia to attach a presence when the aviso's origin
 * resolves to a terminal.
 */
using BD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace InterfazBD.Clases.Acciones_ActualizacionBD
{
    /// <summary>
    /// Upgrade step with an empty PRE hook; all of its work happens after the schema step, in
    /// EjecutarCodigoPOST.
    /// </summary>
    public class ComprobarActualizacionV1_1_11_2 : ComprobarBD
    {
        public override int Version => 16845570;

        public override void EjecutarCodigoPRE(BD.BDDataContext DC)
        {
        }

        public override void EjecutarCodigoPOST(BD.BDDataContext DC)
        {
            // Each migration commits its own changes before the next one starts, so the group and
            // motive updates are already flushed when MigrarContactos runs.
            ActualizarGruposTrabajador(DC);
            ActualizarMotivosCodificacion(DC);
            MigrarContactos(DC);
        }

        private void ActualizarGruposTrabajador(BDDataContext dC)
        {
            // Groups are fetched by fixed negative IDs, and a group that is missing is skipped.
            // The mapping is: -3 and -5 get type -1, -10 gets type -2, and -7 gets type -3. Only
            // -3 is also marked as local supervisor. If the type row is missing, FirstOrDefault
            // passes null to AsignarTipoTrabajador.
            TRA_GrupoTrabajador gt = dC.TRA_GrupoTrabajadors.FirstOrDefault(x => x.ID == -3);

            if (gt != null)
            {
                gt.AsignarTipoTrabajador(dC, dC.SBA_TipoTrabajadors.FirstOrDefault(x => x.ID == -1));
                gt.EsSupervisorLocal = true;
            }

            gt = dC.TRA_GrupoTrabajadors.FirstOrDefault(x => x.ID == -5);
            if (gt != null)
            {
                gt.AsignarTipoTrabajador(dC, dC.SBA_TipoTrabajadors.FirstOrDefault(x => x.ID == -1));
            }

            gt = dC.TRA_GrupoTrabajadors.FirstOrDefault(x => x.ID == -10);
            if (gt != null)
            {
                gt.AsignarTipoTrabajador(dC, dC.SBA_TipoTrabajadors.FirstOrDefault(x => x.ID == -2));
            }

            gt = dC.TRA_GrupoTrabajadors.FirstOrDefault(x => x.ID == -7);
            if (gt != null)
            {
                gt.AsignarTipoTrabajador(dC, dC.SBA_TipoTrabajadors.FirstOrDefault(x => x.ID == -3));
            }

            // One submit saves the changes for all four groups.
            dC.SubmitChanges();
        }

        private void ActualizarMotivosCodificacion(BDDataContext dc)
        {
            // Every SBA_TipoMotivoAccion row is updated, whatever its current Activo value.
            foreach (SBA_TipoMotivoAccion item in dc.SBA_TipoMotivoAccions)
            {
                item.Activo = true;
                item.RealizarEnHabitacion = true;

                // A link row is added without checking whether the item already has one for type
                // -1. Its IDTipoAccion is copied from the item.
                var tipotrabajador = new SBA_TipoMotivoAccion_TipoTrabajador();
                tipotrabajador.IDTipoTrabajador = -1;
                tipotrabajador.IDTipoAccion = item.IDTipoAccion;
                item.SBA_TipoMotivoAccion_TipoTrabajadors.Add(tipotrabajador);
            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Every SBA_DisparoAviso gets its own SBA_Actividad joined through
        /// SBA_Actividad_DisparoAviso. A presence is attached only when the aviso is
        /// terminal-origin, its terminal resolves, and the disparo has at least one
        /// SBA_PersonalEnHabitacion.
        /// </summary>
        public void MigrarDisparosAActividades(BDDataContext DC)
        {
            try
            {
                // Worker person IDs are loaded into memory once, so the per-disparo Contains check
                // below does not query the database.
                var listaIDPersonaTrabajador = DC.TRA_Trabajadors.Select(x => x.IDPersona).ToList();
                // Caches the terminal for each IDOrigen so GetIDTerminal runs once per origin that
                // resolves. Origins that return null are not cached and are queried again for
                // every aviso that has them.
                Dictionary<int, int> dIDOrigenIDTerminal = new Dictionary<int, int>();
                foreach (var v in DC.SBA_Avisos.Select(x => new { Aviso = x, Disparos = x.SBA_DisparoAvisos.ToList() }))
                {
                    int? idTerminal = null;
                    if (v.Aviso.IDTipoOrigen == (int)TipoTelefono.TERMINAL)
                    {
                        // For terminal-origin avisos this assumes IDOrigen has a value; .Value
                        // throws on null.
                        if (!dIDOrigenIDTerminal.ContainsKey(v.Aviso.IDOrigen.Value))
                        {
                            idTerminal = v.Aviso.GetIDTerminal(DC);
                            if (idTerminal.HasValue)
                            {
                                dIDOrigenIDTerminal[v.Aviso.IDOrigen.Value] = idTerminal.Value;
                            }
                        }
                        else
                        {
                            idTerminal = dIDOrigenIDTerminal[v.Aviso.IDOrigen.Value];
                        }
                    }

                    foreach (var disparo in v.Disparos)
                    {
                        SBA_Actividad act = new SBA_Actividad();
                        if (idTerminal.HasValue)
                        {
                            // Only the first room-presence entry is converted; any others are
                            // ignored.
                            if (disparo.SBA_PersonalEnHabitacions.Count > 0)
                            {
                                SBA_PersonalEnHabitacion pph = disparo.SBA_PersonalEnHabitacions.First();
                                // The realizer is pph.IDActor only when the actor type is
                                // TRABAJADOR and that ID is among the worker persons. Example: a
                                // TRABAJADOR actor whose ID is not in the list gives IDPersonal
                                // null.
                                act.SBA_Presencia = ConvertirPresenciaPersonalHabitacionEnSBAPresencia(pph, v.Aviso, idTerminal.Value, (pph.IDTipoActor.Equals((int)TipoCliente.TRABAJADOR) && listaIDPersonaTrabajador.Contains(pph.IDActor)) ? pph.IDActor : (int?)null);
                            }
                        }
                        // The activity-disparo link is created even when no presence was attached,
                        // so no disparo is left without an activity.
                        SBA_Actividad_DisparoAviso actAviso = new SBA_Actividad_DisparoAviso();
                        actAviso.SBA_DisparoAviso = disparo;
                        act.SBA_Actividad_DisparoAvisos.Add(actAviso);
                        DC.SBA_Actividads.InsertOnSubmit(act);
                    }
                }
                // All activities are inserted with one submit after the loop, so the whole batch
                // is saved together.
                DC.SubmitChanges();
            }
            catch (Exception)
            {
                // Rethrows the original exception with its stack trace unchanged.
                throw;
            }
        }

        /// <summary>
        /// The terminal is used as the presence's terminal and as its start and end resource. Dates
        /// come from FechaEntrada and FechaSalida. Both presence types are 0 when IDTipoActor
        /// equals 2 and 1 otherwise. IDTipoTrabajador is fixed at -1.
        /// </summary>
        private SBA_Presencia ConvertirPresenciaPersonalHabitacionEnSBAPresencia(SBA_PersonalEnHabitacion pph, SBA_Aviso aviso, int idTerminal, int? idRealizador)
        {
            SBA_Presencia nov = new SBA_Presencia()
            {
                UUIDPresencia = Guid.NewGuid(),
                IDZona = aviso.IDZona,
                IDTerminal = idTerminal,
                IDPersonal = idRealizador,
                FechaInicio = pph.FechaEntrada,
                TipoPresenciaInicio = pph.IDTipoActor.Equals(2) ? 0 : 1,
                IDRecursoInicio = idTerminal,
                FechaFin = pph.FechaSalida,
                TipoPresenciaFin = pph.IDTipoActor.Equals(2) ? 0 : 1,
                IDRecursoFin = idTerminal,
                IDTipoTrabajador = -1
            };
            return nov;
        }

        public void MigrarContactos(BDDataContext DC)
        {
            List<PAC_TelefonosContactosCliente> nuevosTelefonosContacto;
            try
            {
                nuevosTelefonosContacto = new List<PAC_TelefonosContactosCliente>();
                // The inner join drops contacts whose IDPersona has no PAC_Personas row. ToList
                // runs the query before any phone rows are built in memory.
                DC.CLI_Cliente_Contactos.Join(
                        DC.PAC_Personas,
                        co => co.IDPersona,
                        pe => pe.ID,
                        (co, pe) => new
                        {
                            co = co,
                            pe = pe
                        }
                    ).Select(x => new
                    {
                        x.co.IDPersona,
                        x.co.IDCliente,
                        x.pe.NombreCompleto,
                        x.pe.TelefonoFijo,
                        x.pe.TelefonoMovil,
                        x.pe.TelefonoTrabajo,
                        x.pe.TelefonoAdicional
                    }).ToList().ForEach(x =>
                    {
                        // Each non-empty phone field becomes its own row, with a label appended to
                        // the name. Example: a person with a fixed line and a mobile yields two
                        // rows, "Name (Fijo)" and "Name (Móvil)". Blank strings containing only
                        // spaces are not skipped.
                        if (!String.IsNullOrEmpty(x.TelefonoFijo))
                        {
                            nuevosTelefonosContacto.Add(new PAC_TelefonosContactosCliente()
                            {
                                IDCliente = x.IDCliente,
                                IDContacto = x.IDPersona,
                                Nombre = x.NombreCompleto + " (Fijo)",
                                TipoTelefono = (int)TipoTelefono.FIJO,
                                Telefono = x.TelefonoFijo,
                                Visible = true,
                                Favorito = false

                            });
                        }
                        if (!String.IsNullOrEmpty(x.TelefonoMovil))
                        {
                            nuevosTelefonosContacto.Add(new PAC_TelefonosContactosCliente()
                            {
                                IDCliente = x.IDCliente,
                                IDContacto = x.IDPersona,
                                Nombre = x.NombreCompleto + " (Móvil)",
                                TipoTelefono = (int)TipoTelefono.MOVIL,
                                Telefono = x.TelefonoMovil,
                                Visible = true,
                                Favorito = false
                            });
                        }
                        if (!String.IsNullOrEmpty(x.TelefonoTrabajo))
                        {
                            nuevosTelefonosContacto.Add(new PAC_TelefonosContactosCliente()
                            {
                                IDCliente = x.IDCliente,
                                IDContacto = x.IDPersona,
                                Nombre = x.NombreCompleto + " (Trabajo)",
                                TipoTelefono = (int)TipoTelefono.TRABAJO,
                                Telefono = x.TelefonoTrabajo,
                                Visible = true,
                                Favorito = false
                            });
                        }
                        if (!String.IsNullOrEmpty(x.TelefonoAdicional))
                        {
                            nuevosTelefonosContacto.Add(new PAC_TelefonosContactosCliente()
                            {
                                IDCliente = x.IDCliente,
                                IDContacto = x.IDPersona,
                                Nombre = x.NombreCompleto + " (Adicional)",
                                TipoTelefono = (int)TipoTelefono.ADICIONAL,
                                Telefono = x.TelefonoAdicional,
                                Visible = true,
                                Favorito = false
                            });
                        }
                    });
                // All new phone rows are queued together and saved with a single submit.
                DC.PAC_TelefonosContactosClientes.InsertAllOnSubmit(nuevosTelefonosContacto);
                DC.SubmitChanges();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
