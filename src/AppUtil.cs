/*
 * Encrypts selected sections of the application's root web.config in place and returns a readable
 * log of the outcome for each section. Section names come from a comma-separated app setting. Each
 * section that exists and is not yet protected is encrypted with the DPAPI provider and the file
 * is saved.
 */
using System;
using System.Configuration;
using System.Text;
using System.Web.Configuration;

namespace FenviTec.Publisher.WebUI
{
    public static class AppUtil
    {
        public static string EncryptConfig()
        {
            var sb = new StringBuilder("Encrypting Config; ");
            var config =
                WebConfigurationManager.OpenWebConfiguration("~");
            // Names are split on commas only and are not trimmed, so any spaces around a name
            // become part of the section name looked up.
            var sections =
                ConfigurationManager.AppSettings["ConfigSectionsToEncrypt"].Split(',');
            foreach (string t in sections)
            {
                var section =
                    config.GetSection(t);
                if (section != null)
                {
                    try
                    {
                        if (!section.SectionInformation.IsProtected)
                        {
                            section.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                            // ForceSave makes Save write the section even when nothing else is
                            // marked changed. Saving after each section keeps earlier sections
                            // encrypted if a later one fails.
                            section.SectionInformation.ForceSave = true;
                            config.Save(ConfigurationSaveMode.Full);
                            sb.AppendFormat("Encrypted section {0} sucessfully; ", t);
                        }
                        else
                        {
                            sb.AppendFormat("Section {0} is already encrypted; ", t);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged, not rethrown, so the loop goes on to the remaining
                        // sections.
                        sb.AppendFormat("Failed to encrypt {0}; Error:{1}/{2}; ", t, ex.Message, ex.InnerException);
                    }
                }
                else
                {
                    sb.AppendFormat("Cannot find config section {0}; ", t);
                }
                // Each section's entry ends with a line break.
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
