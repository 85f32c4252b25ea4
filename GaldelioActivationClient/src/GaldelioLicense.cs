namespace Galdelio.Activation.Client
{
    /// <summary>
    /// The serial number and product key kept in UEFI after a successful offline activation,
    /// serialized as JSON by the caller.
    /// </summary>
    public class GaldelioLicense
    {
        public int VER { get; set; }
        public string SN { get; set; }
        public string PK { get; set; }
    }
}
