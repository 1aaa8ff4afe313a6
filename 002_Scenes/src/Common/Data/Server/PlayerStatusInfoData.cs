namespace Common.Data.Server
{
    /// <summary>
    /// Player status lookups. data_index is the rank offset handed to DataManager.rankStatus.
    /// </summary>
    public class PlayerStatusInfoData
    {
        public enum data_index
        {
            /// <summary>
            /// The current rank's row, which holds the friend and like limits.
            /// </summary>
            FRIEND_TREATMENT = 0,
        }
    }
}
