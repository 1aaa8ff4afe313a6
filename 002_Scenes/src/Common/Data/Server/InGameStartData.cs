/*
 * Holds user status, a nullable event type, event id and jack boss id, and a boost flag byte.
 */
using System;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class InGameStartData
    {
        public StatusInfoData u_status;
        public Nullable<byte> event_type;
        public Nullable<UInt16> event_id;
        public Nullable<byte> event_jack_boss_id;
        public byte boost_flag;
    }
}
