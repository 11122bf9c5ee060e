using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Config
{
    /// <summary>
    /// Message settings; the constructor creates every option group. The phrase lists start
    /// empty and SettingManager seeds them with the default phrases on first use.
    /// </summary>
    public class MessageSetting
    {
        public MessageSetting()
        {
            this.AutomaticResponse = new AutomaticResponseOption();
            this.CommonUseTalk = new CommonUseTalkOption();
            this.RejectMessage = new RejectMessageOption();
            this.ConversationListOrder = new ConversationListOrderOption();
            this.UseReserveMessage = new UseReserveMessageOption();
            this.MessageDisplayAndSending = new MessageDisplayAndSendingOption();
        }

        public AutomaticResponseOption AutomaticResponse { get; set; }
        public CommonUseTalkOption CommonUseTalk { get; set; }
        public RejectMessageOption RejectMessage { get; set; }
        public ConversationListOrderOption ConversationListOrder { get; set; }
        public UseReserveMessageOption UseReserveMessage { get; set; }
        public MessageDisplayAndSendingOption MessageDisplayAndSending { get; set; }
    }

    public class AutomaticResponseOption
    {
        public AutomaticResponseOption()
        {
            this.AutomaticResponseGroup = new AutomaticResponseGroupOption();
        }

        public AutomaticResponseGroupOption AutomaticResponseGroup { get; set; }
    }

    public class AutomaticResponseGroupOption
    {
        public AutomaticResponseGroupOption()
        {
            this.IsUseAutomaticResponse = false;
            this.IsNotHaveListResponse = true;
            this.IsNotSendToastClickResponse = true;
            this.AutomaticResponse = string.Empty;
        }

        public bool IsUseAutomaticResponse { get; set; }
        public bool IsNotHaveListResponse { get; set; }
        public bool IsNotSendToastClickResponse { get; set; }
        public string AutomaticResponse { get; set; }
    }

    public class CommonUseTalkOption
    {
        public CommonUseTalkOption()
        {
            this.CommonUseTalkGroup = new CommonUseTalkGroupOption();
        }

        public CommonUseTalkGroupOption CommonUseTalkGroup { get; set; }
    }

    public class CommonUseTalkGroupOption
    {
        public CommonUseTalkGroupOption()
        {
            this.IsTalkSubmit = true;
            this.CommonUseTalk = new List<string>();
        }

        public bool IsTalkSubmit { get; set; }
        public List<string> CommonUseTalk { get; set; }
    }

    public class ConversationListOrderOption
    {
        public ConversationListOrderOption()
        {
            this.ConversationListOrderGroup = new ConversationListOrderGroupOption();
        }

        public ConversationListOrderGroupOption ConversationListOrderGroup { get; set; }
    }

    public class ConversationListOrderGroupOption
    {
        public ConversationListOrderGroupOption()
        {
            this.IsLatestOrder = true;
        }

        public bool IsLatestOrder { get; set; }
    }
}
