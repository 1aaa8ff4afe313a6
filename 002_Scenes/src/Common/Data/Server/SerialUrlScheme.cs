/*
 * Splits serials into get_list and notget_list maps; each SerialData holds a serial event id, the
 * serial string and a status byte.
 */
using System;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class SerialUrlSchemeData
    {
        public Dictionary<string, SerialData> get_list;
        public Dictionary<string, SerialData> notget_list;
    }


    public class SerialData
    {
        public UInt16 serial_event_id;
        public string serial;
        public byte status;
    }
}
