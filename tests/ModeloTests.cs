/*
 * Checks rules of the BD model that the update checks rely on: document normalization, reading a
 * field from the XML configuration, and the parent–child association setter.
 */
using System.Xml.Linq;
using BD;
using Xunit;

namespace InterfazBD.Tests
{
    // Reglas del modelo BD en las que se apoyan las comprobaciones de actualización
    public class ModeloTests
    {
        [Fact]
        public void NormalizarDocumento_DejaLetrasYDigitosEnMayusculas()
        {
            // Dots, spaces and hyphens are removed and the letter is upper-cased, so "
            // 12.345.678-z" becomes "12345678Z"; null stays null.
            Assert.Equal("12345678Z", PAC_Persona.NormalizarDocumento(" 12.345.678-z"));
            Assert.Null(PAC_Persona.NormalizarDocumento(null));
        }

        [Fact]
        public void GetCampoConfiguracion_DevuelveElCampoONull()
        {
            var lector = new REC_Recurso { Configuracion = XElement.Parse("<Configuracion><EsLectorEspecial>True</EsLectorEspecial></Configuracion>") };
            Assert.Equal("True", lector.GetCampoConfiguracion("EsLectorEspecial"));
            Assert.Null(lector.GetCampoConfiguracion("Otro"));
            // A resource with no Configuracion returns null instead of throwing.
            Assert.Null(new REC_Recurso().GetCampoConfiguracion("EsLectorEspecial"));
        }

        [Fact]
        public void Asociaciones_AsignarElPadreLoAnadeASusHijos()
        {
            var persona = new PAC_Persona { ID = 4 };
            // Setting the parent on the child adds the child to the parent's ACC_Accesos and
            // copies ID 4 into IDPersona.
            var acceso = new ACC_Acceso { PAC_Persona = persona };
            Assert.Same(acceso, Assert.Single(persona.ACC_Accesos));
            Assert.Equal(4, acceso.IDPersona);
        }
    }
}
