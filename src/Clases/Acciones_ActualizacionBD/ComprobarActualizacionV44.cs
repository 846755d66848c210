/*
 * Rewrites the document of every person whose IDTipoDocumento is -1 into the form returned by
 * PAC_Persona.NormalizarDocumento, saving the changes in the PRE phase.
 */
using BD;
using System.Linq;

namespace InterfazBD.Clases.Acciones_ActualizacionBD
{
    public class ComprobarActualizacionV44 : ComprobarBD
    {
        public override int Version => 43;

        public override void EjecutarCodigoPRE(BDDataContext DC)
        {
            foreach (var persona in DC.PAC_Personas.Where(x => x.IDTipoDocumento == -1))
            {
                persona.Documento = PAC_Persona.NormalizarDocumento(persona.Documento);
            }

            DC.SubmitChanges();
        }
    }
}
