/*
 * Holds one row of the results table: modulation index and name, data rate, minimum and expected
 * RSSI, expected throughput, power difference, fade and sensitivity margins, and two colour names.
 * Every property stores and returns its value unchanged, except ModName.
 */
using System;

namespace LinkBudgetToolApp
{
    class VHT11ac
    {
        private int modIndex;

        private String modName;

        private double dataRate;

        private double minRSSI;

        private double expRSSI;

        private double expThpt;

        private double powerDiff;

        private double fadeMargin;

        private double sMargin;
        /// <summary>
        /// PdfGenerator fills the row teal unless this is exactly "white".
        /// </summary>
        private string backColor;
        private string foreColor;

        public int ModIndex
        {
            get { return modIndex; }
            set { modIndex = value; }
        }
        /// <summary>
        /// The getter joins the stored name and index with a hyphen, so name "MCS" with index 4
        /// reads "MCS-4"; the setter stores only the name.
        /// </summary>
        public string ModName { get { return modName + "-" + modIndex; } set { modName = value;  } }
        public double DataRate { get { return dataRate; } set { dataRate = value; } }

        public double MinRSSI { get { return minRSSI; } set { minRSSI = value; } }
        public double ExpRSSI { get { return expRSSI; } set { expRSSI = value; } }
        public double ExpThpt { get { return expThpt; } set { expThpt = value; } }
        public double FadeMargin { get { return fadeMargin; } set { fadeMargin = value; } }
        public double PowerDiff { get { return powerDiff; } set { powerDiff = value; } }
        public double SMargin { get { return sMargin; } set { sMargin = value; } }
        public string BackColor { get { return backColor;} set{ backColor = value;} }
        public string ForeColor { get { return foreColor; } set {  foreColor = value;} }
    }
}
