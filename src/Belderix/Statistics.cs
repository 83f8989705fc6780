namespace Belderix
{
    /// <summary>
    /// Kinds of play statistics and the saved counter of one of them.
    /// </summary>
    public static class Statistics
    {
        public enum Type { SurvivalTime }

        /// <summary>
        /// One statistic and its running total.
        /// </summary>
        [System.Serializable]
        public class StatsData
        {
            public Type type;
            public int value;

            public void AddValue(int addValue)
            {
                value += addValue;
            }
        }
    }
}
