/*
 * Keeps announcements in a process-wide persistent dictionary keyed by message ID, together with
 * the newest SentTime seen. A server list goes through the instance Save, which first drops stored
 * entries inside a 180-day window before that newest time when the list no longer contains them,
 * then inserts each announcement. Every insert goes through SetAnnoucementWithoutDuplication,
 * which replaces an entry whose SentTime changed, merges into one whose SentTime matches, and
 * advances LastAnnouncementTime. The Load overloads clear the dictionary before refilling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	public class AnnouncementMessageStore : BaseHttpInfoStore<GetAnnouncementListResponseEntry>
	{
		public static long TIME_SPAN = 15552000000L; //180 days = 15552000000 milliseconds
		public static long LastAnnouncementTime
		{
			get
			{
				return _lastAnnouncementTime;
			}
			set
			{
				// Only moves forward: with 1000 stored, setting 900 is ignored and 1200 is kept.
				// Load's Clear does not reset it.
				if (_lastAnnouncementTime < value)
				{
					_lastAnnouncementTime = value;
				}
			}
		}

		private static readonly PersistanceConcurrentDictionary<long, AnnouncementPersistanceEntry> _announcementMessageStorage = new PersistanceConcurrentDictionary<long, AnnouncementPersistanceEntry>();
		private static long _lastAnnouncementTime = 0;

		internal static List<AnnouncementPersistanceEntry> GetAnnouncementList()
		{
			try
			{
				// Newest first; a failure is logged and yields an empty list instead of throwing.
				return _announcementMessageStorage.Values.OrderByDescending(entry => entry.SentTime).ToList();
			}
			catch (Exception exception)
			{
				AppLog.Error(exception.ToString());
				return new List<AnnouncementPersistanceEntry>();
			}
		}

		internal static AnnouncementPersistanceEntry GetAnnouncement(long messageID)
		{
			if (_announcementMessageStorage.ContainsKey(messageID))
			{
				return _announcementMessageStorage[messageID];
			}
			return null;
		}

		internal override void Save(GetAnnouncementListResponseEntry resultEntry)
		{
			if (resultEntry == null)
			{
				return;
			}
			// Zero means nothing has been inserted yet, so pruning is skipped.
			if (_lastAnnouncementTime != 0)
			{
				// Example: last time 20,000,000,000 gives a cutoff of 4,448,000,000; older stored
				// entries survive even if the server omits them.
				var minTimePeriod = _lastAnnouncementTime - TIME_SPAN;
				var entryList = _announcementMessageStorage.Values.Where(n => n.SentTime >= minTimePeriod).OrderByDescending(entry => entry.SentTime).ToList();
				foreach (var entry in entryList)
				{
					// A stored entry is removed when no announcement in the server list has its
					// ID.
					if (resultEntry.announcements.Where(a => a.MessageId == entry.MessageID).Count() == 0)
					{
						_announcementMessageStorage.Remove(entry.MessageID);
					}
				}
			}
			foreach (var announcement in resultEntry.announcements)
			{
				var announcementPersistanceEntry = new AnnouncementPersistanceEntry(announcement);
				SetAnnoucementWithoutDuplication(announcementPersistanceEntry);
			}
		}

		internal static void Save(AnnouncementMessageEntry announcementEntry)
		{
			var entry = new AnnouncementPersistanceEntry(announcementEntry);
			SetAnnoucementWithoutDuplication(entry);
		}

		internal static void Load(List<AnnouncementMessageEntry> list)
		{
			_announcementMessageStorage.Clear();
			foreach (var item in list)
			{
				AnnouncementPersistanceEntry announcementPersistanceEntry = new AnnouncementPersistanceEntry(item);
				SetAnnoucementWithoutDuplication(announcementPersistanceEntry);
			}
		}

		internal static void Load(List<AnnouncementPersistanceEntry> list)
		{
			_announcementMessageStorage.Clear();
			foreach (var item in list)
			{
				SetAnnoucementWithoutDuplication(item);
			}
		}

		private static void SetAnnoucementWithoutDuplication(AnnouncementPersistanceEntry entry)
		{
			try
			{
				if (_announcementMessageStorage.ContainsKey(entry.MessageID))
				{
					// A changed SentTime replaces the whole object, while an equal one keeps the
					// existing object and copies five fields into it.
					if (_announcementMessageStorage[entry.MessageID].SentTime != entry.SentTime)
					{
						_announcementMessageStorage[entry.MessageID] = entry;
					}
					else
					{
						MergeData(_announcementMessageStorage[entry.MessageID], entry);
					}
				}
				else
				{
					_announcementMessageStorage[entry.MessageID] = entry;
				}
				// Runs for new and existing entries alike, so the newest time tracks every insert.
				LastAnnouncementTime = entry.SentTime;
			}
			catch (Exception exception)
			{
				// Errors are logged and swallowed, so one bad entry does not stop the caller's
				// loop.
				AppLog.Error(exception.ToString());
			}
		}

		private static void MergeData(AnnouncementPersistanceEntry announcementPersistanceEntry, AnnouncementPersistanceEntry entry)
		{
			announcementPersistanceEntry.ChatType = entry.ChatType;
			announcementPersistanceEntry.Content = entry.Content;
			announcementPersistanceEntry.MessageSubType = entry.MessageSubType;
			announcementPersistanceEntry.MessageType = entry.MessageType;
			announcementPersistanceEntry.Title = entry.Title;
			// Called after the field copies so it sees the updated values.
			announcementPersistanceEntry.PersistProperties();
		}
	}
}
