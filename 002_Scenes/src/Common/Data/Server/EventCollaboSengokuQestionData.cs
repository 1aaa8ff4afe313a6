/*
 * Holds string-keyed questions plus a question_no byte; each question maps string keys to answer
 * text ids.
 */
using System;
using System.Collections.Generic;


namespace Common.Data.Server
{
    public class EventCollaboSengokuQestionData
    {
        public Dictionary<string, EventCollaboSengokuQuestionListData> question_list;
        public byte question_no;


        public class EventCollaboSengokuQuestionListData
        {
            public byte question_id;
            public UInt32 question_str_id;
            public Dictionary<string, UInt32> answer_str_id_list;
        }
    }
}
