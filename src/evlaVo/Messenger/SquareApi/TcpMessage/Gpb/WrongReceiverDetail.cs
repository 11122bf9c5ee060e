/*
 * Holds a protocol buffer message made of eleven repeated 64-bit integer lists and one repeated
 * list of nested DIDViolationUser messages, and converts it to and from the binary wire format. A
 * built instance has its lists frozen. The nested Builder starts by sharing an existing message,
 * copies it on the first write, fills the copy through Add, Set, MergeFrom or stream parsing, and
 * freezes it again in BuildPartial. WriteTo and SerializedSize walk the fields in field-number
 * order and emit a list only when it is non-empty. The descriptor and the reflection accessor
 * table are read from MsgFrontend, whose type initialization the static constructor forces.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class WrongReceiverDetail : pb::GeneratedMessage<WrongReceiverDetail, WrongReceiverDetail.Builder> {
    /// <summary>
    /// Private so that only the static default instance and Builder.PrepareBuilder create
    /// instances; a new instance starts with twelve empty, still-mutable lists.
    /// </summary>
    private WrongReceiverDetail() { }
    /// <summary>
    /// The shared empty message, frozen at creation. Every new Builder starts from it, and
    /// MergeFrom compares against it by reference to skip work.
    /// </summary>
    private static readonly WrongReceiverDetail defaultInstance = new WrongReceiverDetail().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sort order because MergeFrom uses Array.BinarySearch on it to map a field
    /// name to a tag. Each index lines up with the tag at the same index in
    /// _wrongReceiverDetailFieldTags, and WriteTo picks names by these indices. A new field must be
    /// inserted at its sorted position in both arrays.
    /// </summary>
    private static readonly string[] _wrongReceiverDetailFieldNames = new string[] { "blockedGroup", "didViolationUsers", "disabledReceivers", "existing", "groupKeyUnavailable", "interruptedReceivers", "invalidReceivers", "invitationDenied", "notExisting", "organizationViolated", "owner", "secureNotSupported" };
    /// <summary>
    /// Each tag is the field number shifted left by three, OR'd with the wire type. For example,
    /// invalidReceivers is field 1 with varint type 0, so 1&lt;&lt;3|0 = 8; didViolationUsers is
    /// field 20 with length-delimited type 2, so 20&lt;&lt;3|2 = 162.
    /// </summary>
    private static readonly uint[] _wrongReceiverDetailFieldTags = new uint[] { 64, 162, 24, 32, 88, 16, 8, 48, 40, 56, 72, 80 };
    
    public static WrongReceiverDetail DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override WrongReceiverDetail DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override WrongReceiverDetail ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Comes from MsgFrontend, which holds the descriptors for this message's .proto definitions.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgFrontend.WrongReceiverDetailDescriptor; }
    }
    
    /// <summary>
    /// The table the base class uses for reflective field access, also supplied by MsgFrontend.
    /// </summary>
    protected override pb::FieldAccess.FieldAccessorTable<WrongReceiverDetail, WrongReceiverDetail.Builder> InternalFieldAccessors {
      get { return global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgFrontend.WrongReceiverDetailFieldTable; }
    }
    
    public const int InvalidReceiversFieldNumber = 1;
    /// <summary>
    /// The backing list stays mutable until MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<long> invalidReceivers_ = new pbc::PopsicleList<long>();
    /// <summary>
    /// Wrapped in a read-only view so callers of a built message cannot change its list; edits go
    /// through a Builder.
    /// </summary>
    public scg::IList<long> InvalidReceiversList {
      get { return pbc::Lists.AsReadOnly(invalidReceivers_); }
    }
    public int InvalidReceiversCount {
      get { return invalidReceivers_.Count; }
    }
    /// <summary>
    /// The index must lie in 0..InvalidReceiversCount-1.
    /// </summary>
    public long GetInvalidReceivers(int index) {
      return invalidReceivers_[index];
    }
    
    public const int InterruptedReceiversFieldNumber = 2;
    private pbc::PopsicleList<long> interruptedReceivers_ = new pbc::PopsicleList<long>();
    public scg::IList<long> InterruptedReceiversList {
      get { return pbc::Lists.AsReadOnly(interruptedReceivers_); }
    }
    public int InterruptedReceiversCount {
      get { return interruptedReceivers_.Count; }
    }
    public long GetInterruptedReceivers(int index) {
      return interruptedReceivers_[index];
    }
    
    public const int DisabledReceiversFieldNumber = 3;
    private pbc::PopsicleList<long> disabledReceivers_ = new pbc::PopsicleList<long>();
    public scg::IList<long> DisabledReceiversList {
      get { return pbc::Lists.AsReadOnly(disabledReceivers_); }
    }
    public int DisabledReceiversCount {
      get { return disabledReceivers_.Count; }
    }
    public long GetDisabledReceivers(int index) {
      return disabledReceivers_[index];
    }
    
    public const int ExistingFieldNumber = 4;
    private pbc::PopsicleList<long> existing_ = new pbc::PopsicleList<long>();
    public scg::IList<long> ExistingList {
      get { return pbc::Lists.AsReadOnly(existing_); }
    }
    public int ExistingCount {
      get { return existing_.Count; }
    }
    public long GetExisting(int index) {
      return existing_[index];
    }
    
    public const int NotExistingFieldNumber = 5;
    private pbc::PopsicleList<long> notExisting_ = new pbc::PopsicleList<long>();
    public scg::IList<long> NotExistingList {
      get { return pbc::Lists.AsReadOnly(notExisting_); }
    }
    public int NotExistingCount {
      get { return notExisting_.Count; }
    }
    public long GetNotExisting(int index) {
      return notExisting_[index];
    }
    
    public const int InvitationDeniedFieldNumber = 6;
    private pbc::PopsicleList<long> invitationDenied_ = new pbc::PopsicleList<long>();
    public scg::IList<long> InvitationDeniedList {
      get { return pbc::Lists.AsReadOnly(invitationDenied_); }
    }
    public int InvitationDeniedCount {
      get { return invitationDenied_.Count; }
    }
    public long GetInvitationDenied(int index) {
      return invitationDenied_[index];
    }
    
    public const int OrganizationViolatedFieldNumber = 7;
    private pbc::PopsicleList<long> organizationViolated_ = new pbc::PopsicleList<long>();
    public scg::IList<long> OrganizationViolatedList {
      get { return pbc::Lists.AsReadOnly(organizationViolated_); }
    }
    public int OrganizationViolatedCount {
      get { return organizationViolated_.Count; }
    }
    public long GetOrganizationViolated(int index) {
      return organizationViolated_[index];
    }
    
    /// <summary>
    /// Like the other long fields, this one differs from its neighbours only in field number,
    /// backing list and the tag values used in WriteTo and MergeFrom.
    /// </summary>
    public const int BlockedGroupFieldNumber = 8;
    private pbc::PopsicleList<long> blockedGroup_ = new pbc::PopsicleList<long>();
    public scg::IList<long> BlockedGroupList {
      get { return pbc::Lists.AsReadOnly(blockedGroup_); }
    }
    public int BlockedGroupCount {
      get { return blockedGroup_.Count; }
    }
    public long GetBlockedGroup(int index) {
      return blockedGroup_[index];
    }
    
    public const int OwnerFieldNumber = 9;
    private pbc::PopsicleList<long> owner_ = new pbc::PopsicleList<long>();
    public scg::IList<long> OwnerList {
      get { return pbc::Lists.AsReadOnly(owner_); }
    }
    public int OwnerCount {
      get { return owner_.Count; }
    }
    public long GetOwner(int index) {
      return owner_[index];
    }
    
    public const int SecureNotSupportedFieldNumber = 10;
    private pbc::PopsicleList<long> secureNotSupported_ = new pbc::PopsicleList<long>();
    public scg::IList<long> SecureNotSupportedList {
      get { return pbc::Lists.AsReadOnly(secureNotSupported_); }
    }
    public int SecureNotSupportedCount {
      get { return secureNotSupported_.Count; }
    }
    public long GetSecureNotSupported(int index) {
      return secureNotSupported_[index];
    }
    
    public const int GroupKeyUnavailableFieldNumber = 11;
    private pbc::PopsicleList<long> groupKeyUnavailable_ = new pbc::PopsicleList<long>();
    public scg::IList<long> GroupKeyUnavailableList {
      get { return pbc::Lists.AsReadOnly(groupKeyUnavailable_); }
    }
    public int GroupKeyUnavailableCount {
      get { return groupKeyUnavailable_.Count; }
    }
    public long GetGroupKeyUnavailable(int index) {
      return groupKeyUnavailable_[index];
    }
    
    /// <summary>
    /// Field numbers jump from 11 to 20; this message defines nothing in between.
    /// </summary>
    public const int DidViolationUsersFieldNumber = 20;
    private pbc::PopsicleList<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser> didViolationUsers_ = new pbc::PopsicleList<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser>();
    /// <summary>
    /// Unlike the long lists, this returns the backing list itself rather than a read-only wrapper.
    /// On a built message that list has been frozen by MakeReadOnly.
    /// </summary>
    public scg::IList<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser> DidViolationUsersList {
      get { return didViolationUsers_; }
    }
    public int DidViolationUsersCount {
      get { return didViolationUsers_.Count; }
    }
    public global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser GetDidViolationUsers(int index) {
      return didViolationUsers_[index];
    }
    
    /// <summary>
    /// Returns true without checking any field, including the nested DIDViolationUser entries.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize here computes the total once and stores it in
      // memoizedSerializedSize before any bytes are written.
      int size = SerializedSize;
      // The indices below point into the sorted name array. For example, index 6 is
      // "invalidReceivers" for field 1 and index 1 is "didViolationUsers" for field 20.
      string[] field_names = _wrongReceiverDetailFieldNames;
      // An empty list writes nothing, so a message with all lists empty writes only its unknown
      // fields.
      if (invalidReceivers_.Count > 0) {
        // Writes each element under field 1 with its own tag. SerializedSize counts exactly one
        // tag byte per element, matching this layout.
        output.WriteInt64Array(1, field_names[6], invalidReceivers_);
      }
      if (interruptedReceivers_.Count > 0) {
        output.WriteInt64Array(2, field_names[5], interruptedReceivers_);
      }
      if (disabledReceivers_.Count > 0) {
        output.WriteInt64Array(3, field_names[2], disabledReceivers_);
      }
      if (existing_.Count > 0) {
        output.WriteInt64Array(4, field_names[3], existing_);
      }
      if (notExisting_.Count > 0) {
        output.WriteInt64Array(5, field_names[8], notExisting_);
      }
      if (invitationDenied_.Count > 0) {
        output.WriteInt64Array(6, field_names[7], invitationDenied_);
      }
      if (organizationViolated_.Count > 0) {
        output.WriteInt64Array(7, field_names[9], organizationViolated_);
      }
      if (blockedGroup_.Count > 0) {
        output.WriteInt64Array(8, field_names[0], blockedGroup_);
      }
      if (owner_.Count > 0) {
        output.WriteInt64Array(9, field_names[10], owner_);
      }
      if (secureNotSupported_.Count > 0) {
        output.WriteInt64Array(10, field_names[11], secureNotSupported_);
      }
      if (groupKeyUnavailable_.Count > 0) {
        output.WriteInt64Array(11, field_names[4], groupKeyUnavailable_);
      }
      if (didViolationUsers_.Count > 0) {
        // Each nested message is written as its own length-delimited record under field 20.
        output.WriteMessageArray(20, field_names[1], didViolationUsers_);
      }
      // Unknown fields kept from parsing are written last, so they survive a parse-and-write round
      // trip.
      UnknownFields.WriteTo(output);
    }
    
    /// <summary>
    /// -1 means the size has not been computed yet. The first read stores the total and later reads
    /// return it unchanged, so it is only correct once the lists no longer change.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          foreach (long element in InvalidReceiversList) {
            // Varint length of the value. For example, 100 takes 1 byte and 300 takes 2. A
            // negative long is sign-extended and takes 10 bytes.
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          // Adds one tag byte per element, because tags for fields 1 to 11 are at most 90 and fit
          // in one varint byte. For example, a list [100, 300] adds 1+2 data bytes plus 2 tag
          // bytes, 5 in all.
          size += 1 * invalidReceivers_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in InterruptedReceiversList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * interruptedReceivers_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in DisabledReceiversList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * disabledReceivers_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in ExistingList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * existing_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in NotExistingList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * notExisting_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in InvitationDeniedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * invitationDenied_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in OrganizationViolatedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * organizationViolated_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in BlockedGroupList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * blockedGroup_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in OwnerList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * owner_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in SecureNotSupportedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * secureNotSupported_.Count;
        }
        {
          int dataSize = 0;
          foreach (long element in GroupKeyUnavailableList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * groupKeyUnavailable_.Count;
        }
        foreach (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser element in DidViolationUsersList) {
          // The size includes the two-byte tag (162 is above 127), the length prefix and the
          // nested message's own size.
          size += pb::CodedOutputStream.ComputeMessageSize(20, element);
        }
        // Unknown fields add their own size, matching the last step of WriteTo.
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Every ParseFrom overload follows the same path: a fresh Builder, a merge of the input, then
    /// BuildParsed. The overloads that take an ExtensionRegistry pass it to the merge.
    /// </summary>
    public static WrongReceiverDetail ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form reads a length prefix first and then only that many bytes, so several
    /// messages can be read one after another from the same stream.
    /// </summary>
    public static WrongReceiverDetail ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static WrongReceiverDetail ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static WrongReceiverDetail ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes all twelve lists and returns this. It is used both to create the default instance
    /// and by BuildPartial.
    /// </summary>
    private WrongReceiverDetail MakeReadOnly() {
      invalidReceivers_.MakeReadOnly();
      interruptedReceivers_.MakeReadOnly();
      disabledReceivers_.MakeReadOnly();
      existing_.MakeReadOnly();
      notExisting_.MakeReadOnly();
      invitationDenied_.MakeReadOnly();
      organizationViolated_.MakeReadOnly();
      blockedGroup_.MakeReadOnly();
      owner_.MakeReadOnly();
      secureNotSupported_.MakeReadOnly();
      groupKeyUnavailable_.MakeReadOnly();
      didViolationUsers_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// A new builder shares DefaultInstance; nothing is allocated until the first write.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The builder starts out sharing this message. Because this message is never written to, the
    /// first edit copies it.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(WrongReceiverDetail prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilder<WrongReceiverDetail, Builder> {
      /// <summary>
      /// When true, result is shared (the default instance, a prototype or an already-built
      /// message) and must be copied before any change.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// The message under construction. It is the same object BuildPartial later hands out.
      /// </summary>
      private WrongReceiverDetail result;
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Keeps a reference to the prototype instead of copying it. The copy happens in
      /// PrepareBuilder on the first write.
      /// </summary>
      internal Builder(WrongReceiverDetail cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Copy-on-write step. If result is shared, a fresh message replaces it and the old contents
      /// are appended into it via MergeFrom. The flag must be cleared before MergeFrom, because
      /// MergeFrom calls PrepareBuilder again; with the flag still set, that call would start
      /// another copy and recurse without end.
      /// </summary>
      private WrongReceiverDetail PrepareBuilder() {
        if (resultIsReadOnly) {
          WrongReceiverDetail original = result;
          result = new WrongReceiverDetail();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Reads result directly, so checking it never triggers a copy.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Base-class code that reaches the message through this property always gets a private,
      /// writable copy.
      /// </summary>
      protected override WrongReceiverDetail MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops back to the shared default instance instead of clearing lists. A message handed out
      /// earlier by BuildPartial is left untouched.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can be shared by the clone as well. A result that is still being edited is
      /// copied into a new builder, so the two builders never write to the same lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WrongReceiverDetail.Descriptor; }
      }
      
      public override WrongReceiverDetail DefaultInstanceForType {
        get { return global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WrongReceiverDetail.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes result and marks it shared, so the next edit on this builder copies it instead of
      /// changing the returned message. Calling this twice without edits returns the same instance.
      /// </summary>
      public override WrongReceiverDetail BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of this exact type take the typed path below; any other message is handed to the
      /// base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is WrongReceiverDetail) {
          return MergeFrom((WrongReceiverDetail) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(WrongReceiverDetail other) {
        // Merging the default instance is a no-op and does not trigger a copy; this test compares
        // references, not contents.
        if (other == global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WrongReceiverDetail.DefaultInstance) return this;
        PrepareBuilder();
        // Repeated fields are appended, not replaced. For example, a builder holding
        // invalidReceivers [1, 2] that merges a message holding [3] ends with [1, 2, 3].
        if (other.invalidReceivers_.Count != 0) {
          result.invalidReceivers_.Add(other.invalidReceivers_);
        }
        if (other.interruptedReceivers_.Count != 0) {
          result.interruptedReceivers_.Add(other.interruptedReceivers_);
        }
        if (other.disabledReceivers_.Count != 0) {
          result.disabledReceivers_.Add(other.disabledReceivers_);
        }
        if (other.existing_.Count != 0) {
          result.existing_.Add(other.existing_);
        }
        if (other.notExisting_.Count != 0) {
          result.notExisting_.Add(other.notExisting_);
        }
        if (other.invitationDenied_.Count != 0) {
          result.invitationDenied_.Add(other.invitationDenied_);
        }
        if (other.organizationViolated_.Count != 0) {
          result.organizationViolated_.Add(other.organizationViolated_);
        }
        if (other.blockedGroup_.Count != 0) {
          result.blockedGroup_.Add(other.blockedGroup_);
        }
        if (other.owner_.Count != 0) {
          result.owner_.Add(other.owner_);
        }
        if (other.secureNotSupported_.Count != 0) {
          result.secureNotSupported_.Add(other.secureNotSupported_);
        }
        if (other.groupKeyUnavailable_.Count != 0) {
          result.groupKeyUnavailable_.Add(other.groupKeyUnavailable_);
        }
        if (other.didViolationUsers_.Count != 0) {
          result.didViolationUsers_.Add(other.didViolationUsers_);
        }
        // The other message's unknown fields are merged in as well, so nothing read from the wire
        // is lost.
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Copies first so parsed values land in this builder's private message. unknownFields is
        // created only when an unrecognised field actually appears, starting from the unknown
        // fields already held.
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name means the input identifies fields by name. The name is turned
          // into its numeric tag through the sorted name array so the switch below can handle it.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_wrongReceiverDetailFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _wrongReceiverDetailFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              // A name that is not in the array is stored as an unknown field, and continue skips
              // the switch for it.
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag without a name is rejected as malformed input.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is parsed as a group. Unknown fields
              // gathered so far are committed before returning.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              // Any other unrecognised tag is kept as an unknown field instead of being dropped.
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            // Both the varint tag (8) and the length-delimited, packed tag (10) for field 1 feed
            // the same list. Every long field below follows this pattern with its tag and tag+2.
            case 8:
            case 10: {
              input.ReadInt64Array(tag, field_name, result.invalidReceivers_);
              break;
            }
            case 16:
            case 18: {
              input.ReadInt64Array(tag, field_name, result.interruptedReceivers_);
              break;
            }
            case 24:
            case 26: {
              input.ReadInt64Array(tag, field_name, result.disabledReceivers_);
              break;
            }
            case 32:
            case 34: {
              input.ReadInt64Array(tag, field_name, result.existing_);
              break;
            }
            case 40:
            case 42: {
              input.ReadInt64Array(tag, field_name, result.notExisting_);
              break;
            }
            case 48:
            case 50: {
              input.ReadInt64Array(tag, field_name, result.invitationDenied_);
              break;
            }
            case 56:
            case 58: {
              input.ReadInt64Array(tag, field_name, result.organizationViolated_);
              break;
            }
            case 64:
            case 66: {
              input.ReadInt64Array(tag, field_name, result.blockedGroup_);
              break;
            }
            case 72:
            case 74: {
              input.ReadInt64Array(tag, field_name, result.owner_);
              break;
            }
            case 80:
            case 82: {
              input.ReadInt64Array(tag, field_name, result.secureNotSupported_);
              break;
            }
            case 88:
            case 90: {
              input.ReadInt64Array(tag, field_name, result.groupKeyUnavailable_);
              break;
            }
            // Field 20 has only the length-delimited tag. Each occurrence adds one
            // DIDViolationUser, parsed against that type's default instance with the same
            // extension registry.
            case 162: {
              input.ReadMessageArray(tag, field_name, result.didViolationUsers_, global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        // At the end of input, the collected unknown fields replace the builder's set.
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      
      /// <summary>
      /// Copies first and then returns the live, mutable backing list, so edits through it change
      /// this builder's message until the next build freezes it.
      /// </summary>
      public pbc::IPopsicleList<long> InvalidReceiversList {
        get { return PrepareBuilder().invalidReceivers_; }
      }
      /// <summary>
      /// Counts and indexed reads go straight to result and never trigger a copy.
      /// </summary>
      public int InvalidReceiversCount {
        get { return result.InvalidReceiversCount; }
      }
      public long GetInvalidReceivers(int index) {
        return result.GetInvalidReceivers(index);
      }
      /// <summary>
      /// The index must already exist in the list; the message is copied before the write.
      /// </summary>
      public Builder SetInvalidReceivers(int index, long value) {
        PrepareBuilder();
        result.invalidReceivers_[index] = value;
        return this;
      }
      public Builder AddInvalidReceivers(long value) {
        PrepareBuilder();
        result.invalidReceivers_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends the values in enumeration order after any existing elements.
      /// </summary>
      public Builder AddRangeInvalidReceivers(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.invalidReceivers_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only this one list; the other fields keep their contents.
      /// </summary>
      public Builder ClearInvalidReceivers() {
        PrepareBuilder();
        result.invalidReceivers_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> InterruptedReceiversList {
        get { return PrepareBuilder().interruptedReceivers_; }
      }
      public int InterruptedReceiversCount {
        get { return result.InterruptedReceiversCount; }
      }
      public long GetInterruptedReceivers(int index) {
        return result.GetInterruptedReceivers(index);
      }
      public Builder SetInterruptedReceivers(int index, long value) {
        PrepareBuilder();
        result.interruptedReceivers_[index] = value;
        return this;
      }
      public Builder AddInterruptedReceivers(long value) {
        PrepareBuilder();
        result.interruptedReceivers_.Add(value);
        return this;
      }
      public Builder AddRangeInterruptedReceivers(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.interruptedReceivers_.Add(values);
        return this;
      }
      public Builder ClearInterruptedReceivers() {
        PrepareBuilder();
        result.interruptedReceivers_.Clear();
        return this;
      }
      
      /// <summary>
      /// Accessors for field 3 behave like those for field 1: reads use result directly, and writes
      /// copy first.
      /// </summary>
      public pbc::IPopsicleList<long> DisabledReceiversList {
        get { return PrepareBuilder().disabledReceivers_; }
      }
      public int DisabledReceiversCount {
        get { return result.DisabledReceiversCount; }
      }
      public long GetDisabledReceivers(int index) {
        return result.GetDisabledReceivers(index);
      }
      public Builder SetDisabledReceivers(int index, long value) {
        PrepareBuilder();
        result.disabledReceivers_[index] = value;
        return this;
      }
      public Builder AddDisabledReceivers(long value) {
        PrepareBuilder();
        result.disabledReceivers_.Add(value);
        return this;
      }
      public Builder AddRangeDisabledReceivers(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.disabledReceivers_.Add(values);
        return this;
      }
      public Builder ClearDisabledReceivers() {
        PrepareBuilder();
        result.disabledReceivers_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> ExistingList {
        get { return PrepareBuilder().existing_; }
      }
      public int ExistingCount {
        get { return result.ExistingCount; }
      }
      public long GetExisting(int index) {
        return result.GetExisting(index);
      }
      public Builder SetExisting(int index, long value) {
        PrepareBuilder();
        result.existing_[index] = value;
        return this;
      }
      public Builder AddExisting(long value) {
        PrepareBuilder();
        result.existing_.Add(value);
        return this;
      }
      public Builder AddRangeExisting(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.existing_.Add(values);
        return this;
      }
      public Builder ClearExisting() {
        PrepareBuilder();
        result.existing_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> NotExistingList {
        get { return PrepareBuilder().notExisting_; }
      }
      public int NotExistingCount {
        get { return result.NotExistingCount; }
      }
      public long GetNotExisting(int index) {
        return result.GetNotExisting(index);
      }
      /// <summary>
      /// Overwrites one existing element of field 5 after copying the shared message.
      /// </summary>
      public Builder SetNotExisting(int index, long value) {
        PrepareBuilder();
        result.notExisting_[index] = value;
        return this;
      }
      public Builder AddNotExisting(long value) {
        PrepareBuilder();
        result.notExisting_.Add(value);
        return this;
      }
      public Builder AddRangeNotExisting(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.notExisting_.Add(values);
        return this;
      }
      public Builder ClearNotExisting() {
        PrepareBuilder();
        result.notExisting_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> InvitationDeniedList {
        get { return PrepareBuilder().invitationDenied_; }
      }
      public int InvitationDeniedCount {
        get { return result.InvitationDeniedCount; }
      }
      public long GetInvitationDenied(int index) {
        return result.GetInvitationDenied(index);
      }
      public Builder SetInvitationDenied(int index, long value) {
        PrepareBuilder();
        result.invitationDenied_[index] = value;
        return this;
      }
      public Builder AddInvitationDenied(long value) {
        PrepareBuilder();
        result.invitationDenied_.Add(value);
        return this;
      }
      public Builder AddRangeInvitationDenied(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.invitationDenied_.Add(values);
        return this;
      }
      public Builder ClearInvitationDenied() {
        PrepareBuilder();
        result.invitationDenied_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> OrganizationViolatedList {
        get { return PrepareBuilder().organizationViolated_; }
      }
      public int OrganizationViolatedCount {
        get { return result.OrganizationViolatedCount; }
      }
      public long GetOrganizationViolated(int index) {
        return result.GetOrganizationViolated(index);
      }
      public Builder SetOrganizationViolated(int index, long value) {
        // Every setter calls PrepareBuilder before writing, so a message returned by an earlier
        // build is never changed.
        PrepareBuilder();
        result.organizationViolated_[index] = value;
        return this;
      }
      public Builder AddOrganizationViolated(long value) {
        PrepareBuilder();
        result.organizationViolated_.Add(value);
        return this;
      }
      public Builder AddRangeOrganizationViolated(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.organizationViolated_.Add(values);
        return this;
      }
      public Builder ClearOrganizationViolated() {
        PrepareBuilder();
        result.organizationViolated_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> BlockedGroupList {
        get { return PrepareBuilder().blockedGroup_; }
      }
      public int BlockedGroupCount {
        get { return result.BlockedGroupCount; }
      }
      public long GetBlockedGroup(int index) {
        return result.GetBlockedGroup(index);
      }
      public Builder SetBlockedGroup(int index, long value) {
        PrepareBuilder();
        result.blockedGroup_[index] = value;
        return this;
      }
      public Builder AddBlockedGroup(long value) {
        PrepareBuilder();
        result.blockedGroup_.Add(value);
        return this;
      }
      public Builder AddRangeBlockedGroup(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.blockedGroup_.Add(values);
        return this;
      }
      public Builder ClearBlockedGroup() {
        PrepareBuilder();
        result.blockedGroup_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> OwnerList {
        get { return PrepareBuilder().owner_; }
      }
      public int OwnerCount {
        get { return result.OwnerCount; }
      }
      public long GetOwner(int index) {
        return result.GetOwner(index);
      }
      /// <summary>
      /// Replaces an element of field 9, with the same index rule as the other setters.
      /// </summary>
      public Builder SetOwner(int index, long value) {
        PrepareBuilder();
        result.owner_[index] = value;
        return this;
      }
      public Builder AddOwner(long value) {
        PrepareBuilder();
        result.owner_.Add(value);
        return this;
      }
      public Builder AddRangeOwner(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.owner_.Add(values);
        return this;
      }
      public Builder ClearOwner() {
        PrepareBuilder();
        result.owner_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> SecureNotSupportedList {
        get { return PrepareBuilder().secureNotSupported_; }
      }
      public int SecureNotSupportedCount {
        get { return result.SecureNotSupportedCount; }
      }
      public long GetSecureNotSupported(int index) {
        return result.GetSecureNotSupported(index);
      }
      public Builder SetSecureNotSupported(int index, long value) {
        PrepareBuilder();
        result.secureNotSupported_[index] = value;
        return this;
      }
      public Builder AddSecureNotSupported(long value) {
        PrepareBuilder();
        result.secureNotSupported_.Add(value);
        return this;
      }
      public Builder AddRangeSecureNotSupported(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.secureNotSupported_.Add(values);
        return this;
      }
      public Builder ClearSecureNotSupported() {
        PrepareBuilder();
        result.secureNotSupported_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<long> GroupKeyUnavailableList {
        get { return PrepareBuilder().groupKeyUnavailable_; }
      }
      public int GroupKeyUnavailableCount {
        get { return result.GroupKeyUnavailableCount; }
      }
      public long GetGroupKeyUnavailable(int index) {
        return result.GetGroupKeyUnavailable(index);
      }
      public Builder SetGroupKeyUnavailable(int index, long value) {
        PrepareBuilder();
        result.groupKeyUnavailable_[index] = value;
        return this;
      }
      /// <summary>
      /// Adds one value to field 11; duplicates are kept as separate elements.
      /// </summary>
      public Builder AddGroupKeyUnavailable(long value) {
        PrepareBuilder();
        result.groupKeyUnavailable_.Add(value);
        return this;
      }
      public Builder AddRangeGroupKeyUnavailable(scg::IEnumerable<long> values) {
        PrepareBuilder();
        result.groupKeyUnavailable_.Add(values);
        return this;
      }
      public Builder ClearGroupKeyUnavailable() {
        PrepareBuilder();
        result.groupKeyUnavailable_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser> DidViolationUsersList {
        get { return PrepareBuilder().didViolationUsers_; }
      }
      public int DidViolationUsersCount {
        get { return result.DidViolationUsersCount; }
      }
      public global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser GetDidViolationUsers(int index) {
        return result.GetDidViolationUsers(index);
      }
      public Builder SetDidViolationUsers(int index, global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser value) {
        // Null is rejected before PrepareBuilder runs, so a failed call leaves the builder in its
        // prior state and makes no copy.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.didViolationUsers_[index] = value;
        return this;
      }
      public Builder SetDidViolationUsers(int index, global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // Stores the message returned by Build() at the moment of the call, not the builder
        // itself.
        result.didViolationUsers_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddDidViolationUsers(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.didViolationUsers_.Add(value);
        return this;
      }
      public Builder AddDidViolationUsers(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // Builds the nested message now and appends the result at the end of field 20.
        result.didViolationUsers_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeDidViolationUsers(scg::IEnumerable<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DIDViolationUser> values) {
        PrepareBuilder();
        // Appends the given messages in enumeration order.
        result.didViolationUsers_.Add(values);
        return this;
      }
      public Builder ClearDidViolationUsers() {
        PrepareBuilder();
        // Clears only the nested-message list.
        result.didViolationUsers_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Reading MsgFrontend.Descriptor and discarding it forces MsgFrontend's type initialization,
    /// so the descriptor and field table are ready before Descriptor or InternalFieldAccessors are
    /// used. The static field initializers, including defaultInstance, run before this body.
    /// </summary>
    static WrongReceiverDetail() {
      object.ReferenceEquals(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgFrontend.Descriptor, null);
    }
  }
  
}

#endregion Designer generated code
