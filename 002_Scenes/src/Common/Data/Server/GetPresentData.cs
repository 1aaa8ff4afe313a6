/*
 * Carries saved item info plus a box number map whose values are untyped objects.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class GetPresentData
    {
        public ItemSaveInfoData item_save_info;
        public Dictionary<string, object> get_box_no_list;
    }
}
