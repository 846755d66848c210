/*
 * Maps database tables to LINQ to SQL entity classes, each column through a Column attribute on an
 * auto-property. Links between rows are held in pairs. The child keeps an EntityRef whose setter
 * calls Asociacion.Asignar, which moves the child between the parents' EntitySets and rewrites the
 * foreign key column. The parent builds each EntitySet with add and remove callbacks that set that
 * same child reference. As a result, a change made from either side reaches the other side and the
 * key column. A few entities also have helpers that query through a BDDataContext; their changes
 * are stored only when SubmitChanges runs on that context.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Xml.Linq;

// Entidades de la base de datos con solo las columnas y asociaciones que usa InterfazBD.
// Las columnas que no son clave no entran en la comprobación de concurrencia (UpdateCheck.Never):
// las actualizaciones y borrados filtran solo por la clave primaria.
namespace BD
{
    #region PAC

    /// <summary>
    /// The _ObjetoImagenCache field has no Column attribute, so LINQ to SQL never loads or saves
    /// it. Nothing in this class clears it when Imagen or Icono32 is replaced.
    /// </summary>
    [Table(Name = "dbo.PAC_Imagen")]
    public class PAC_Imagen
    {
        /// <summary>
        /// Imagen ya decodificada de Imagen (no se guarda en la base de datos)
        /// </summary>
        public System.Drawing.Image _ObjetoImagenCache;

        /// <summary>
        /// The ID is an identity column read back after insert. On a new object it stays 0 until
        /// SubmitChanges inserts the row and AutoSync copies the generated value in. The same holds
        /// for every identity ID in this file.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(DbType = "VarBinary(MAX)", UpdateCheck = UpdateCheck.Never)]
        public Binary Imagen { get; set; }
        [Column(DbType = "VarBinary(MAX)", UpdateCheck = UpdateCheck.Never)]
        public Binary Icono32 { get; set; }
        [Column(DbType = "NVarChar(10)", UpdateCheck = UpdateCheck.Never)]
        public string Formato { get; set; }
        /// <summary>
        /// TamX and TamY are nullable because the columns allow NULL; a null here is not the same
        /// as a size of zero.
        /// </summary>
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? TamX { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? TamY { get; set; }
    }

    /// <summary>
    /// PAC_Persona is the parent side of three one-to-many links, whose children point back through
    /// IDPersona, and one one-to-one link to ACC_Persona.
    /// </summary>
    [Table(Name = "dbo.PAC_Persona")]
    public class PAC_Persona
    {
        /// <summary>
        /// LINQ to SQL fills these EntitySets when the association is loaded, so they must already
        /// exist. The constructor creates them with their synchronising callbacks.
        /// </summary>
        private EntitySet<ACC_HistoricoPerfilPersona> _ACC_HistoricoPerfilPersonas;
        private EntitySet<REC_Recurso> _REC_Recursos;
        private EntitySet<ACC_Acceso> _ACC_Accesos;
        private EntityRef<ACC_Persona> _ACC_Persona;

        public PAC_Persona()
        {
            // Adding a child to one of these sets runs the first callback, which sets the child's
            // PAC_Persona and, through Asociacion.Asignar, its IDPersona. Removing it runs the
            // second callback, which clears the reference. For a history record this sets
            // IDPersona to 0. For an ACC_Acceso or REC_Recurso, whose key is nullable, it sets
            // IDPersona to null.
            _ACC_HistoricoPerfilPersonas = new EntitySet<ACC_HistoricoPerfilPersona>(h => h.PAC_Persona = this, h => h.PAC_Persona = null);
            _REC_Recursos = new EntitySet<REC_Recurso>(h => h.PAC_Persona = this, h => h.PAC_Persona = null);
            _ACC_Accesos = new EntitySet<ACC_Acceso>(h => h.PAC_Persona = this, h => h.PAC_Persona = null);
        }

        /// <summary>
        /// Children copy this value into their IDPersona when linked. For a person not yet
        /// inserted, the copied value is therefore 0 at that moment.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoDocumento { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Documento { get; set; }
        [Column(DbType = "NVarChar(20)", UpdateCheck = UpdateCheck.Never)]
        public string PIN { get; set; }
        [Column(DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never)]
        public string NombreCompleto { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string TelefonoFijo { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string TelefonoMovil { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string TelefonoTrabajo { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string TelefonoAdicional { get; set; }

        /// <summary>
        /// Rows are matched where PAC_Persona.ID equals the child's IDPersona. The set is filled
        /// from the database when first used on an entity attached to a context.
        /// </summary>
        [Association(Name = "PAC_Persona_ACC_HistoricoPerfilPersona", Storage = "_ACC_HistoricoPerfilPersonas", ThisKey = "ID", OtherKey = "IDPersona")]
        public EntitySet<ACC_HistoricoPerfilPersona> ACC_HistoricoPerfilPersonas
        {
            get { return _ACC_HistoricoPerfilPersonas; }
            // Assign replaces the contents instead of the set object, so the callbacks wired in
            // the constructor stay attached to the field.
            set { _ACC_HistoricoPerfilPersonas.Assign(value); }
        }

        [Association(Name = "PAC_Persona_REC_Recurso", Storage = "_REC_Recursos", ThisKey = "ID", OtherKey = "IDPersona")]
        public EntitySet<REC_Recurso> REC_Recursos
        {
            get { return _REC_Recursos; }
            set { _REC_Recursos.Assign(value); }
        }

        [Association(Name = "PAC_Persona_ACC_Acceso", Storage = "_ACC_Accesos", ThisKey = "ID", OtherKey = "IDPersona")]
        public EntitySet<ACC_Acceso> ACC_Accesos
        {
            get { return _ACC_Accesos; }
            set { _ACC_Accesos.Assign(value); }
        }

        /// <summary>
        /// Datos de control de accesos de la persona (uno a uno, ACC_Persona.IDPersona)
        /// </summary>
        [Association(Name = "PAC_Persona_ACC_Persona", Storage = "_ACC_Persona", ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true, IsForeignKey = false)]
        public ACC_Persona ACC_Persona
        {
            get { return _ACC_Persona.Entity; }
            // The setter writes the EntityRef directly without calling Asociacion.Asignar, so it
            // changes neither ACC_Persona.IDPersona nor any collection. The match is made on that
            // IDPersona, which is also ACC_Persona's primary key.
            set { _ACC_Persona.Entity = value; }
        }

        /// <summary>
        /// Deja solo letras y dígitos, en mayúsculas: "12.345.678-z " pasa a "12345678Z"
        /// </summary>
        public static string NormalizarDocumento(string documento)
        {
            // Null stays null rather than becoming empty. An input with no letter or digit, such
            // as "-.-", gives "".
            if (documento == null)
                return null;
            // char.IsLetterOrDigit also keeps non-ASCII letters, so "ñ" survives as "Ñ". ToUpper
            // uses the current culture.
            return new string(documento.Where(char.IsLetterOrDigit).ToArray()).ToUpper();
        }
    }

    /// <summary>
    /// The table has no associations. IDCliente and IDContacto are plain integers, so related rows
    /// must be fetched with explicit queries or joins. TipoTelefono is stored as a bare int.
    /// </summary>
    [Table(Name = "dbo.PAC_TelefonosContactosCliente")]
    public class PAC_TelefonosContactosCliente
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDCliente { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDContacto { get; set; }
        [Column(DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int TipoTelefono { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Telefono { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public bool Visible { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public bool Favorito { get; set; }
    }

    /// <summary>
    /// Both columns together form the primary key. LINQ to SQL rejects changes to identity members
    /// of a tracked object, so a link is changed by deleting the row and inserting a new one.
    /// </summary>
    [Table(Name = "dbo.CLI_Cliente_Contacto")]
    public class CLI_Cliente_Contacto
    {
        [Column(IsPrimaryKey = true)]
        public int IDCliente { get; set; }
        [Column(IsPrimaryKey = true)]
        public int IDPersona { get; set; }
    }

    #endregion

    #region PGT

    [Table(Name = "dbo.PGT_VersionBD")]
    public class PGT_VersionBD
    {
        /// <summary>
        /// Versión empaquetada, un byte por parte (1.1.11.3 = 0x01010B03)
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public int Version { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? Idioma { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Tipo { get; set; }
    }

    [Table(Name = "dbo.PGT_Perfil")]
    public class PGT_Perfil
    {
        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
    }

    /// <summary>
    /// The Xml column is exposed as an XElement, which is null when the column is NULL.
    /// </summary>
    [Table(Name = "dbo.PGT_Configuracion")]
    public class PGT_Configuracion
    {
        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "Xml", UpdateCheck = UpdateCheck.Never)]
        public XElement Configuracion { get; set; }
    }

    #endregion

    #region PREA

    /// <summary>
    /// PREA_TipoJornada has no collection of groups. This is why the group's setter passes null for
    /// the children selector.
    /// </summary>
    [Table(Name = "dbo.PREA_TipoJornada")]
    public class PREA_TipoJornada
    {
        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
    }

    [Table(Name = "dbo.PREA_GrupoMarcaPeriodoTipoJornada")]
    public class PREA_GrupoMarcaPeriodoTipoJornada
    {
        private EntityRef<PREA_TipoJornada> _PREA_TipoJornada;

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoJornada { get; set; }

        [Association(Name = "PREA_GrupoMarcaPeriodoTipoJornada_PREA_TipoJornada", Storage = "_PREA_TipoJornada", ThisKey = "IDTipoJornada", OtherKey = "ID", IsForeignKey = true)]
        public PREA_TipoJornada PREA_TipoJornada
        {
            get { return _PREA_TipoJornada.Entity; }
            // Clearing the reference sets IDTipoJornada to 0, since that key column is not
            // nullable.
            set { Asociacion.Asignar(this, ref _PREA_TipoJornada, value, null, p => IDTipoJornada = p?.ID ?? 0); }
        }
    }

    #endregion

    #region VIS y ACC

    [Table(Name = "dbo.VIS_Visita")]
    public class VIS_Visita
    {
        private EntitySet<VIS_VisitaPersona> _VIS_VisitaPersonas;

        public VIS_Visita()
        {
            // These callbacks keep each VIS_VisitaPersona's VIS_Visita and IDVisita in step with
            // membership in this set.
            _VIS_VisitaPersonas = new EntitySet<VIS_VisitaPersona>(h => h.VIS_Visita = this, h => h.VIS_Visita = null);
        }

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime FechaInicio { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime? FechaFin { get; set; }

        [Association(Name = "VIS_Visita_VIS_VisitaPersona", Storage = "_VIS_VisitaPersonas", ThisKey = "ID", OtherKey = "IDVisita")]
        public EntitySet<VIS_VisitaPersona> VIS_VisitaPersonas
        {
            get { return _VIS_VisitaPersonas; }
            set { _VIS_VisitaPersonas.Assign(value); }
        }
    }

    /// <summary>
    /// VIS_VisitaPersona has four references, and only VIS_Visita keeps a collection of them on its
    /// side. The other three setters pass null and update just the reference and the key. Clearing
    /// a required reference (IDVisita, IDPersona) writes 0. Clearing an optional one
    /// (IDHistoricoPerfilPersona, IDPerfil) writes null.
    /// </summary>
    [Table(Name = "dbo.VIS_VisitaPersona")]
    public class VIS_VisitaPersona
    {
        private EntityRef<VIS_Visita> _VIS_Visita;
        private EntityRef<PAC_Persona> _PAC_Persona;
        private EntityRef<ACC_HistoricoPerfilPersona> _ACC_HistoricoPerfilPersona;
        private EntityRef<ACC_Perfil> _ACC_Perfil;

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDVisita { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDPersona { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDHistoricoPerfilPersona { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDPerfil { get; set; }

        [Association(Name = "VIS_Visita_VIS_VisitaPersona", Storage = "_VIS_Visita", ThisKey = "IDVisita", OtherKey = "ID", IsForeignKey = true)]
        public VIS_Visita VIS_Visita
        {
            get { return _VIS_Visita.Entity; }
            // Here is an example. If x currently belongs to visit A and x.VIS_Visita = B is
            // assigned, x leaves A.VIS_VisitaPersonas, joins B.VIS_VisitaPersonas and IDVisita
            // becomes B.ID. Assigning B again changes nothing.
            set { Asociacion.Asignar(this, ref _VIS_Visita, value, p => p.VIS_VisitaPersonas, p => IDVisita = p?.ID ?? 0); }
        }

        [Association(Name = "VIS_VisitaPersona_PAC_Persona", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get { return _PAC_Persona.Entity; }
            set { Asociacion.Asignar(this, ref _PAC_Persona, value, null, p => IDPersona = p?.ID ?? 0); }
        }

        [Association(Name = "VIS_VisitaPersona_ACC_HistoricoPerfilPersona", Storage = "_ACC_HistoricoPerfilPersona", ThisKey = "IDHistoricoPerfilPersona", OtherKey = "ID", IsForeignKey = true)]
        public ACC_HistoricoPerfilPersona ACC_HistoricoPerfilPersona
        {
            get { return _ACC_HistoricoPerfilPersona.Entity; }
            // No ?? 0 is used because the key is int?, so clearing stores null.
            set { Asociacion.Asignar(this, ref _ACC_HistoricoPerfilPersona, value, null, p => IDHistoricoPerfilPersona = p?.ID); }
        }

        [Association(Name = "VIS_VisitaPersona_ACC_Perfil", Storage = "_ACC_Perfil", ThisKey = "IDPerfil", OtherKey = "ID", IsForeignKey = true)]
        public ACC_Perfil ACC_Perfil
        {
            get { return _ACC_Perfil.Entity; }
            set { Asociacion.Asignar(this, ref _ACC_Perfil, value, null, p => IDPerfil = p?.ID); }
        }
    }

    [Table(Name = "dbo.ACC_Perfil")]
    public class ACC_Perfil
    {
        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
    }

    /// <summary>
    /// Each row links one person to one profile. The dates are nullable, so a period may be open on
    /// either end.
    /// </summary>
    [Table(Name = "dbo.ACC_HistoricoPerfilPersona")]
    public class ACC_HistoricoPerfilPersona
    {
        private EntityRef<PAC_Persona> _PAC_Persona;
        private EntityRef<ACC_Perfil> _ACC_Perfil;

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDPersona { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDPerfil { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime? FechaInicio { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime? FechaFin { get; set; }

        [Association(Name = "PAC_Persona_ACC_HistoricoPerfilPersona", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get { return _PAC_Persona.Entity; }
            // Setting PAC_Persona also updates that person's ACC_HistoricoPerfilPersonas set,
            // keeping both sides consistent.
            set { Asociacion.Asignar(this, ref _PAC_Persona, value, p => p.ACC_HistoricoPerfilPersonas, p => IDPersona = p?.ID ?? 0); }
        }

        [Association(Name = "ACC_HistoricoPerfilPersona_ACC_Perfil", Storage = "_ACC_Perfil", ThisKey = "IDPerfil", OtherKey = "ID", IsForeignKey = true)]
        public ACC_Perfil ACC_Perfil
        {
            get { return _ACC_Perfil.Entity; }
            // ACC_Perfil keeps no collection of history rows, so only this reference and IDPerfil
            // change.
            set { Asociacion.Asignar(this, ref _ACC_Perfil, value, null, p => IDPerfil = p?.ID ?? 0); }
        }
    }

    /// <summary>
    /// IDPersona is both the primary key and the match to PAC_Persona.ID, so a person has at most
    /// one row here.
    /// </summary>
    [Table(Name = "dbo.ACC_Persona")]
    public class ACC_Persona
    {
        private EntityRef<ACC_Perfil> _ACC_Perfil;

        [Column(IsPrimaryKey = true)]
        public int IDPersona { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDPerfil { get; set; }

        [Association(Name = "ACC_Persona_ACC_Perfil", Storage = "_ACC_Perfil", ThisKey = "IDPerfil", OtherKey = "ID", IsForeignKey = true)]
        public ACC_Perfil ACC_Perfil
        {
            get { return _ACC_Perfil.Entity; }
            set { Asociacion.Asignar(this, ref _ACC_Perfil, value, null, p => IDPerfil = p?.ID); }
        }
    }

    /// <summary>
    /// IDPersona is nullable, so an access can be stored with no known person. REC_Recurso keeps no
    /// collection of accesses, so that setter passes null.
    /// </summary>
    [Table(Name = "dbo.ACC_Acceso")]
    public class ACC_Acceso
    {
        private EntityRef<PAC_Persona> _PAC_Persona;
        private EntityRef<REC_Recurso> _REC_Recurso;

        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Codigo { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime Fecha { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDRecurso { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoEstado { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoIdentificacion { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public bool Permitido { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDPersona { get; set; }

        [Association(Name = "PAC_Persona_ACC_Acceso", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get { return _PAC_Persona.Entity; }
            // Clearing the person sets IDPersona to null and removes this access from the former
            // person's ACC_Accesos.
            set { Asociacion.Asignar(this, ref _PAC_Persona, value, p => p.ACC_Accesos, p => IDPersona = p?.ID); }
        }

        [Association(Name = "ACC_Acceso_REC_Recurso", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get { return _REC_Recurso.Entity; }
            set { Asociacion.Asignar(this, ref _REC_Recurso, value, null, p => IDRecurso = p?.ID ?? 0); }
        }
    }

    #endregion

    #region REC

    /// <summary>
    /// REC_Recurso is both an optional child of PAC_Persona and the parent of
    /// ACC_Lector_ZonasAcceso rows.
    /// </summary>
    [Table(Name = "dbo.REC_Recurso")]
    public class REC_Recurso
    {
        private EntityRef<PAC_Persona> _PAC_Persona;
        private EntitySet<ACC_Lector_ZonasAcceso> _ACC_Lector_ZonasAccesos;

        public REC_Recurso()
        {
            // The callbacks set each reader-zone row's REC_Recurso, and through it IDRecurso, when
            // the row enters or leaves this set.
            _ACC_Lector_ZonasAccesos = new EntitySet<ACC_Lector_ZonasAcceso>(h => h.REC_Recurso = this, h => h.REC_Recurso = null);
        }

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoRecurso { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDPersona { get; set; }
        [Column(DbType = "Xml", UpdateCheck = UpdateCheck.Never)]
        public XElement Configuracion { get; set; }

        [Association(Name = "PAC_Persona_REC_Recurso", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get { return _PAC_Persona.Entity; }
            // The key is nullable, so clearing the person stores null and removes the resource
            // from that person's REC_Recursos.
            set { Asociacion.Asignar(this, ref _PAC_Persona, value, p => p.REC_Recursos, p => IDPersona = p?.ID); }
        }

        [Association(Name = "REC_Recurso_ACC_Lector_ZonasAcceso", Storage = "_ACC_Lector_ZonasAccesos", ThisKey = "ID", OtherKey = "IDRecurso")]
        public EntitySet<ACC_Lector_ZonasAcceso> ACC_Lector_ZonasAccesos
        {
            get { return _ACC_Lector_ZonasAccesos; }
            set { _ACC_Lector_ZonasAccesos.Assign(value); }
        }

        /// <summary>
        /// Valor del elemento hijo campo de Configuracion; null si no hay configuración o no tiene ese elemento
        /// </summary>
        public string GetCampoConfiguracion(string campo)
        {
            // Element takes the first direct child with that local name and no namespace. Value
            // joins all text inside it. For example, with a child <X>80</X>, the field "X" gives
            // "80", an empty <X/> gives "" and a missing element gives null.
            return Configuracion?.Element(campo)?.Value;
        }
    }

    [Table(Name = "dbo.ACC_Lector_ZonasAcceso")]
    public class ACC_Lector_ZonasAcceso
    {
        private EntityRef<REC_Recurso> _REC_Recurso;

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDRecurso { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDZonaOrigen { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDZonaDestino { get; set; }

        [Association(Name = "REC_Recurso_ACC_Lector_ZonasAcceso", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get { return _REC_Recurso.Entity; }
            // Clearing the reference sets IDRecurso to 0, since the column is not nullable.
            set { Asociacion.Asignar(this, ref _REC_Recurso, value, p => p.ACC_Lector_ZonasAccesos, p => IDRecurso = p?.ID ?? 0); }
        }
    }

    #endregion

    #region TRA

    /// <summary>
    /// The group has no association to its workers. AsignarTipoTrabajador finds them by querying
    /// TRA_Trabajador.IDGrupoTrabajador.
    /// </summary>
    [Table(Name = "dbo.TRA_GrupoTrabajador")]
    public class TRA_GrupoTrabajador
    {
        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public bool EsSupervisorLocal { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDTipoTrabajador { get; set; }

        /// <summary>
        /// Asigna el tipo de trabajador al grupo y a todos sus trabajadores (null lo quita).
        /// Los cambios se guardan al llamar a SubmitChanges.
        /// </summary>
        public void AsignarTipoTrabajador(BDDataContext dc, SBA_TipoTrabajador tipo)
        {
            // A null tipo gives a null idTipo, which clears the type on the group and on its
            // workers alike.
            int? idTipo = tipo?.ID;
            IDTipoTrabajador = idTipo;
            // The ID is copied to a local so the query compares against a captured int value
            // rather than a member of this entity.
            int idGrupo = ID;
            // The query runs in the database when the loop starts, so workers added to dc but not
            // yet submitted are not found. Each worker returned is tracked by dc. For example, in
            // group 3 with workers 10 and 11 and tipo.ID 2, the group and both workers hold 2
            // after the loop. The group's own change is saved only if dc tracks it.
            foreach (TRA_Trabajador t in dc.TRA_Trabajadors.Where(x => x.IDGrupoTrabajador == idGrupo))
                t.IDTipoTrabajador = idTipo;
        }
    }

    /// <summary>
    /// IDPersona is the key. IDTipoTrabajador is a per-worker copy that AsignarTipoTrabajador
    /// overwrites from the group.
    /// </summary>
    [Table(Name = "dbo.TRA_Trabajador")]
    public class TRA_Trabajador
    {
        [Column(IsPrimaryKey = true)]
        public int IDPersona { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDGrupoTrabajador { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDTipoTrabajador { get; set; }
    }

    #endregion

    #region SBA

    [Table(Name = "dbo.SBA_TipoTrabajador")]
    public class SBA_TipoTrabajador
    {
        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
    }

    [Table(Name = "dbo.SBA_TipoMotivoAccion")]
    public class SBA_TipoMotivoAccion
    {
        private EntitySet<SBA_TipoMotivoAccion_TipoTrabajador> _SBA_TipoMotivoAccion_TipoTrabajadors;

        public SBA_TipoMotivoAccion()
        {
            // These callbacks keep each link row's SBA_TipoMotivoAccion and IDTipoMotivoAccion
            // matched to membership in this set.
            _SBA_TipoMotivoAccion_TipoTrabajadors = new EntitySet<SBA_TipoMotivoAccion_TipoTrabajador>(h => h.SBA_TipoMotivoAccion = this, h => h.SBA_TipoMotivoAccion = null);
        }

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string Nombre { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public bool Activo { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public bool RealizarEnHabitacion { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoAccion { get; set; }

        [Association(Name = "SBA_TipoMotivoAccion_SBA_TipoMotivoAccion_TipoTrabajador", Storage = "_SBA_TipoMotivoAccion_TipoTrabajadors", ThisKey = "ID", OtherKey = "IDTipoMotivoAccion")]
        public EntitySet<SBA_TipoMotivoAccion_TipoTrabajador> SBA_TipoMotivoAccion_TipoTrabajadors
        {
            get { return _SBA_TipoMotivoAccion_TipoTrabajadors; }
            set { _SBA_TipoMotivoAccion_TipoTrabajadors.Assign(value); }
        }
    }

    /// <summary>
    /// This link table has its own identity key. IDTipoTrabajador is a plain int without a
    /// navigation property.
    /// </summary>
    [Table(Name = "dbo.SBA_TipoMotivoAccion_TipoTrabajador")]
    public class SBA_TipoMotivoAccion_TipoTrabajador
    {
        private EntityRef<SBA_TipoMotivoAccion> _SBA_TipoMotivoAccion;

        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoMotivoAccion { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoTrabajador { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoAccion { get; set; }

        [Association(Name = "SBA_TipoMotivoAccion_SBA_TipoMotivoAccion_TipoTrabajador", Storage = "_SBA_TipoMotivoAccion", ThisKey = "IDTipoMotivoAccion", OtherKey = "ID", IsForeignKey = true)]
        public SBA_TipoMotivoAccion SBA_TipoMotivoAccion
        {
            get { return _SBA_TipoMotivoAccion.Entity; }
            // Moving a link row to another motive updates both motives'
            // SBA_TipoMotivoAccion_TipoTrabajadors sets. Clearing the reference writes 0.
            set { Asociacion.Asignar(this, ref _SBA_TipoMotivoAccion, value, p => p.SBA_TipoMotivoAccion_TipoTrabajadors, p => IDTipoMotivoAccion = p?.ID ?? 0); }
        }
    }

    [Table(Name = "dbo.SBA_Aviso")]
    public class SBA_Aviso
    {
        private EntitySet<SBA_DisparoAviso> _SBA_DisparoAvisos;

        public SBA_Aviso()
        {
            // The callbacks set each SBA_DisparoAviso's SBA_Aviso and IDAviso as it joins or
            // leaves this set.
            _SBA_DisparoAvisos = new EntitySet<SBA_DisparoAviso>(h => h.SBA_Aviso = this, h => h.SBA_Aviso = null);
        }

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoOrigen { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDOrigen { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDZona { get; set; }

        [Association(Name = "SBA_Aviso_SBA_DisparoAviso", Storage = "_SBA_DisparoAvisos", ThisKey = "ID", OtherKey = "IDAviso")]
        public EntitySet<SBA_DisparoAviso> SBA_DisparoAvisos
        {
            get { return _SBA_DisparoAvisos; }
            set { _SBA_DisparoAvisos.Assign(value); }
        }

        /// <summary>
        /// Terminal de un aviso cuyo origen es un terminal: el ID del recurso IDOrigen, o null si
        /// no hay origen o ese recurso no existe
        /// </summary>
        public int? GetIDTerminal(BDDataContext dc)
        {
            // Without an origin no query is sent.
            if (!IDOrigen.HasValue)
                return null;
            int idOrigen = IDOrigen.Value;
            // The cast to int? makes FirstOrDefault return null, rather than 0, when no resource
            // has that ID. If IDOrigen is 7 and resource 7 exists, the result is 7; otherwise it
            // is null. Only the existence of the resource is checked, not IDTipoOrigen.
            return dc.REC_Recursos.Where(r => r.ID == idOrigen).Select(r => (int?)r.ID).FirstOrDefault();
        }
    }

    /// <summary>
    /// SBA_DisparoAviso sits in the middle of the chain SBA_Aviso → SBA_DisparoAviso →
    /// SBA_PersonalEnHabitacion, as a child of the first and a parent of the last.
    /// </summary>
    [Table(Name = "dbo.SBA_DisparoAviso")]
    public class SBA_DisparoAviso
    {
        private EntityRef<SBA_Aviso> _SBA_Aviso;
        private EntitySet<SBA_PersonalEnHabitacion> _SBA_PersonalEnHabitacions;

        public SBA_DisparoAviso()
        {
            // The callbacks keep each SBA_PersonalEnHabitacion's SBA_DisparoAviso and
            // IDDisparoAviso in step with this set.
            _SBA_PersonalEnHabitacions = new EntitySet<SBA_PersonalEnHabitacion>(h => h.SBA_DisparoAviso = this, h => h.SBA_DisparoAviso = null);
        }

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDAviso { get; set; }

        [Association(Name = "SBA_Aviso_SBA_DisparoAviso", Storage = "_SBA_Aviso", ThisKey = "IDAviso", OtherKey = "ID", IsForeignKey = true)]
        public SBA_Aviso SBA_Aviso
        {
            get { return _SBA_Aviso.Entity; }
            set { Asociacion.Asignar(this, ref _SBA_Aviso, value, p => p.SBA_DisparoAvisos, p => IDAviso = p?.ID ?? 0); }
        }

        [Association(Name = "SBA_DisparoAviso_SBA_PersonalEnHabitacion", Storage = "_SBA_PersonalEnHabitacions", ThisKey = "ID", OtherKey = "IDDisparoAviso")]
        public EntitySet<SBA_PersonalEnHabitacion> SBA_PersonalEnHabitacions
        {
            get { return _SBA_PersonalEnHabitacions; }
            set { _SBA_PersonalEnHabitacions.Assign(value); }
        }
    }

    [Table(Name = "dbo.SBA_PersonalEnHabitacion")]
    public class SBA_PersonalEnHabitacion
    {
        private EntityRef<SBA_DisparoAviso> _SBA_DisparoAviso;

        [Column(IsPrimaryKey = true)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDDisparoAviso { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDTipoActor { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDActor { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime FechaEntrada { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime? FechaSalida { get; set; }

        [Association(Name = "SBA_DisparoAviso_SBA_PersonalEnHabitacion", Storage = "_SBA_DisparoAviso", ThisKey = "IDDisparoAviso", OtherKey = "ID", IsForeignKey = true)]
        public SBA_DisparoAviso SBA_DisparoAviso
        {
            get { return _SBA_DisparoAviso.Entity; }
            // Clearing the reference writes 0 to IDDisparoAviso and removes the row from the
            // former parent's set.
            set { Asociacion.Asignar(this, ref _SBA_DisparoAviso, value, p => p.SBA_PersonalEnHabitacions, p => IDDisparoAviso = p?.ID ?? 0); }
        }
    }

    /// <summary>
    /// The Guid key is not generated by the database, so UUIDPresencia must be set before the row
    /// is inserted. TipoPresenciaFin is not nullable even while FechaFin is still null.
    /// </summary>
    [Table(Name = "dbo.SBA_Presencia")]
    public class SBA_Presencia
    {
        [Column(DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid UUIDPresencia { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDZona { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDTerminal { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDPersonal { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime FechaInicio { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int TipoPresenciaInicio { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDRecursoInicio { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public DateTime? FechaFin { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int TipoPresenciaFin { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDRecursoFin { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int? IDTipoTrabajador { get; set; }
    }

    [Table(Name = "dbo.SBA_Actividad")]
    public class SBA_Actividad
    {
        private EntityRef<SBA_Presencia> _SBA_Presencia;
        private EntitySet<SBA_Actividad_DisparoAviso> _SBA_Actividad_DisparoAvisos;

        public SBA_Actividad()
        {
            // The callbacks keep each link row's SBA_Actividad and IDActividad in step with this
            // set.
            _SBA_Actividad_DisparoAvisos = new EntitySet<SBA_Actividad_DisparoAviso>(h => h.SBA_Actividad = this, h => h.SBA_Actividad = null);
        }

        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(DbType = "UniqueIdentifier", UpdateCheck = UpdateCheck.Never)]
        public Guid? IDPresencia { get; set; }

        [Association(Name = "SBA_Actividad_SBA_Presencia", Storage = "_SBA_Presencia", ThisKey = "IDPresencia", OtherKey = "UUIDPresencia", IsForeignKey = true)]
        public SBA_Presencia SBA_Presencia
        {
            get { return _SBA_Presencia.Entity; }
            // SBA_Presencia keeps no collection of activities, so only the reference and the Guid
            // key change. Clearing stores null.
            set { Asociacion.Asignar(this, ref _SBA_Presencia, value, null, p => IDPresencia = p?.UUIDPresencia); }
        }

        [Association(Name = "SBA_Actividad_SBA_Actividad_DisparoAviso", Storage = "_SBA_Actividad_DisparoAvisos", ThisKey = "ID", OtherKey = "IDActividad")]
        public EntitySet<SBA_Actividad_DisparoAviso> SBA_Actividad_DisparoAvisos
        {
            get { return _SBA_Actividad_DisparoAvisos; }
            set { _SBA_Actividad_DisparoAvisos.Assign(value); }
        }
    }

    /// <summary>
    /// This row links one activity to one SBA_DisparoAviso. Only the activity keeps a collection of
    /// these rows, so the SBA_DisparoAviso setter passes null.
    /// </summary>
    [Table(Name = "dbo.SBA_Actividad_DisparoAviso")]
    public class SBA_Actividad_DisparoAviso
    {
        private EntityRef<SBA_Actividad> _SBA_Actividad;
        private EntityRef<SBA_DisparoAviso> _SBA_DisparoAviso;

        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int ID { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDActividad { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)]
        public int IDDisparoAviso { get; set; }

        [Association(Name = "SBA_Actividad_SBA_Actividad_DisparoAviso", Storage = "_SBA_Actividad", ThisKey = "IDActividad", OtherKey = "ID", IsForeignKey = true)]
        public SBA_Actividad SBA_Actividad
        {
            get { return _SBA_Actividad.Entity; }
            // Setting SBA_Actividad moves the row between activities' SBA_Actividad_DisparoAvisos
            // sets. Clearing it writes 0 to IDActividad.
            set { Asociacion.Asignar(this, ref _SBA_Actividad, value, p => p.SBA_Actividad_DisparoAvisos, p => IDActividad = p?.ID ?? 0); }
        }

        [Association(Name = "SBA_Actividad_DisparoAviso_SBA_DisparoAviso", Storage = "_SBA_DisparoAviso", ThisKey = "IDDisparoAviso", OtherKey = "ID", IsForeignKey = true)]
        public SBA_DisparoAviso SBA_DisparoAviso
        {
            get { return _SBA_DisparoAviso.Entity; }
            // Clearing the reference writes 0 to IDDisparoAviso, since that column is not
            // nullable.
            set { Asociacion.Asignar(this, ref _SBA_DisparoAviso, value, null, p => IDDisparoAviso = p?.ID ?? 0); }
        }
    }

    #endregion
}
