/*
 * Holds a contact and its selected long-polling state, and logs each state change together with
 * the contact's display name.
 */
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class ContactPresenter
    {
        private LongPollingState _selectedContactInfo;

        private IContact _contact;

        public IContact Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        public LongPollingState SelectedContactInfo
        {
            get { return _selectedContactInfo; }
            set
            {
                _selectedContactInfo = value;
                // The log call reads Contact.DisplayName, so Contact must be assigned before this
                // setter runs.
                AppLog.Debug(StringResources.ReadPrefixedString(38411), Contact.DisplayName, value.ToString());
            }
        }
    }
}
