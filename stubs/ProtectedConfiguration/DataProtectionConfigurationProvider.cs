// Stand-in for the .NET Framework's DPAPI configuration provider, which Mono leaves unimplemented:
// it lets AppUtil.EncryptConfig protect a Web.config section under Mono. Compiled into the site's
// assembly (see src/FenviTec.Publisher.WebUI.csproj) and registered by name in src/Web.config.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace FenviTec.Publisher.WebUI
{
    /// <summary>
    /// The DataProtectionConfigurationProvider that AppUtil.EncryptConfig names, for Mono, whose
    /// DpapiProtectedConfigurationProvider is unimplemented: it protects a configuration section with
    /// ProtectedData (DPAPI) and writes it as DPAPI does (EncryptedData/CipherData/CipherValue).
    /// Web.config registers it under that name in configProtectedData.
    /// </summary>
    public class DataProtectionConfigurationProvider : ProtectedConfigurationProvider
    {
        private DataProtectionScope _scope = DataProtectionScope.LocalMachine;

        public override void Initialize(string name, NameValueCollection config)
        {
            if (config != null)
            {
                if (string.Equals(config["useMachineProtection"], "false", StringComparison.OrdinalIgnoreCase))
                {
                    _scope = DataProtectionScope.CurrentUser;
                }

                config.Remove("useMachineProtection");
            }

            base.Initialize(name, config);
        }

        public override XmlNode Encrypt(XmlNode node)
        {
            byte[] cipher = ProtectedData.Protect(Encoding.UTF8.GetBytes(node.OuterXml), null, _scope);
            var document = new XmlDocument();
            document.LoadXml("<EncryptedData><CipherData><CipherValue>" + Convert.ToBase64String(cipher) + "</CipherValue></CipherData></EncryptedData>");
            return document.DocumentElement;
        }

        public override XmlNode Decrypt(XmlNode encryptedNode)
        {
            XmlNode cipher = encryptedNode.SelectSingleNode("CipherData/CipherValue");
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(cipher.InnerText), null, _scope)));
            return document.DocumentElement;
        }
    }
}
