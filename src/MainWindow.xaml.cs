/*
 * Computes a point-to-point radio link budget in a WPF window and lists which rows of a fixed
 * 20-entry VHT11ac rate table the link can support. The constructor builds the result grid's
 * columns and fills the rate table and the bandwidth and model pickers; changing a model prefills
 * that site's antenna gain and cable loss. Calculate reads the form into a SiteDataItem and
 * derives a received signal level from free-space path loss. It then adjusts, filters and colours
 * the rate rows and puts them in the grid. Export passes that SiteDataItem and the grid rows to
 * PdfGenerator; reset clears both, so export does something only after a calculation.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LinkBudgetToolApp
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Null until Calculate runs and set back to null by reset; OnExport does nothing while it
        /// is null.
        /// </summary>
        private SiteDataItem siteData;
        /// <summary>
        /// Untyped list holding VHT11ac rows; Calculate clears and refills it on every run, so the
        /// values it changes inside each row start fresh each time.
        /// </summary>
        private ArrayList vhtList = new ArrayList();
        public MainWindow()
        {

            InitializeComponent();
            // Columns are built in code before any rows are added, so the bindings exist when
            // Calculate fills the grid.
            initializeLinkData();
            loadVHTData();
            

            FreqBandwidth f2 = new FreqBandwidth("20Mhz", 0);
            FreqBandwidth f4 = new FreqBandwidth("40Mhz", 1);
            FreqBandwidth f8 = new FreqBandwidth("80Mhz", 2);

            // The Bandwidth entries are listed narrowest first; Calculate uses the selected
            // entry's getValue and getFrequencyValue to adjust every row.
            Bandwidth.Items.Add(f2);
            Bandwidth.Items.Add(f4);
            Bandwidth.Items.Add(f8);

            // Each model carries a name, a maximum transmit power and an antenna gain; only site
            // 1's MaxTxPower feeds the signal calculation.
            Model apor100_c23 = new Model("APOR100 - C23", 24, 23);
            apor100_c23.modelIndex = 1;
            Model apor100_b18 = new Model("APOR100 - B18", 24, 18);
            apor100_b18.modelIndex = 2;
            Model apor100_c18 = new Model("APOR100 - C18", 24, 18);
            apor100_c18.modelIndex = 3;
            Model apor100_x00 = new Model("APOR100-X00", 0, 0);
            apor100_x00.modelIndex = 4;
            // modelIndex 0 marks this placeholder and 4 marks the manual-entry model; the
            // selection handlers test these two values.
            Model selectPlaceholder = new Model("Select", 0, 0);
            selectPlaceholder.modelIndex = 0;

            // The same Model instances go into both combo boxes, which is harmless because nothing
            // changes a Model after construction.
            SiteModel1.Items.Add(selectPlaceholder);
            SiteModel1.Items.Add(apor100_c23);
            SiteModel1.Items.Add(apor100_b18);
            SiteModel1.Items.Add(apor100_c18);
            SiteModel1.Items.Add(apor100_x00);

            SiteModel2.Items.Add(selectPlaceholder);
            SiteModel2.Items.Add(apor100_c23);
            SiteModel2.Items.Add(apor100_b18);
            SiteModel2.Items.Add(apor100_c18);
            SiteModel2.Items.Add(apor100_x00);

            SiteModel1.SelectedIndex = 0;
            SiteModel2.SelectedIndex = 0;

            // Bandwidth has no SelectionChanged handler; Calculate reads its selected item.
            Bandwidth.SelectedIndex = 0;

            
        }

        private void initializeLinkData()
        {
            // These three arrays are read in parallel by index, so they must stay the same length;
            // the loop runs over columnBinding, and a shorter header or size array would throw
            // IndexOutOfRangeException.
            string[] columnHeader = {"MCS", "Data Rate(Mbps)", "Rec. Sense(dB)", "Margin", "Exp. RSSi(dB)", "Fade Margin", "Exp. Throughput(Mbps)"};
            // Binding paths name properties on the VHT11ac rows that Calculate adds to linkData.
            string[] columnBinding = {"ModName", "DataRate", "MinRSSI","SMargin", "ExpRSSI", "FadeMargin", "ExpThpt" };
            int[] columnSize = { 55, 85, 75, 70, 70, 93, 116 };
            for (int i = 0; i < columnBinding.Length; i++)
            {
                // A new Style is created for each column; it only centres the cell text.
                var centerStyle = new Style();
                centerStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                var column = new DataGridTextColumn();
                column.Header = columnHeader[i];
                column.CellStyle = centerStyle;
                column.Binding = new Binding(columnBinding[i]);
                column.Width = columnSize[i];
                linkData.Columns.Add(column);
            }
        }

        private void loadVHTData()
        {
            // Rows are created in index order, which is the order they appear in the grid after
            // filtering.
            VHT11ac VHT11ac_0 = VHTTableAdapter.createVhtac(0, "MCS", 7, 0.0, -89.0, 6.0);
            VHT11ac VHT11ac_1 = VHTTableAdapter.createVhtac(1, "MCS", 14, 0.0, -87.0, 11.0);
            VHT11ac VHT11ac_2 = VHTTableAdapter.createVhtac(2, "MCS", 21, 0.0, -86.0, 17.0);
            VHT11ac VHT11ac_3 = VHTTableAdapter.createVhtac(3, "MCS", 28, 0.0, -82.0, 22.0);
            VHT11ac VHT11ac_4 = VHTTableAdapter.createVhtac(4, "MCS", 43, 0.0, -80.0, 34.0);
            VHT11ac VHT11ac_5 = VHTTableAdapter.createVhtac(5, "MCS", 57, 1.0, -76.0, 46.0);
            VHT11ac VHT11ac_6 = VHTTableAdapter.createVhtac(6, "MCS", 65, 1.0, -74.0, 52.0);
            VHT11ac VHT11ac_7 = VHTTableAdapter.createVhtac(7, "MCS", 72, 3.0, -73.0, 58.0);
            VHT11ac VHT11ac_8 = VHTTableAdapter.createVhtac(8, "MCS", 86, 3.0, -69.0, 69.0);
            VHT11ac VHT11ac_9 = VHTTableAdapter.createVhtac(9, "MCS", 96, 3.0, -67.0, 77.0);
            VHT11ac VHT11ac_10 = VHTTableAdapter.createVhtac(10, "MCS", 14, 0.0, -89.0, 11.0);
            VHT11ac VHT11ac_11 = VHTTableAdapter.createVhtac(11, "MCS", 28, 0.0, -87.0, 21.0);
            VHT11ac VHT11ac_12 = VHTTableAdapter.createVhtac(12, "MCS", 43, 0.0, -86.0, 34.0);
            VHT11ac VHT11ac_13 = VHTTableAdapter.createVhtac(13, "MCS", 57, 0.0, -84.0, 43.0);
            VHT11ac VHT11ac_14 = VHTTableAdapter.createVhtac(14, "MCS", 86, 0.0, -82.0, 66.0);
            VHT11ac VHT11ac_15 = VHTTableAdapter.createVhtac(15, "MCS", 115, 1.0, -77.0, 88.0);
            VHT11ac VHT11ac_16 = VHTTableAdapter.createVhtac(16, "MCS", 130, 1.0, -76.0, 100.0);
            VHT11ac VHT11ac_17 = VHTTableAdapter.createVhtac(17, "MCS", 144, 3.0, -72.0, 110.0);
            VHT11ac VHT11ac_18 = VHTTableAdapter.createVhtac(18, "MCS", 173, 3.0, -69.0, 126.0);
            VHT11ac VHT11ac_19 = VHTTableAdapter.createVhtac(19, "MCS", 192, 3.0, -67.0, 145.0);
            // loadVHTData appends to vhtList, so a caller that runs it again must clear the list
            // first, as Calculate does.
            vhtList.Add(VHT11ac_0);
            vhtList.Add(VHT11ac_1);
            vhtList.Add(VHT11ac_2);
            vhtList.Add(VHT11ac_3);
            vhtList.Add(VHT11ac_4);
            vhtList.Add(VHT11ac_5);
            vhtList.Add(VHT11ac_6);
            vhtList.Add(VHT11ac_7);
            vhtList.Add(VHT11ac_8);
            vhtList.Add(VHT11ac_9);
            vhtList.Add(VHT11ac_10);
            vhtList.Add(VHT11ac_11);
            vhtList.Add(VHT11ac_12);
            vhtList.Add(VHT11ac_13);
            vhtList.Add(VHT11ac_14);
            vhtList.Add(VHT11ac_15);
            vhtList.Add(VHT11ac_16);
            vhtList.Add(VHT11ac_17);
            vhtList.Add(VHT11ac_18);
            vhtList.Add(VHT11ac_19);
        }

        /// <summary>
        /// Calculate handler: builds the SiteDataItem for export, computes the signal level, then
        /// lists every rate row the link can meet.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            statusBar.Content = "Calculating.....";
            // Unchecking "Calculate from GPS" leaves Distance empty, so a distance that does not
            // parse stops here, before the last results are replaced.
            double km;
            if (!Double.TryParse(distance.Text, out km))
            {
                statusBar.Content = "Enter a distance.";
                return;
            }
            // Only the SelectedItem of each combo is read here; the placeholder selection gives a
            // MaxTxPower of 0.
            Model modelSite1 = (Model)SiteModel1.SelectedItem;
            Model modelSite2 = (Model)SiteModel2.SelectedItem;
            FreqBandwidth bandwidth = (FreqBandwidth) Bandwidth.SelectedItem;
            siteData = new SiteDataItem();
            siteData.SiteName1 = site1Name.Text;
            siteData.SiteName2 = site2Name.Text;
            siteData.AntennaGain1 = gainsite1.Text;
            siteData.AntennaGain2 = gainsite2.Text;
            siteData.CableLoss1 = lossSite1.Text;
            siteData.CableLoss2 = lossSite2.Text;
            siteData.ModelName1 = modelSite1.Name;
            siteData.ModelName2 = modelSite2.Name;
            siteData.SiteGPS1 = site1Lat.Text+","+site1Long.Text;
            siteData.SiteGPS2 = site2Lat.Text + "," + site2Long.Text;
            siteData.distance = distance.Text;
            siteData.frequency = frequency.Text;
            siteData.bandwidth = bandwidth.ToString();
            siteData.fadeMargin = fadeMargin.Text;
            export.Visibility = System.Windows.Visibility.Visible;
            // The grid rows are the same VHT11ac objects as in vhtList, so both are cleared and
            // the table reloaded before the rows are changed again below.
            linkData.Items.Clear();
            vhtList.Clear();
            loadVHTData();
            
            double bandwidthOffset = 0;
            if (bandwidth != null)
            {
               // The offset is twice the selected bandwidth's getValue and is added to every row's
               // MinRSSI below, which raises the signal a row needs.
               bandwidthOffset = bandwidth.getValue()*2;
            }
            
           
            // Frequency and distance must be positive numbers. Math.Log10 of 0 is negative
            // infinity, and Double.Parse throws on an empty or non-numeric frequency.
            double log10F = Math.Log10(Double.Parse(frequency.Text));
            double log10D = Math.Log10(km);

            double distanceLoss = 20 * log10D;
            double frequencyLoss = 20 * log10F;
            double totalGain = Double.Parse(gainsite1.Text) + Double.Parse(gainsite2.Text);
            double pathLossConstant = 32.44;

            // Free-space path loss in dB, with distance in km and frequency in MHz. Example: 10 km
            // at 5800 MHz gives 20 + 75.27 + 32.44 = 127.71 dB; with 23 + 23 dBi of gain,
            // pathLossAfterGains is 81.71.
            double pathLoss = distanceLoss + frequencyLoss + pathLossConstant;
            double pathLossAfterGains = pathLoss - totalGain;
            // Example: a 24 dBm model with pathLossAfterGains of 81.71 and 1.5 dB of cable loss at
            // each end gives 24 - 81.71 - 1.5 - 1.5 = -60.71, shown as -60.
            double calculatedRSSI = modelSite1.MaxTxPower - pathLossAfterGains - Double.Parse(lossSite1.Text) - Double.Parse(lossSite2.Text);

            // The box shows the rounded-up value, but the rate checks below use the unrounded
            // calculatedRSSI.
            fsdl.Text = Math.Ceiling(calculatedRSSI).ToString();
            Console.WriteLine(calculatedRSSI);
            siteData.calcRSSI = fsdl.Text;
            // Int32.Parse requires a whole number, so a fade margin such as "2.5" throws
            // FormatException.
            int calFadeMargin = Int32.Parse(fadeMargin.Text);
            statusBar.Content = "Loading.....";
            foreach (VHT11ac v in vhtList)
            {
                // The cast truncates toward zero: -60.71 minus a PowerDiff of 3 is -63.71, which
                // becomes -63.
                int diff = (int) (calculatedRSSI - v.PowerDiff);
                v.MinRSSI += bandwidthOffset;
                // A row is shown only when its adjusted minimum is at or below diff; with diff -63
                // and no offset, a MinRSSI of -67 passes and one of -60 is skipped.
                if (v.MinRSSI <= diff)
                {
                    v.BackColor = "white";
                    v.ForeColor = "black";
                    v.ExpRSSI = diff;
                    v.SMargin = v.MinRSSI + calFadeMargin;
                    // Gives ExpRSSI minus SMargin; Math.Ceiling changes nothing here because
                    // ExpRSSI holds the integer diff. Example: MinRSSI -67 with a fade margin of
                    // 10 gives SMargin -57 and FadeMargin -63 - (-57) = -6.
                    v.FadeMargin = 0 - (v.SMargin - Math.Ceiling(v.ExpRSSI));
                    int intMargin = (int)v.FadeMargin;
                    if (bandwidth != null)
                    {
                        // Scaling happens only on freshly loaded rows, so repeated calculations do
                        // not compound the factor.
                        v.DataRate = v.DataRate * bandwidth.getFrequencyValue();
                        v.ExpThpt  = v.ExpThpt * bandwidth.getFrequencyValue();
                    }
                    
                    // With a fade margin of 0 no row is highlighted; otherwise a row is
                    // highlighted when its computed margin is larger than the entered one, so the
                    // -6 above against 10 stays white.
                    if(calFadeMargin != 0) { 
                        if (calFadeMargin >= intMargin)
                        {
                            v.BackColor = "white";
                        }
                        else
                        {
                            v.BackColor = "#4bc1ba";
                            v.ForeColor = "white";
                        }
                    }
                    
                    linkData.Items.Add(v);
                }
                statusBar.Content = "Completed";

            }

        }

        /// <summary>
        /// Reset handler: hides export and drops the results; vhtList stays empty until the next
        /// Calculate reloads it.
        /// </summary>
        void Button_Click_1(object sender, RoutedEventArgs e)
        {
            export.Visibility = System.Windows.Visibility.Hidden;
            siteData = null;
            linkData.Items.Clear();
            vhtList.Clear();
           

            frequency.Text = "0";
            distance.Text = "0";
            lossSite1.Text = "0";
            lossSite2.Text = "0";
            fadeMargin.Text = "0";
            fsdl.Text = "0";

            
            // Moving the pickers back to the placeholder runs the selection handlers only when the
            // index actually changes, and those handlers then zero the gain and loss boxes.
            SiteModel1.SelectedIndex = 0;
            SiteModel2.SelectedIndex = 0;
        }

        private void ShowHideControlsBasedOnModeSelection()
        {

        }

        private void SiteOneModelChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Model modelSite1 = (Model)SiteModel1.SelectedItem;
            // The manual-entry model shows and enables the gain and loss boxes and zeroes them for
            // the user to fill in; other models leave the visibility of these boxes as it was.
            if (modelSite1.modelIndex == 4){
                antennaGain.Visibility = Visibility.Visible;
                lossSite1.Visibility = Visibility.Visible;
                lossSite1.Text = "0";
                gainsite1.Visibility = Visibility.Visible;
                gainsite1.Text = "0";
                cableLoss.Visibility = Visibility.Visible;
                lossSite1.IsEnabled = true; 
                gainsite1.IsEnabled = true;
            }
            else
            {
                // Named models get a fixed 1.5 dB cable loss and their own antenna gain; the
                // placeholder is then overridden to zeros.
                lossSite1.Text = "1.5";
                gainsite1.Text = modelSite1.AntennaGain.ToString();
                if (modelSite1.modelIndex == 0)
                {
                    lossSite1.Text = "0";
                    gainsite1.Text = "0";
                }
            }

        }

        private void SiteTwoSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Model modelSite2 = (Model)SiteModel2.SelectedItem;
            // Same rules as site 1, except that this branch does not change IsEnabled on the site
            // 2 boxes.
            if (modelSite2.modelIndex == 4)
            {
                antennaGain.Visibility = Visibility.Visible;
                lossSite2.Visibility = Visibility.Visible;
                gainsite2.Visibility = Visibility.Visible;
                cableLoss.Visibility = Visibility.Visible;
                lossSite2.Text = "0";
                gainsite2.Text = "0";
            }
            else
            {
                lossSite2.Text = "1.5";
                gainsite2.Text = modelSite2.AntennaGain.ToString();
                if (modelSite2.modelIndex == 0) {
                    lossSite2.Text = "0";
                    gainsite2.Text = "0";
                }
            }
        }


        private void OnCalculateDistance(object sender, RoutedEventArgs e)
        {
            string site1LatString = site1Lat.Text.Trim();
            string site1LongString = site1Long.Text.Trim();
            string site2LatString = site2Lat.Text.Trim();
            string site2LongString = site2Long.Text.Trim();
           

            // All four coordinates must be non-empty after trimming; otherwise the box is
            // unchecked and no distance is written. Double.Parse still throws on non-numeric text.
            if (site1LatString.Length > 0 && site1LongString.Length > 0 && site2LatString.Length > 0 && site2LongString.Length > 0) {
                distance.Text = CalculateDistance(site1LatString, site1LongString, site2LatString, site2LongString);
            } else
            {
                calcDist.IsChecked = false;
            }
        }

        private string CalculateDistance(string localLat, string localLong, string remoteLat, string remoteLong)
        {

            // Kilometres rounded to two decimals; the result is a string so it can go straight
            // into the Distance box.
            return Math.Round(Distance(Double.Parse(localLat), Double.Parse(localLong), Double.Parse(remoteLat), Double.Parse(remoteLong), 'K'), 2).ToString();
        }
        private double Deg2Rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        private double Rad2Deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }

        private double Distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            // Identical points return 0 directly; through the formula, rounding can push the
            // cosine sum slightly above 1, where Math.Acos returns NaN.
            if ((lat1 == lat2) && (lon1 == lon2))
            {
                return 0;
            }
            else
            {
                double theta = lon1 - lon2;
                // Spherical law of cosines: the cosine of the central angle between the two
                // points.
                double dist = Math.Sin(Deg2Rad(lat1)) * Math.Sin(Deg2Rad(lat2)) + Math.Cos(Deg2Rad(lat1)) * Math.Cos(Deg2Rad(lat2)) * Math.Cos(Deg2Rad(theta));
                dist = Math.Acos(dist);
                dist = Rad2Deg(dist);
                // Degrees of arc times 60 gives nautical miles, and times 1.1515 gives statute
                // miles; for example, 1 degree becomes 69.09 miles.
                dist = dist * 60 * 1.1515;
                // 'K' converts the statute miles to kilometres (1 degree gives about 111.19 km),
                // 'N' converts them to nautical miles, and any other unit returns statute miles.
                if (unit == 'K')
                {
                    dist = dist * 1.609344;
                }
                else if (unit == 'N')
                {
                    dist = dist * 0.8684;
                }
                return (dist);
            }
        }

        private void OnUnCalculateDistance(object sender, RoutedEventArgs e)
        {
            distance.Text = "";
            
        }

        private void OnExport(object sender, RoutedEventArgs e)
        {

            if (siteData != null)
            {
                List<VHT11ac> exportItem = new List<VHT11ac>();
                // The rows currently in the grid are copied, so the PDF holds only the rows that
                // passed the last calculation's filter, with their colours and adjusted values.
                for(int i=0; i<linkData.Items.Count; i++)
                {
                    exportItem.Add((VHT11ac) linkData.Items.GetItemAt(i));
                }
                var dialog = new SaveFileDialog();
                dialog.Filter = "PDF file (*.pdf)|*.pdf";
                var result = dialog.ShowDialog();
                // ShowDialog returns a nullable bool, and only true, from the save button, leads
                // to the export.
                if (result == true)
                {
                    statusBar.Content = "Exporting.............";
                    PdfGenerator.GeneratePDF(this.siteData, exportItem, dialog.FileName);
                    statusBar.Content = "File Saved.";
                }
            }
        }
    }
    /// <summary>
    /// Catalogue entry for a radio model; ToString returns Name so the combo boxes display it.
    /// </summary>
    class Model 
    {
        public string Name { get; set; }
        public int MaxTxPower { get; set; }
        public int AntennaGain { get; set; }

        /// <summary>
        /// Set after construction; the selection handlers treat 0 as the placeholder and 4 as
        /// manual entry.
        /// </summary>
        public int modelIndex;

        public Model(string name, int maxTxPower, int antennaGain)
        {
            Name = name;
            MaxTxPower = maxTxPower;
            AntennaGain = antennaGain;
        }
        public override string ToString()
        {
            return Name;
        }
    }


}
