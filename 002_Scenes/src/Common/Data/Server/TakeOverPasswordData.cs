/*
 * Pairs a public player id with a transfer code string.
 */
using System;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class TakeOverPasswordData
    {
        public UInt32 public_id;
        public string transfer_code;
    }
}
