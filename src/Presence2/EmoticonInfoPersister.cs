/*
 * Keeps rows of a SQLite table in step with EmoticonInfoPersistanceEntry objects in the same way
 * as the detail persister: Register inserts and then subscribes to batched PropertyChanged,
 * changes become UPDATEs keyed on the entry's index, Unregister unsubscribes and deletes, and
 * Detach only unsubscribes. LoadAll also rebuilds EmoticonDownloadStore.EmoticonInfoStorage from
 * every row and then renumbers the display order.
 */
namespace Presence2
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SQLite;
	using System.Linq;
	using evlaVo.Messenger.SquareApi.InfoStore;
	using evlaVo.Messenger.SquareApi.Persistance;
	using evlaVo.Messenger.SquareApi.Persistance.Repository;

	internal static class EmoticonInfoPersister
	{
		private const string TableName = "TB_EmoticonInfo";

		public static void Register(EmoticonInfoPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			InsertEntry(obj);

			obj.PropertyChanged += OnPropertyChanged;
		}

		public static void Unregister(EmoticonInfoPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			// Unsubscribed before the DELETE so no later change writes to the removed row.
			obj.PropertyChanged -= OnPropertyChanged;
			Unpersist(obj);
		}

		#region Implements Tools

		/// <summary>
		/// The DELETE matches on the entry's persistence index alone, passed as one parameter
		/// holding its serialized value.
		/// </summary>
		private static void Unpersist(EmoticonInfoPersistanceEntry obj)
		{
			var indexInfo = PersistanceHelper.GetPersistanceIndex(obj);

			var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Delete, StringResources.ReadPrefixedString(55048), StringResources.ReadPrefixedString(55079));

			SqliteDatabase.SqliteRunner.Execute(commandText, new[]
			{
					new SQLiteParameter(indexInfo.Parameterize, indexInfo.Serializer.Serialize(indexInfo.Value)),
			});
		}

		public static void Detach(EmoticonInfoPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			obj.PropertyChanged -= OnPropertyChanged;
		}

		/// <summary>
		/// Every persistence property is mapped from column name to its PersistanceInfo and
		/// inserted through Markup; a repeated column name makes Dictionary.Add throw before
		/// anything is written.
		/// </summary>
		public static void InsertEntry(EmoticonInfoPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			var persistanceItems = new Dictionary<string, PersistanceInfo>();

			var persistanceProperties = PersistanceHelper.GetPersistanceProperties(obj);

			foreach (var persistanceProperty in persistanceProperties)
			{
				var info = PersistanceHelper.GetPersistanceInfo(obj, persistanceProperty);

				persistanceItems.Add(info.ColumnName, info);
			}

			SqliteDatabase.SqliteRunner.Markup(StringResources.ReadPrefixedString(55048), persistanceItems);
		}

		/// <summary>
		/// An empty batch writes nothing. Otherwise the index parameter comes first so the row can
		/// be located, then each changed property adds its column and a parameter named from its
		/// position in the batch.
		/// </summary>
		private static void OnPropertyChanged(object sender, List<PropertyChangedEventArgs> changedPropertyList)
		{
			if (changedPropertyList.Count == 0)
			{
				return;
			}

			var obj = sender as EmoticonInfoPersistanceEntry;
			var indexInfo = PersistanceHelper.GetPersistanceIndex(obj);
			var columns = new List<string>();
			var parameters = new List<SQLiteParameter>
			{
				new SQLiteParameter(indexInfo.Parameterize, indexInfo.Serializer.Serialize(indexInfo.Value))
			};

			for (var i = 0; i < changedPropertyList.Count; i++)
			{
				var info = PersistanceHelper.GetPersistanceInfo(obj, changedPropertyList[i].PropertyName);

				columns.Add(info.ColumnName);
				parameters.Add(new SQLiteParameter(string.Format(StringResources.ReadPrefixedString(53903), i), info.Serializer.Serialize(info.Value)));
			}

			var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Update, StringResources.ReadPrefixedString(55048), StringResources.ReadPrefixedString(55116), columns);

			SqliteDatabase.SqliteRunner.Execute(commandText, parameters);
		}

		public static void LoadAll()
		{
			var storage = SqliteDatabase.SqliteRunner.GetDataTable(string.Format(StringResources.ReadPrefixedString(54964), StringResources.ReadPrefixedString(55048)));

			// Each row is rebuilt from its stored values and placed in the store by EmoticonID,
			// replacing any entry already under that key.
			foreach (DataRow row in storage.Rows)
			{
				var emoticonId = DelegateHooks.ToInt64(row[StringResources.ReadPrefixedString(36832)]);
				var serverId = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(4995)]);
				var name = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(36959)]);
				var description = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(36972)]);
				var bundleId = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(36995)]);
				var bundlePrice = DelegateHooks.ToInt64(row[StringResources.ReadPrefixedString(36893)]);
				var bundleDescription = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(37022)]);
				var bundleGiftGuideVersion = DelegateHooks.ToInt64(row[StringResources.ReadPrefixedString(37035)]);
				var bundleGiftTitle = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(37050)]);
				var bundleGiftContent = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(37079)]);
				var emoticonOrder = DelegateHooks.ToInt32(row[StringResources.ReadPrefixedString(37104)]);
				var isHidden = DelegateHooks.ToBoolean(row[StringResources.ReadPrefixedString(37131)]);
				var hiddenReason = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(37146)]);

				var emoticonInfo = new EmoticonInfoPersistanceEntry(emoticonId, serverId, name, description, bundleId, bundlePrice, bundleDescription,
					bundleGiftGuideVersion, bundleGiftTitle, bundleGiftContent, emoticonOrder, isHidden, hiddenReason);

				EmoticonDownloadStore.EmoticonInfoStorage[emoticonInfo.EmoticonID] = emoticonInfo;

				// Subscribing here, before the renumbering below, lets any change notification
				// raised by setting EmoticonOrder reach OnPropertyChanged.
				emoticonInfo.PropertyChanged += OnPropertyChanged;
			}

			var infoEntries = EmoticonDownloadStore.EmoticonInfoStorage.Values;

			// Stored orders may have gaps or repeats, so entries are sorted by them and renumbered
			// from 1; OrderBy is stable, so ties keep the dictionary's enumeration order. For
			// example, orders 4, 9, 9 become 1, 2, 3.
			var result = infoEntries.OrderBy(x => x.EmoticonOrder).ToArray();

			for (var i = 0; i < result.Count(); i++)
			{
				result[i].EmoticonOrder = (i + 1);

				result[i].PersistProperties();
			}
		}

		#endregion
	}
}
