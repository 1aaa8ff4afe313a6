namespace Common.Data.Server
{
    /// <summary>
    /// An event's name and the banner shown for it.
    /// </summary>
    public class EventData
    {
        /// <summary>
        /// イベント名
        /// </summary>
        public string event_name;

        /// <summary>
        /// バナーID (0: バナーなし)
        /// </summary>
        public ushort event_banner_id;
    }
}
