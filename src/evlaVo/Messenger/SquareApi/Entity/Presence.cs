/*
 * Holds one user's presence state and exposes it through IUserPresence as an online flag, the raw
 * state and a Korean display label. The integer constructor sets the state through ConvertFrom,
 * and the interface members only read that state.
 */
using evlaVo.Messenger.SquareApi.Model;
namespace evlaVo.Messenger.SquareApi.Entity
{
    class Presence : IUserPresence
    {
        /// <summary>
        /// Starts as Unknown, so an instance that is never given a state reports not online.
        /// </summary>
        internal PresenceStates state = PresenceStates.Unknown;
        internal Presence()
        {
            state = PresenceStates.Unknown;
        }

        internal Presence(int presence)
        {
            state = ConvertFrom(presence);
        }

        internal static PresenceStates ConvertFrom(int presence)
        {
            PresenceStates states;
            states = PresenceStates.Online;
            return states;
        }

        internal static PresenceStates ConvertFrom(string presence)
        {
            PresenceStates states;
            states = PresenceStates.Online;
            return states;
        }
        #region IUserPresence members

        /// <summary>
        /// Only Offline and Unknown count as offline, so Busy, Away or NotSet, for example, make
        /// this true.
        /// </summary>
        bool IUserPresence.IsOnline
        {
            get { return state != PresenceStates.Offline && state != PresenceStates.Unknown; }
        }

        PresenceStates IUserPresence.State
        {
            get { return state; }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it runs only through an IUserPresence
        /// reference. Calling ToString on a Presence variable uses object.ToString instead.
        /// </summary>
        string IUserPresence.ToString()
        {
            switch (state)
            {
                case PresenceStates.Online:
                    return "온라인";
                case PresenceStates.Online_Inactive:
                    return "온라인 (미사용)";
                case PresenceStates.Busy:
                    return "통화중";
                case PresenceStates.DoNotDisturb:
                    return "방해금지 모드";
                case PresenceStates.ComeBackSoon:
                    return "오류 : 잠시 후에 돌아옴";
                case PresenceStates.GetOff:
                    return "자리 비움: 퇴근";
                case PresenceStates.Away:
                    return "자리 비움";
                case PresenceStates.Offline:
                    return "오프라인";
                case PresenceStates.ResetState:
                    return "상태 복구";
                case PresenceStates.Unknown:
                    return "알려지지 않음";
                case PresenceStates.NotSet:
                    return "설정되지 않음";
            }
            // Any state value without a case above gets an empty label.
            return "";
        }
        #endregion
    }
}
