/*
 * Keeps contacts in memory and their SQLite rows in step. Loading reads each contact table row
 * into a Contact, places it in GroupAndContactStore by its Type, and then subscribes to its
 * changes. Setup registers a contact's persistable columns and subscribes. Teardown unsubscribes
 * and then deletes the row, and Release only unsubscribes. From then on, each property change
 * becomes an UPDATE on the contact or virtual-contact table, chosen by the contact's Type and
 * keyed by the contact's persistence index column.
 */
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using evlaVo.Messenger.SquareApi.PersistableStore;
using evlaVo.Messenger.SquareApi.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace Presence2
{
  internal static class ContactPersistanceManager
  {
    /// <summary>
    /// A null contact is ignored. The store is registered before the handler is attached, so the
    /// table's columns are known before any change reaches the UPDATE handlers.
    /// </summary>
    public static void Setup(Contact contact)
    {
      if (contact == null) return;

      AddContactPersistableStore(contact);
      contact.PropertyChanged += new PropertyChangedEventHandlerEx(Contact_PropertyChanged);
    }

    public static void Teardown(Contact contact)
    {
      if (contact == null) return;

      // Removing a newly built delegate still detaches the earlier subscription, because delegates
      // compare equal by target and method. Unsubscribing before the delete keeps a late property
      // change from updating a row that is gone.
      contact.PropertyChanged -= new PropertyChangedEventHandlerEx(Contact_PropertyChanged);
      RemoveContactPersistableStore(contact);
    }

    /// <summary>
    /// Unlike Teardown, this leaves the contact's row in the table. Only change tracking stops.
    /// </summary>
    public static void Release(Contact contact)
    {
      if (contact == null) return;

      contact.PropertyChanged -= new PropertyChangedEventHandlerEx(Contact_PropertyChanged);
    }


    /// <summary>
    /// The order matters. Regular contacts load first. Then chats tied to aged contacts are purged,
    /// the group step runs, and virtual contacts load last. Only the regular contact table's
    /// UserID-to-list map is returned.
    /// </summary>
    public static Dictionary<long, List<long>> LoadContactBasicInfoFromSQLite()
    {
      var mapContactToChat = LoadContactBasicInfoFromSQLite(PersistableDefine.CONTACT_TABLE_NAME);
      LoadConfigBasicInfoFromSQLite();
      LoadGroupBasicInfoFromSQLite();
      var mapVirtualContactToChat = LoadContactBasicInfoFromSQLite(PersistableDefine.VIRTUAL_CONTACT_TABLE_NAME);
      return mapContactToChat;
    }

    internal static void LoadGroupBasicInfoFromSQLite()
    {
      string sql = "select * from " + PersistableDefine.CONTACT_TABLE_NAME;
      SqliteDatabase.SqliteRunner.ExecuteNonQuery(sql);
    }

    /// <summary>
    /// Deletes every Chat row whose participant list names a Contact row with Type 0 whose
    /// LastMsgDate, read as unix seconds, is at least VirtualContactAgingDays old in local time.
    /// For example, with 30 days, a contact last messaged 31 days ago qualifies.
    /// </summary>
    internal static void LoadConfigBasicInfoFromSQLite()
    {
      int days = Settings.Default.VirtualContactAgingDays;

      StringBuilder strSql = new StringBuilder();
      StringBuilder strId = new StringBuilder().AppendFormat("select ID " +
        " from Contact " +
        " where Type = 0 and datetime('now', '-{0} days', 'localtime') >= Datetime(LastMsgDate, 'unixepoch', 'localtime') ", days);
          // Both sides are padded with spaces so an ID matches only as a whole token. For ID 1,
          // the padded list " 12 345 " does not match '% 1 %', but " 1 12 " does.
          strSql.Append(" delete from Chat" +
                    " where Idx in( " +
                    " select Chat.Idx from Chat, (" +
                    strId + ")I where ' ' || Chat.ParticipantList || ' ' like " +
                    " '% ' || I.ID || ' %') ");
      SqliteDatabase.SqliteRunner.ExecuteNonQuery(strSql.ToString());
    }

    /// <summary>
    /// Builds one Contact per row, fills the shared stores as a side effect and returns UserID
    /// mapped to the row's JSON ParticipantList.
    /// </summary>
    private static Dictionary<long, List<long>> LoadContactBasicInfoFromSQLite(string tableName)
    {
      var mapContactToChat = new Dictionary<long, List<long>>();
      var dt = SqliteDatabase.SqliteRunner.ExecuteDataTable("select * from " + tableName);
      foreach (DataRow row in dt.Rows)
      {
        long id = DelegateHooks.ToInt64(row["UserID"]);
        string department = DelegateHooks.ToText(row["Department"]);
        string enDepartment = DelegateHooks.ToText(row["EnDepartment"]);
        string localName = DelegateHooks.ToText(row["LocalName"]);
        string globalName = DelegateHooks.ToText(row["GlobalName"]);
        bool isEnabled = DelegateHooks.ToBoolean(row["IsEnabled"]);
        string location = DelegateHooks.ToText(row["Location"]);
        string mail = DelegateHooks.ToText(row["Mail"]);
        string note = DelegateHooks.ToText(row["Note"]);
        string uri = DelegateHooks.ToText(row["Uri"]);
        string position = DelegateHooks.ToText(row["Position"]);
        string enPosition = DelegateHooks.ToText(row["EnPosition"]);
        string companyName = DelegateHooks.ToText(row["CompanyName"]);
        string enCompanyName = DelegateHooks.ToText(row["EnCompanyName"]);
        // If the Type text does not parse as a ContactType, the exception is swallowed and the
        // contact stays Unknown. Such a contact is added to no store but is still tracked for
        // changes.
        var type = ContactType.Unknown;
        try
        {
          type = (ContactType)Enum.Parse(typeof(ContactType), DelegateHooks.ToText(row["Type"]));
        }
        catch
        { }
        bool isExecutive = DelegateHooks.ToBoolean(row["IsExecutive"]);
        // Unparseable status text falls back to Work in the same way.
        var userStatusCode = UserStatusCode.Work;
        try
        {
          userStatusCode = (UserStatusCode)Enum.Parse(typeof(UserStatusCode), DelegateHooks.ToText(row["UserStatusCode"]));
        }
        catch
        { }
        var profileImageUrl = DelegateHooks.ToText(row["ProfileImageUrl"]);
        long profileImgUpdateTime = DelegateHooks.ToInt64(row["ProfileImgUpdateTime"]);
        long profileUpdateTime = DelegateHooks.ToInt64(row["ProfileUpdateTime"]);
        var gmt = DelegateHooks.ToText(row["Gmt"]);
        var timeZone = DelegateHooks.ToText(row["TimeZone"]);
        var bizNumber = DelegateHooks.ToText(row["BizNumber"]);
        var phoneNumber = DelegateHooks.ToText(row["PhoneNumber"]);
        var userTypeCode = DelegateHooks.ToText(row["UserTypeCode"]);
        var botProviderCd = DelegateHooks.ToText(row["BotProviderCd"]);
        var botCommand = DelegateHooks.ToText(row["BotCommand"]);
        bool isBotGroupchat = DelegateHooks.ToBoolean(row["BotGroupChat"]);
        var vchatCd = DelegateHooks.ToText(row["VchatCd"]);
        var chargeBiz = DelegateHooks.ToText(row["ChargeBiz"]);

        var contact = new Contact(id);
        contact.Department = department;
        contact.EnDepartment = enDepartment;
        contact.LocalName = localName;
        contact.GlobalName = globalName;
        contact.IsEnabled = isEnabled;
        contact.Location = location;
        contact.Mail = mail;
        contact.Note = note;
        contact.Uri = uri;
        contact.Position = position;
        contact.EnPosition = enPosition;
        contact.CompanyName = companyName;
        contact.EnCompanyName = enCompanyName;
        contact.Type = type;
        contact.IsExecutive = isExecutive;
        contact.UserStatusCode = userStatusCode;
        contact.UserTypeCode = userTypeCode;
        contact.BotProviderCd = botProviderCd;
        contact.BotCommand = botCommand;
        // The flag is true only when BotCommand has text.
        contact.IsBotCommandInit = !string.IsNullOrEmpty(DelegateHooks.ToText(row["BotCommand"]));
        contact.BotGroupChat = isBotGroupchat;
        contact.VchatCd = vchatCd;
        contact.ChargeBiz = chargeBiz;
        // Dictionary.Add throws if two rows in the table share a UserID, which stops the load
        // partway through.
        mapContactToChat.Add(id, JsonConvert.DeserializeObject<List<long>>(DelegateHooks.ToText(row["ParticipantList"])));

        // These values go straight into the underscore-prefixed members rather than through the
        // public property setters used above.
        contact._profileImageUrl = profileImageUrl;
        contact._profileImgUpdateTime = profileImgUpdateTime;
        // The stored ProfileUpdateTime is kept only when VchatCd has a value. Otherwise it resets
        // to 0.
        if (string.IsNullOrEmpty(vchatCd))
          contact._profileUpdateTime = 0;
        else
          contact._profileUpdateTime = profileUpdateTime;
        contact._gmt = gmt;
        contact.TimeZone = timeZone;
        contact.BizNumber = bizNumber;
        contact.PhoneNumber = phoneNumber;

        if (contact.Type == ContactType.Contact)
        {
          GroupAndContactStore.AddContact(contact);
        }
        else if (contact.Type == ContactType.Virtual)
        {
          // A later row with the same ID replaces the earlier virtual contact instead of throwing.
          if (!GroupAndContactStore.VirtualContactStorage.ContainsKey(id))
            GroupAndContactStore.VirtualContactStorage.Add(id, contact);
          else
            GroupAndContactStore.VirtualContactStorage[id] = contact;
        }
        else if (contact.Type == ContactType.Self)
        {
          // A Self row sets the single self contact and is also keyed by UserID. If there are
          // several Self rows, the last one wins for _selfContact.
          GroupAndContactStore._selfContact = contact;
          GroupAndContactStore.SelfContactStorage[contact.UserID] = contact;
        }
        // The handler is attached only after every assignment above, so values just read from the
        // table are not written back as UPDATEs.
        contact.ClearChangedProperty();
        contact.PropertyChanged += new PropertyChangedEventHandlerEx(Contact_PropertyChanged);
      }
      return mapContactToChat;
    }

    /// <summary>
    /// Maps each persistable property's column name to its info. Two properties with the same
    /// column name make Add throw.
    /// </summary>
    private static void AddContactPersistableStore(Contact contact)
    {
      var persistableProperties = new Dictionary<string, PersistanceInfo>();

      var properties = PersistanceHelper.GetPersistanceProperties(contact);
      foreach (string property in properties)
      {
        var persistableInfo = PersistanceHelper.GetPersistanceInfo(contact, property);
        persistableProperties.Add(persistableInfo.ColumnName, persistableInfo);
      }

      // Contact and Self share the contact table. Virtual uses its own table. Any other type
      // registers nothing.
      if (contact.Type == ContactType.Contact || contact.Type == ContactType.Self)
      {
        SqliteDatabase.SqliteRunner.AddPersistableStore(PersistableDefine.CONTACT_TABLE_NAME, persistableProperties);
        return;
      }

      if (contact.Type == ContactType.Virtual)
      {
        SqliteDatabase.SqliteRunner.AddPersistableStore(PersistableDefine.VIRTUAL_CONTACT_TABLE_NAME, persistableProperties);
        return;
      }
    }

    /// <summary>
    /// Every type except Virtual, Unknown included, is deleted from the contact table.
    /// </summary>
    private static void RemoveContactPersistableStore(Contact contact)
    {
      string tableName = PersistableDefine.CONTACT_TABLE_NAME;
      if (contact.Type == ContactType.Virtual)
      {
        tableName = PersistableDefine.VIRTUAL_CONTACT_TABLE_NAME;
      }

      var pi = PersistanceHelper.GetPersistanceIndex(contact);
      string sql = "DELETE FROM " + tableName + " WHERE ";
      sql += pi.ColumnName + "=" + pi.Parameterize;
      // Only the index column's serialized value is bound, so exactly one contact's row is
      // targeted.
      SqliteDatabase.SqliteRunner.ExecuteNonQuery(sql, new[] {
        new SQLiteParameter(SqliteDatabase.SqliteRunner.PARAMETERIZED_PREFIX + pi.ColumnName, pi.Serializer.Serialize(pi.Value))
      });
    }

    /// <summary>
    /// Writes a single changed column. The column value and the index value are both bound as
    /// parameters named by the prefix plus their column names.
    /// </summary>
    private static void Contact_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      Contact contact = sender as Contact;

      string tableName = PersistableDefine.CONTACT_TABLE_NAME;

      if (contact.Type == ContactType.Virtual)
      {
        tableName = PersistableDefine.VIRTUAL_CONTACT_TABLE_NAME;
      }

      var pi = PersistanceHelper.GetPersistanceInfo(contact, e.PropertyName);
      var pi_idx = PersistanceHelper.GetPersistanceIndex(contact);


      string sql = "UPDATE " + tableName + " SET ";
      sql += pi.ColumnName + "=" + pi.Parameterize; // Update할 Column 정보
      sql += " WHERE " + pi_idx.ColumnName + " = " + pi_idx.Parameterize; // Where 절(Index의 형태와 대응됨.)

      SqliteDatabase.SqliteRunner.ExecuteNonQuery(sql, new[] {
        new SQLiteParameter(SqliteDatabase.SqliteRunner.PARAMETERIZED_PREFIX + pi.ColumnName, pi.Serializer.Serialize(pi.Value)),
        new SQLiteParameter(SqliteDatabase.SqliteRunner.PARAMETERIZED_PREFIX + pi_idx.ColumnName, pi_idx.Serializer.Serialize(pi_idx.Value))
      });

    }

    /// <summary>
    /// Batched form: one UPDATE covers every property in the list.
    /// </summary>
    private static void Contact_PropertyChanged(object sender, List<PropertyChangedEventArgs> changedPropertyList)
    {
      var contact = sender as Contact;
      string tableName = PersistableDefine.CONTACT_TABLE_NAME;

      if (contact.Type == ContactType.Virtual)
      {
        tableName = PersistableDefine.VIRTUAL_CONTACT_TABLE_NAME;
      }

      var pi_idx = PersistanceHelper.GetPersistanceIndex(contact);
      var columns = new List<string>();
      var cmds = new List<SQLiteParameter>();

      // The index parameter goes first under its own Parameterize name. The changed columns follow
      // as @p0, @p1 and so on.
      cmds.Add(new SQLiteParameter()
      {
        ParameterName = pi_idx.Parameterize,
        Value = pi_idx.Serializer.Serialize(pi_idx.Value)
      });

      // The i-th entry in columns and the parameter @p{i} come from the same property. For
      // example, changes to LocalName then Mail give columns [LocalName, Mail] with @p0 and @p1,
      // so both lists must be built in the same order.
      for (int i = 0; i < changedPropertyList.Count; ++i)
      {
        var pi = PersistanceHelper.GetPersistanceInfo(contact, changedPropertyList[i].PropertyName);
        columns.Add(pi.ColumnName);
        cmds.Add(new SQLiteParameter()
        {
          ParameterName = string.Format("@p{0}", i),
          Value = pi.Serializer.Serialize(pi.Value)
        });
      }

      // CreateSQL is given the table, the index column and the changed columns, and builds the
      // UPDATE statement that uses the parameters above.
      var sqlUpdate = SqliteDatabase.SqliteRunner.CreateSQL(CommandQueryType.Update, tableName, pi_idx.ColumnName, columns);
      SqliteDatabase.SqliteRunner.ExecuteNonQuery(sqlUpdate, cmds);

    }
  }
}
