using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace PriviZo.Plugin.webBackup
{
    /// <summary>
    /// Web-reference proxy of the portal's ResBackupService.asmx.
    /// </summary>
    [WebServiceBinding(Name = "ResBackupServiceSoap", Namespace = "http://tempuri.org/")]
    public class ResBackupService : SoapHttpClientProtocol
    {
        public ResBackupService()
        {
            this.Url = PriviZo.Plugin.Properties.Settings.Default.DataRestore_webBackup_ResBackupService;
        }

        /// <summary>Whether the portal still has room for a backup of this phone.</summary>
        [SoapDocumentMethod("http://tempuri.org/ExistCanBackup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/",
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ExistCanBackup(string imei)
        {
            object[] results = this.Invoke("ExistCanBackup", new object[] { imei });
            return (bool)results[0];
        }
    }
}
