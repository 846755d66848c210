using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace InterfazBD {
	/// <summary>
	/// Proveedor de configuración protegida sobre ProtectedData (ámbito del usuario actual). Lo
	/// usa GestionBD.EstablecerCadenaConexion; el .config del programa lo registra con este nombre
	/// en configProtectedData.
	/// </summary>
	public class PGProtectedConfigurationProvider : ProtectedConfigurationProvider {

		public override XmlNode Encrypt(XmlNode node) {
			byte[] cifrado = ProtectedData.Protect(Encoding.UTF8.GetBytes(node.OuterXml), null, DataProtectionScope.CurrentUser);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<EncryptedData><CipherData><CipherValue>" + Convert.ToBase64String(cifrado) +
				"</CipherValue></CipherData></EncryptedData>");
			return doc.DocumentElement;
		}

		public override XmlNode Decrypt(XmlNode encryptedNode) {
			// Mono entrega el documento entero y .NET Framework el elemento EncryptedData.
			XmlNode valor = encryptedNode.SelectSingleNode("//CipherValue");
			byte[] datos = ProtectedData.Unprotect(Convert.FromBase64String(valor.InnerText), null, DataProtectionScope.CurrentUser);
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			doc.LoadXml(Encoding.UTF8.GetString(datos));
			return doc.DocumentElement;
		}
	}
}
