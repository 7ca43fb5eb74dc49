using System.Collections.ObjectModel;

namespace ALNOVEX.Shell.Model
{
    public class Newsletter
    {
        public string VolumeAndIssue { get; set; }
        public string Volume { get; set; }
        public string Issue { get; set; }
        public string CoverImage { get; set; }
        public string Summary { get; set; }
        public string PDFName { get; set; }
    }

    /// <summary>
    /// The issues of one year; a year not found gives an empty list.
    /// </summary>
    public class YearlyNewsletters
    {
        public string YearIssued { get; set; }
        public ObservableCollection<Newsletter> NewsletterList { get; set; } = new ObservableCollection<Newsletter>();
    }

    public class YearsIssuedNewsletter
    {
        public string Year { get; set; }
    }
}
