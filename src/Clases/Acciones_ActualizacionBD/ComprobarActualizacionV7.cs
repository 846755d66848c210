/*
 * Runs the stored procedure PREA_MigrarPRE as the POST step of this database update.
 */
using BD;


namespace InterfazBD.Clases.Acciones_ActualizacionBD
{
    public class ComprobarActualizacionV7 : ComprobarBD
    {
        public override int Version => 6;

        public override void EjecutarCodigoPOST(BDDataContext DC)
        {
            DC.ExecuteCommand("EXECUTE PREA_MigrarPRE");
        }
    }
}
