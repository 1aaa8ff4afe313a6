/*
 * Constants for values in server-side data, each grouped in a nested class named for the field it
 * fills.
 */
namespace Common.Data.Server
{
    public static class Defines
    {
        /// <summary>
        /// Values of OptionData.supportInfoWindowFinishLooking.
        /// </summary>
        public static class SupportInfoWindowFinishLooking
        {
            public const byte UNFINISHED = 0;
        }
    }
}
