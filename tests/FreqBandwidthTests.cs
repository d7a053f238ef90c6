/*
 * Checks that bandwidth values 0, 1 and 2 give rate factors 1, 2 and 4, and that ToString returns
 * the label the choice was built with.
 */
using Xunit;

namespace LinkBudgetToolApp.Tests
{
    public class FreqBandwidthTests
    {
        [Theory]
        [InlineData("20Mhz", 0, 1)]
        [InlineData("40Mhz", 1, 2)]
        [InlineData("80Mhz", 2, 4)]
        public void Bandwidth_choice_scales_the_rates_and_shows_its_label(string label, int value, int factor)
        {
            FreqBandwidth bandwidth = new FreqBandwidth(label, value);

            Assert.Equal(factor, bandwidth.getFrequencyValue());
            Assert.Equal(label, bandwidth.ToString());
        }
    }
}
