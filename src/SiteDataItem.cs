/*
 * Holds every value of the report's site table as text: five per site for the two ends of the
 * link, plus link-wide distance, frequency, bandwidth, fade margin and calculated RSSI, which
 * PdfGenerator prints as given with units appended.
 */
namespace LinkBudgetToolApp
{
    class SiteDataItem
    {
        public string ModelName1 { get; set; }
        public string SiteName1 { get; set; }
        public string AntennaGain1 { get; set; }
        public string CableLoss1 { get; set; }
        public string SiteGPS1 { get; set; }

        public string ModelName2 { get; set; }
        public string SiteName2 { get; set; }
        public string AntennaGain2 { get; set; }
        public string CableLoss2 { get; set; }
        public string SiteGPS2 { get; set; }
        public string distance { get; set; }
        public string frequency { get; set; }
        public string bandwidth { get; set; }
        public string fadeMargin { get; set; }
        public string calcRSSI { get; set; }
    }
}
