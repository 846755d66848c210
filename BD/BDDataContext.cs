using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Contexto LINQ to SQL de la base de datos. Solo expone las tablas que usa InterfazBD.
    /// </summary>
    public class BDDataContext : DataContext
    {
        private static MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Usa la cadena de conexión de la configuración (BD.Properties.Settings.ConexionBD)
        /// </summary>
        public BDDataContext() : base(global::BD.Properties.Settings.Default.ConexionBD, mappingSource)
        {
            EsperarTransaccion();
        }

        public BDDataContext(string connection) : base(connection, mappingSource)
        {
            EsperarTransaccion();
        }

        // Transacción ambiente (TransactionScope) en la que se creó el contexto, mientras no termine
        private System.Transactions.Transaction _Transaccion;
        private bool _CierrePendiente;

        // El SqlClient de Mono no confirma una transacción cuya conexión (sin pool) ya se cerró: si el
        // contexto se libera dentro de su TransactionScope, la conexión se cierra al terminar la transacción.
        private void EsperarTransaccion()
        {
            _Transaccion = System.Transactions.Transaction.Current;
            if (_Transaccion != null)
                _Transaccion.TransactionCompleted += (s, e) =>
                {
                    _Transaccion = null;
                    if (_CierrePendiente)
                        base.Dispose(true);
                };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Transaccion != null)
                _CierrePendiente = true;
            else
                base.Dispose(disposing);
        }

        public Table<PAC_Imagen> PAC_Imagens => GetTable<PAC_Imagen>();
        public Table<PGT_VersionBD> PGT_VersionBDs => GetTable<PGT_VersionBD>();
        public Table<PGT_Configuracion> PGT_Configuracions => GetTable<PGT_Configuracion>();
        public Table<PREA_GrupoMarcaPeriodoTipoJornada> PREA_GrupoMarcaPeriodoTipoJornadas => GetTable<PREA_GrupoMarcaPeriodoTipoJornada>();
        public Table<PAC_Persona> PAC_Personas => GetTable<PAC_Persona>();
        public Table<VIS_Visita> VIS_Visitas => GetTable<VIS_Visita>();
        public Table<REC_Recurso> REC_Recursos => GetTable<REC_Recurso>();
        public Table<ACC_Lector_ZonasAcceso> ACC_Lector_ZonasAccesos => GetTable<ACC_Lector_ZonasAcceso>();
        public Table<TRA_GrupoTrabajador> TRA_GrupoTrabajadors => GetTable<TRA_GrupoTrabajador>();
        public Table<SBA_TipoTrabajador> SBA_TipoTrabajadors => GetTable<SBA_TipoTrabajador>();
        public Table<SBA_TipoMotivoAccion> SBA_TipoMotivoAccions => GetTable<SBA_TipoMotivoAccion>();
        public Table<TRA_Trabajador> TRA_Trabajadors => GetTable<TRA_Trabajador>();
        public Table<SBA_Aviso> SBA_Avisos => GetTable<SBA_Aviso>();
        public Table<SBA_Actividad> SBA_Actividads => GetTable<SBA_Actividad>();
        public Table<CLI_Cliente_Contacto> CLI_Cliente_Contactos => GetTable<CLI_Cliente_Contacto>();
        public Table<PAC_TelefonosContactosCliente> PAC_TelefonosContactosClientes => GetTable<PAC_TelefonosContactosCliente>();
    }

    public enum TipoTelefono
    {
        FIJO = 1,
        MOVIL = 2,
        TRABAJO = 3,
        ADICIONAL = 4,
        TERMINAL = 5
    }

    public enum TipoCliente
    {
        TRABAJADOR = 1
    }

    /// <summary>
    /// Mantiene sincronizados los dos lados de una asociación padre-hijos.
    /// </summary>
    internal static class Asociacion
    {
        /// <summary>
        /// Cambia el padre al que apunta la referencia de un hijo: lo quita de la colección del
        /// padre anterior, lo añade a la del nuevo y fija la clave ajena. hijos es null cuando el
        /// padre no tiene colección de hijos.
        /// </summary>
        internal static void Asignar<P, H>(H hijo, ref EntityRef<P> referencia, P valor, Func<P, EntitySet<H>> hijos, Action<P> clave)
            where P : class
            where H : class
        {
            P anterior = referencia.Entity;
            // Al añadirse a la colección del padre se vuelve a entrar aquí; entonces ya no hay nada que hacer
            if (anterior == valor && referencia.HasLoadedOrAssignedValue)
                return;
            if (anterior != null)
            {
                referencia.Entity = null;
                hijos?.Invoke(anterior).Remove(hijo);
            }
            referencia.Entity = valor;
            if (valor != null)
                hijos?.Invoke(valor).Add(hijo);
            clave(valor);
        }
    }
}
