/*
 * Builds a site pair and two rate rows, exports a PDF to a new temporary folder, and reads back
 * the raw first-page content to find the site names, models, RSSI with its unit and each row's MCS
 * label. A second export to the same path with one different row checks that the old rows are
 * gone, so the file is replaced rather than added to.
 */
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace LinkBudgetToolApp.Tests
{
    public class ExportTests
    {
        private static string PageText(string path)
        {
            PdfReader reader = new PdfReader(path);
            try
            {
                // Latin-1 turns each byte into one character, so the content stream's operators
                // and literal strings can be searched as text; PdfReader numbers pages from 1.
                return Encoding.Latin1.GetString(reader.GetPageContent(1));
            }
            finally
            {
                // Runs in finally so the reader is closed even when reading the page throws.
                reader.Close();
            }
        }

        [Fact]
        public void GeneratePDF_writes_the_sites_and_the_listed_rates()
        {
            SiteDataItem data = new SiteDataItem
            {
                SiteName1 = "North Tower", ModelName1 = "APOR100 - C23", AntennaGain1 = "23", CableLoss1 = "1.5", SiteGPS1 = "56.95,24.10",
                SiteName2 = "South Mast", ModelName2 = "APOR100 - B18", AntennaGain2 = "18", CableLoss2 = "1.5", SiteGPS2 = "56.85,24.20",
                distance = "12.41", frequency = "5800", bandwidth = "40Mhz", fadeMargin = "10", calcRSSI = "-61"
            };
            VHT11ac plain = VHTTableAdapter.createVhtac(3, "MCS", 56, 0.0, -80.0, 44.0);
            plain.BackColor = "white";
            VHT11ac faded = VHTTableAdapter.createVhtac(7, "MCS", 144, 3.0, -71.0, 116.0);
            faded.BackColor = "#4bc1ba";
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "report.pdf");

            PdfGenerator.GeneratePDF(data, new List<VHT11ac> { plain, faded }, path);

            string page = PageText(path);
            Assert.Contains("North Tower", page);
            Assert.Contains("South Mast", page);
            Assert.Contains("APOR100 - C23", page);
            Assert.Contains("APOR100 - B18", page);
            Assert.Contains("-61 dB", page);
            Assert.Contains("MCS-3", page);
            Assert.Contains("MCS-7", page);
            // In PDF content, Do paints a named XObject, such as an image, so this requires at
            // least one to be drawn on the page.
            Assert.Matches(@"/\w+ Do", page);

            VHT11ac other = VHTTableAdapter.createVhtac(12, "MCS", 86, 0.0, -84.0, 68.0);
            other.BackColor = "white";
            PdfGenerator.GeneratePDF(data, new List<VHT11ac> { other }, path);

            page = PageText(path);
            Assert.Contains("MCS-12", page);
            Assert.DoesNotContain("MCS-3", page);
            Assert.DoesNotContain("MCS-7", page);
        }
    }
}
