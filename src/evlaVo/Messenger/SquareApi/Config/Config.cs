/*
 * Plain option holders for reserved messages, message drawing and rejected messages. Each class
 * sets its defaults in its constructor, so a new instance is ready to use without further setup.
 * Nested objects and lists are created up front rather than left null. Nothing here reads, checks
 * or acts on the values.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace evlaVo.Messenger.SquareApi.Config
{  
    public class UseReserveMessageOption
    {
        public UseReserveMessageOption()
        {
            // Times are kept as strings and are never parsed or range-checked here, so any code
            // that reads them must convert and validate them itself.
            startHour = "16";
            startMin = "21";
            endHour = "26";
            endMin = "31";
            EnableReserveMessage = true;
        }

        public string startHour
        {
            get;
            set;
        }
        public string startMin
        {
            get;
            set;
        }
        public string endHour
        {
            get;
            set;
        }
        public string endMin
        {
            get;
            set;
        }
        public bool EnableReserveMessage
        {
            get;
            set;
        }
    }

    public class MessageDisplayAndSendingOption
    {
        public MessageDisplayAndSendingOption()
        {
            // Drawing for sending starts on and drawing for display starts off; the two flags are
            // set independently.
            EnableDrawExcel = true;
            EnableDrawExcelForDisplay = false;
        }

        public bool EnableDrawExcel
        {
            get;
            set;
        }
        public bool EnableDrawExcelForDisplay
        {
            get;
            set;
        }
    }

    public class RejectMessageOption
    {
        public RejectMessageOption()
        {
            // The group is created here, so a new option never starts with a null group, though
            // the setter can still replace it with null.
            RejectMessageGroup = new RejectMessageGroupOption();
        }

        public RejectMessageGroupOption RejectMessageGroup
        {
            get;
            set;
        }
    }

    public class RejectMessageGroupOption
    {
        public RejectMessageGroupOption()
        {
            // The list starts empty, and nothing stops duplicate entries.
            RejectMessage = new List<string>();
        }
        public List<string> RejectMessage
        {
            get;
            set;
        }
    }

}
