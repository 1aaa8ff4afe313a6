namespace Common.Data.Server.Common
{
    /// <summary>
    /// Open condition of a main story episode (story_open_type).
    /// </summary>
    public enum StoryOpenType : byte
    {
        StoryPreviousStoryClear = 0,
        StoryRankOpen = 1,
        StoryMusicOpen = 2
    }
}
