namespace ALNOVEX.Connect.Models.Models.External.Promis
{
    /// <summary>
    /// The clinic's administrative address, flattened by ApiClinic into its address fields.
    /// </summary>
    public class ClinicAdminAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string County { get; set; }
    }
}
