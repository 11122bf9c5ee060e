using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the user setting (VIP, keyword, configuration) and chatbot/policy events.

    public class GetConfigurationSettingEventHandlerArgs : EventArgs
    {
        internal GetConfigurationSettingEventHandlerArgs(LAGetConfigurationSettingResponseEntry entry)
        {
            Entry = entry;
        }

        public LAGetConfigurationSettingResponseEntry Entry { get; private set; }
    }

    /// <summary>
    /// VipUsers is the sequence that was stored, as given.
    /// </summary>
    public class AddVipUserDoneArgs : EventArgs
    {
        internal AddVipUserDoneArgs(IEnumerable<SettingValueEntry> vipUsers)
        {
            VipUsers = vipUsers;
        }

        public IEnumerable<SettingValueEntry> VipUsers { get; private set; }
    }

    /// <summary>
    /// UserNames holds the setting values of the VIP entries that were removed.
    /// </summary>
    public class RemoveVipUserDoneArgs : EventArgs
    {
        internal RemoveVipUserDoneArgs(IEnumerable<string> userNames)
        {
            UserNames = userNames;
        }

        public IEnumerable<string> UserNames { get; private set; }
    }

    public class AddKeywordDoneArgs : EventArgs
    {
        internal AddKeywordDoneArgs(SettingValueEntry keyword)
        {
            Keyword = keyword;
        }

        public SettingValueEntry Keyword { get; private set; }
    }

    public class RemoveKeywordDoneArgs : EventArgs
    {
        internal RemoveKeywordDoneArgs(SettingValueEntry keyword)
        {
            Keyword = keyword;
        }

        public SettingValueEntry Keyword { get; private set; }
    }

    public class ModifyKeywordDoneArgs : EventArgs
    {
        internal ModifyKeywordDoneArgs(SettingValueEntry keyword)
        {
            Keyword = keyword;
        }

        public SettingValueEntry Keyword { get; private set; }
    }

    public class ReceivedReactionInfoDoneArgs : EventArgs
    {
        internal ReceivedReactionInfoDoneArgs(long messageSessionNo, List<ReactionEntry> reactions)
        {
            MessageSessionNo = messageSessionNo;
            Reactions = reactions;
        }

        public long MessageSessionNo { get; private set; }
        public List<ReactionEntry> Reactions { get; private set; }
    }

    /// <summary>
    /// Commands is null when the request failed.
    /// </summary>
    public class GetBotCommandListEventHandlerArgs : EventArgs
    {
        internal GetBotCommandListEventHandlerArgs(string teamId, IEnumerable<ChatbotCommandListResponseEntry.BotCommand> commands)
        {
            TeamId = teamId;
            Commands = commands;
        }

        public string TeamId { get; private set; }
        public IEnumerable<ChatbotCommandListResponseEntry.BotCommand> Commands { get; private set; }
    }

    /// <summary>
    /// ChatroomId is the key the policy was requested with.
    /// </summary>
    public class GetSlackServicePolicyEventArgs : EventArgs
    {
        internal GetSlackServicePolicyEventArgs(string chatroomId, bool agreementStatus, string policyTitle, string policyText)
        {
            ChatroomId = chatroomId;
            AgreementStatus = agreementStatus;
            PolicyTitle = policyTitle;
            PolicyText = policyText;
        }

        public string ChatroomId { get; private set; }
        public bool AgreementStatus { get; private set; }
        public string PolicyTitle { get; private set; }
        public string PolicyText { get; private set; }
    }

    public class GetPADrawerMenuEventHandlerArgs : EventArgs
    {
        internal GetPADrawerMenuEventHandlerArgs(SiGetPADrawerMenuResponseEntry drawerMenu)
        {
            DrawerMenu = drawerMenu;
        }

        public SiGetPADrawerMenuResponseEntry DrawerMenu { get; private set; }
    }

    // The library declares the following event but never raises it, so its data carry no
    // members.

    public class OffTimeEventArgs : EventArgs
    {
    }
}
