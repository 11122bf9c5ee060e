/*
 * Keeps rows of one SQLite table in step with EmoticonDetailPersistanceEntry objects. Register
 * inserts an entry's columns and then subscribes to its batched PropertyChanged event, so each
 * later batch of changes becomes one UPDATE keyed on the entry's persistence index. Unregister
 * unsubscribes and deletes the row, while Detach only unsubscribes. LoadAll reads every row back
 * into EmoticonDetailDownlaodStore.EmoticonDetailStorage and subscribes each rebuilt entry the
 * same way.
 */
namespace Presence2
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SQLite;
	using evlaVo.Messenger.SquareApi.InfoStore;
	using evlaVo.Messenger.SquareApi.Persistance;
	using evlaVo.Messenger.SquareApi.Persistance.Repository;

	internal class EmoticonDetailPersister
	{
		private const string TableName = "TB_EmoticonDetail";

		/// <summary>
		/// Inserts before subscribing, so the handler only reacts to changes made after the row
		/// exists; a null entry does nothing.
		/// </summary>
		public static void Register(EmoticonDetailPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			InsertEntry(obj);

			obj.PropertyChanged += OnPropertyChanged;
		}

		public static void Unregister(EmoticonDetailPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			// Unsubscribing first keeps any later change on the entry from issuing an UPDATE for
			// the row being deleted.
			obj.PropertyChanged -= OnPropertyChanged;
			Unpersist(obj);
		}

		#region Implements Tools

		/// <summary>
		/// The DELETE matches on the entry's index column alone, passed as one parameter holding
		/// its serialized value.
		/// </summary>
		private static void Unpersist(EmoticonDetailPersistanceEntry obj)
		{
			var indexInfo = PersistanceHelper.GetPersistanceIndex(obj);

			var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Delete, StringResources.ReadPrefixedString(54880), StringResources.ReadPrefixedString(54915));

			SqliteDatabase.SqliteRunner.Execute(commandText, new SQLiteParameter[]
			{
					new SQLiteParameter(indexInfo.Parameterize, indexInfo.Serializer.Serialize(indexInfo.Value)),
			});
		}

		/// <summary>
		/// Maps every persistence property from column name to its PersistanceInfo and hands the
		/// map to Markup; a repeated column name makes Dictionary.Add throw before anything is
		/// written.
		/// </summary>
		public static void InsertEntry(EmoticonDetailPersistanceEntry obj)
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

			SqliteDatabase.SqliteRunner.Markup(StringResources.ReadPrefixedString(54880), persistanceItems);
		}

		/// <summary>
		/// Stops change tracking but leaves the stored row in place, unlike Unregister.
		/// </summary>
		public static void Detach(EmoticonDetailPersistanceEntry obj)
		{
			if (obj == null)
			{
				return;
			}

			obj.PropertyChanged -= OnPropertyChanged;
		}

		/// <summary>
		/// The index parameter comes first so the row can be found, then each changed property adds
		/// its column and a parameter named from its position in the batch, so three changes give
		/// positions 0, 1 and 2 in the same order as the column list.
		/// </summary>
		private static void OnPropertyChanged(object sender, List<PropertyChangedEventArgs> changedPropertyList)
		{
			if (changedPropertyList.Count == 0)
			{
				return;
			}

			var obj = sender as EmoticonDetailPersistanceEntry;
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

			var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Update, StringResources.ReadPrefixedString(54880), StringResources.ReadPrefixedString(54999), columns);

			SqliteDatabase.SqliteRunner.Execute(commandText, parameters);
		}

		/// <summary>
		/// Each row becomes a new entry stored under its emoticon id; the indexer overwrites, so a
		/// later row with the same id replaces the earlier entry.
		/// </summary>
		public static void LoadAll()
		{
			var storage = SqliteDatabase.SqliteRunner.GetDataTable(string.Format(StringResources.ReadPrefixedString(54964), StringResources.ReadPrefixedString(54880)));

			foreach (DataRow row in storage.Rows)
			{
				var emoticonId = DelegateHooks.ToInt64(row[StringResources.ReadPrefixedString(36799)]);
				var emoticonDetailId = DelegateHooks.ToInt64(row[StringResources.ReadPrefixedString(36832)]);
				var detailType = DelegateHooks.ToInt32(row[StringResources.ReadPrefixedString(36853)]);
				var imgPath = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(4995)]);
				var imgName = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(36876)]);
				var imgSize = DelegateHooks.ToInt64(row[StringResources.ReadPrefixedString(36893)]);
				var imgUri = DelegateHooks.ToText(row[StringResources.ReadPrefixedString(36914)]);

				var emoticonDetailEntry = new EmoticonDetailPersistanceEntry(emoticonId, emoticonDetailId, detailType, imgPath, imgName, imgSize, imgUri);

				EmoticonDetailDownlaodStore.EmoticonDetailStorage[emoticonId] = emoticonDetailEntry;

				emoticonDetailEntry.PropertyChanged += OnPropertyChanged;
			}
		}

		#endregion
	}
}
