using System.Security.Cryptography.X509Certificates;

namespace CertOperation
{
    /// <summary>
    /// Adds certificate files to the X509 stores: "root" is the trusted root authorities, "mid"
    /// the intermediate authorities; location "Machine" is the local machine, any other the
    /// current user.
    /// </summary>
    public class CertOperation
    {
        public void ImportCert(string file, string store, string location)
        {
            X509Store certStore = new X509Store(store == "root" ? StoreName.Root : StoreName.CertificateAuthority,
                location == "Machine" ? StoreLocation.LocalMachine : StoreLocation.CurrentUser);
            certStore.Open(OpenFlags.ReadWrite);
            certStore.Add(new X509Certificate2(file));
            certStore.Close();
        }
    }
}
