/*
 * Pairs a display label with an integer: ToString shows the label, and getFrequencyValue returns
 * double the integer.
 */
namespace LinkBudgetToolApp
{
    class FreqBandwidth
    {
        private string display;

        private int value;

        public int getValue()
        {
            return value;
        }

        public int getFrequencyValue()
        {
            // Zero is special-cased to 1, not 0; otherwise value 20 gives 40.
            if (value == 0)
            {
                return 1;
            } else
            {
                return value * 2;
            }
        }

        public FreqBandwidth(string d, int v)
        {
            this.display = d;
            this.value = v;
        }
        public override string ToString()
        {
            return this.display;
        }
    }
}
