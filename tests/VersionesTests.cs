/*
 * Checks version packing and language names, neither of which needs a database. The assembly
 * attribute turns off parallel test runs for the whole assembly, because the dialog tests share
 * open forms and the saved connection setting.
 */
using InterfazBD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InterfazBD.Tests
{
    // Versiones empaquetadas (un byte por parte) e idiomas: trabajos que no necesitan base de datos
    public class VersionesTests
    {
        /// <summary>
        /// Each part fills one byte, with the first part in the top byte: 1.1.9 gives 1·16777216 +
        /// 1·65536 + 9·256 = 16845056. A lone "45" is read as 1.0.45 (16777216 + 45·256 =
        /// 16788736). Two-part, non-numeric and null inputs give -1.
        /// </summary>
        [Theory]
        [InlineData("1.1.9", 16845056)]
        [InlineData("1.1.11.2", 16845570)]
        [InlineData("45", 16788736)]
        [InlineData("1.2", -1)]
        [InlineData("1.a.3", -1)]
        [InlineData(null, -1)]
        public void GetVersionDesdeString_LeeFormaPuntuadaYCorta(string texto, int esperado)
        {
            Assert.Equal(esperado, GestionBD.GetVersionDesdeString(texto));
        }

        [Theory]
        [InlineData(16845570, "1.1.11.2")]
        [InlineData(45, "1.0.45")]
        [InlineData(-1, "-1")]
        public void GetVersionCompletaDesdeEntero_DaElTexto(int version, string esperado)
        {
            Assert.Equal(esperado, GestionBD.GetVersionCompletaDesdeEntero(version));
        }

        [Fact]
        public void VersionCortaAntigua_SeEmpaquetaAlReleerla()
        {
            // Reading back the text for the old value 45 gives the same packed number as 1.0.45.0.
            Assert.Equal(GestionBD.GetVersionDesdeString("1.0.45.0"), GestionBD.GetVersionDesdeString(GestionBD.GetVersionCompletaDesdeEntero(45)));
        }

        [Fact]
        public void Idiomas_CadaNombreVuelveASuIdioma()
        {
            foreach (GestionBD.Idioma.EnumIdioma idioma in System.Enum.GetValues(typeof(GestionBD.Idioma.EnumIdioma)))
                Assert.Equal(idioma, GestionBD.Idioma.CadenaToEnumIdioma(GestionBD.Idioma.EnumToCadena(idioma)));
            // An unknown name falls back to es.
            Assert.Equal(GestionBD.Idioma.EnumIdioma.es, GestionBD.Idioma.CadenaToEnumIdioma("Klingon"));
        }
    }
}
