/*
 * Builds a VHT11ac from six values, leaving ExpRSSI, FadeMargin, SMargin and both colours at their
 * defaults of 0 or null.
 */
using System;

namespace LinkBudgetToolApp
{
    class VHTTableAdapter
    {
        public static VHT11ac createVhtac(int index, String modName, double dataRate, double powerDiff, double minRSSI, double expThpt)
        {
            return new VHT11ac() {ModIndex = index, ModName = modName, DataRate = dataRate, MinRSSI=minRSSI, PowerDiff = powerDiff, ExpThpt = expThpt };
        }
    }
}
