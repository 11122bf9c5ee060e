/*
 * Asks the server to create a named group and, on success, adds the returned group to the local
 * GroupAndContactStore. Error bodies the base class leaves unhandled are logged and matched
 * against two resource strings, one of which counts as success and requests a full group and
 * contact list reload.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    internal class CreateGroupCallback : ApiRequestBase<TextRequest, MakeGroupResponseEntry>
    {
        /// <summary>
        /// Kept only so the error log can name the group this request was for.
        /// </summary>
        private string _groupName;

        internal CreateGroupCallback(string groupName)
        {
            this.Mode = RequestKind.CreateGroup;
            this._groupName = groupName;
            this.Request = new TextRequest(groupName);
        }

        protected override bool OnResult(MakeGroupResponseEntry response)
        {
            // The store entry is built from the server's response, not from _groupName.
            GroupAndContactStore.AddGroup(response);
            return true;
        }

        protected override bool HandleErrorBody(string body, out bool handled)
        {
            // The base class gets the first chance at the body; if it handles it, its result is
            // returned unchanged.
            bool result = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return result;
            }
            AppLog.Info(StringResources.ReadPrefixedString(0x12381), new object[] { this._groupName, body });
            result = false;
            handled = true;
            if (body.Contains(StringResources.ReadPrefixedString(0x1243B)))
            {
                result = false;
            }
            else if (body.Contains(StringResources.ReadPrefixedString(0x12450)))
            {
                // Reported as success, but the local store is not updated here; a full list reload
                // is requested instead.
                result = true;
                AppLog.Info(StringResources.ReadPrefixedString(0x12465));
                bool requested = SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.GetGroupAndContactList(true, false);
            }
            else
            {
                // Neither marker matched, so the error goes back unhandled with a false result.
                handled = false;
            }
            return result;
        }
    }
}
