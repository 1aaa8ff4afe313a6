namespace Common.Data.Server.Common
{
    public static class CharaInfo
    {
        /// <summary>
        /// Voice play policy kind, the sts_ of DataManager.isCharaVoicePlayPolicyCharaId: 1 is the
        /// home and story voice.
        /// </summary>
        public enum PlayPolicy
        {
            Seen = 1,
        }
    }
}
