/*
 * Serves a configuration object per scope key and board type, keeping each one in an in-memory
 * cache and persisting it as a global entry in the config repository. A read tries the cache, then
 * tries it again under a lock, then asks the repository. When the repository has nothing, it reads
 * a legacy string from the BoardConfig table for that scope. If one is found, it is split into
 * story, epic, task and test board configs, all four are saved, and the result comes from the
 * cache. Otherwise a default instance is cached. Saves update the repository and the cache
 * together under the same lock.
 */
using ElviRa.DocumentStorage;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.EpicBoard;
using ElviRa.Data;
using ElviRa.Web.Config;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System;
using Guid = System.Guid;
using static ElviRa.Extensions;

namespace ElviRa.Web.Gadgets.StoryBoard {
	public class BoardConfigService : IBoardConfigService {
		private readonly ILocatorFor<IDataStore> _dataStoreLocator;
		private const string TableName = "BoardConfig";
		private readonly object _lock = new object();
		/// <summary>
		/// Lookup reads this table without taking the lock, while every write happens under _lock;
		/// a Hashtable supports many readers alongside a single writer.
		/// </summary>
		private readonly Hashtable _cache = new Hashtable();
		private IJsonSerializer _serializer;
		private readonly IMetaModel _meta;
		private readonly IConfigRepository _configs;

		public BoardConfigService(
			ILocatorFor<IDataStore> dataStoreLocator,
			IConfigRepository configs,
			IJsonSerializer serializer,
			IMetaModel meta) {
			_dataStoreLocator = dataStoreLocator;
			_configs = configs;
			_serializer = serializer;
			_meta = meta;
		}

		/// <summary>
		/// The unlocked lookup serves the common cached case. The second lookup inside the lock
		/// stops two threads that both missed from each loading and converting the same config.
		/// </summary>
		public T GetConfigFor<T>(string key, string boardType) where T : class {
			var config = Lookup<T>(key, boardType);
			if (config != null) {
				return config;
			}

			lock (_lock) {
				config = Lookup<T>(key, boardType);
				if (config != null) {
					return config;
				}

				config = LoadConfig<T>(key, boardType);
				if (config == null) {
					// The legacy table is consulted only when the repository has no entry of this
					// board type for the key.
					string oldJsonish = LoadConfig(key);
					if (!string.IsNullOrWhiteSpace(oldJsonish)) {
						ConvertOldConfig(oldJsonish, key);
						// After conversion, the cache holds entries under the four names
						// StoryBoard, EpicBoard, TaskBoard and TestBoard, so the result depends on
						// boardType matching one of them.
						return Lookup<T>(key, boardType);
					}

					// The default instance is only cached, not stored, so a later process start
					// repeats the repository and legacy lookups.
					config = Activator.CreateInstance<T>();
					Cache(key, boardType, config);
					return config;
				}

				Cache(key, boardType, config);
				return config;
			}
		}

		private void ConvertOldConfig(string oldJsonish, string scope) {
			// The story board config is the serializer's reading of the whole legacy string. The
			// epic, task and test parts come from the hand-written parse below.
			var config = _serializer.Deserialize<StoryBoardConfig>(oldJsonish, JsonSerializerStyle.ProfileConfigurationStyle);
			var oldConfig = OldDeserialize(oldJsonish);
			var epicConfig = new EpicBoardConfig {
				GroupByRelation = oldConfig.EpicBoard.GroupByRelation?.Token,
				GroupByOrder = oldConfig.EpicBoard.GroupByOrder,
				PolicyDescription = oldConfig.EpicBoard.PolicyDescription,
				PivotRelation = oldConfig.EpicBoard.PivotRelation?.Token,
				LeftSideColumnName = oldConfig.EpicBoard.LeftSideColumnName,
				RightSideColumnName = oldConfig.EpicBoard.RightSideColumnName,
				TabColumnName = oldConfig.EpicBoard.TabColumnName,
				CycleRanges = oldConfig.EpicBoard.CycleRanges.Get(),
			};
			// WIP limits are regrouped into one dictionary per key, mapping each entry's Oid to
			// its Limit; Dictionary.Add throws if an Oid appears twice under one key.
			foreach (var kvp in oldConfig.EpicBoard.WipLimitSettings.Get()) {
				var wips = new Dictionary<string, int>();
				kvp.Value.ForEach(wip => wips.Add(wip.Oid, wip.Limit));
				epicConfig.WipLimits.Add(kvp.Key, wips);
			}

			var taskConfig = new BasicBoardConfig {
				ColorByRelation = oldConfig.ColorByRelationForTaskboard?.Token,
			};
			var testConfig = new BasicBoardConfig {
				ColorByRelation = oldConfig.ColorByRelationForTestboard?.Token,
			};

			// Each SaveConfig re-enters _lock, which the caller already holds; Monitor locks are
			// reentrant, so this does not block.
			SaveConfig(scope, BoardType.StoryBoard.ToString(), config);
			SaveConfig(scope, BoardType.EpicBoard.ToString(), epicConfig);
			SaveConfig(scope, BoardType.TaskBoard.ToString(), taskConfig);
			SaveConfig(scope, BoardType.TestBoard.ToString(), testConfig);
		}

		private T LoadConfig<T>(string scope, string boardType) {
			return _configs.RetrieveGlobal<T>(boardType, scope);
		}

		private string LoadConfig(string key) {
			return LoadPersistedValue(key, string.Empty);
		}

		private string LoadPersistedValue(string key, string ifEmptyValue) {
			var value = ifEmptyValue;
			Oid assetOid;
			// A key that is null or does not parse as an Oid token skips the query and yields
			// ifEmptyValue.
			if (key != null && Oid.TryFromToken(key, _meta, out assetOid)) {
				var statement = new SimpleSelectStatement();
				var batch = new Batch { Statements = { statement } };
				var varOutValue = batch.OutputParameter("value", DbType.String);
				var source = statement.From(TableName);
				// The row is matched on the asset's numeric key, so the token form of the scope is
				// never stored in this table.
				statement.WhereEqual(source["ID"], Expression.Literal(assetOid.Key, DbType.Int32));
				statement.Assign(varOutValue, source["Value"]);
				_dataStoreLocator.Resolve().Execute(batch);
				// The output parameter passes through IfNull, with the caller's fallback as the
				// alternative.
				value = varOutValue.Value.IfNull(value);
			}

			return value;
		}

		private static BoardConfig OldDeserialize(string value) {
			// The direct casts below throw if a present value has another type, such as a number
			// where a string is expected.
			var dictionary = (IDictionary) Lson.Default.Parse(value);

			var config = new BoardConfig {
				WipLimitSettings = HydrateWipLimitSettings(dictionary["WipLimits"] as IDictionary),
				Thresholds = {dictionary["Thresholds"] as IDictionary},
				PolicyDescription = (string) dictionary["PolicyDescription"],
				CycleRanges = HydrateCycleRanges(dictionary["CycleRanges"] as IDictionary),
				PivotRelation = Helper.TryAttributeDefinition((string) dictionary["PivotRelation"]),
				GroupByRelation = Helper.TryAttributeDefinition((string) dictionary["GroupByRelation"]),
				GroupByOrder = HydrateEnum<Order>((string) dictionary["GroupByOrder"]),
				ColorByRelation = Helper.TryAttributeDefinition((string) dictionary["ColorByRelation"]),
				ColorByRelationForTaskboard = Helper.TryAttributeDefinition((string) dictionary["ColorByRelationForTaskboard"]),
				ColorByRelationForTestboard = Helper.TryAttributeDefinition((string) dictionary["ColorByRelationForTestboard"]),
				LeftSideColumnName = (string) dictionary["LeftSideColumnName"],
				RightSideColumnName = (string) dictionary["RightSideColumnName"],
				TabColumnName = (string) dictionary["TabColumnName"],
				EpicBoard = HydrateEpicBoard(dictionary["EpicBoard"] as IDictionary),
				WipLimitGroupConfigs = (WipLimitGroupConfigs) (ArrayList) dictionary["WipLimitGroupConfigs"],
			};
			config.WipLimitGroupings = (WipLimitGroupingList) (ArrayList) dictionary["WipLimitGroups"];
			return config;
		}

		/// <summary>
		/// A null token gives default(T), the enum's zero value. Enum.Parse matches names
		/// case-sensitively and throws on an unknown name.
		/// </summary>
		private static T HydrateEnum<T>(string token) {
			if (token == null) {
				return default(T);
			}

			return (T) Enum.Parse(typeof(T), token);
		}

		private static EpicBoardConfigOld HydrateEpicBoard(IDictionary model) {
			var board = new EpicBoardConfigOld();
			if (model != null) {
				board.WipLimitSettings = HydrateWipLimitSettings(model["WipLimits"] as IDictionary);
				board.CycleRanges = HydrateCycleRanges(model["CycleRanges"] as IDictionary);
				board.PivotRelation = Helper.TryAttributeDefinition((string) model["PivotRelation"]);
				board.PolicyDescription = (string) model["PolicyDescription"];
				// The epic board's group-by relation is read from "GroupByList", not from
				// "GroupByRelation" as at the top level.
				board.GroupByRelation = Helper.TryAttributeDefinition((string) model["GroupByList"]);
				board.GroupByOrder = HydrateEnum<Order>((string) model["GroupByOrder"]);
				board.LeftSideColumnName = (string) model["LeftSideColumnName"];
				board.RightSideColumnName = (string) model["RightSideColumnName"];
				board.TabColumnName = (string) model["TabColumnName"];
			}

			return board;
		}

		/// <summary>
		/// The expected shape is relation token → { oid token → limit }. The (int) unboxing throws
		/// unless each limit is a boxed int.
		/// </summary>
		private static WipLimitSettings HydrateWipLimitSettings(IDictionary wipLimitsModel) {
			var wipLimitSettings = new WipLimitSettings();
			if (wipLimitsModel != null) {
				foreach (var relationAsset in wipLimitsModel.Keys) {
					var relation = Helper.TryAttributeDefinition((string) relationAsset);
					var relationGroup = (IDictionary) wipLimitsModel[relationAsset];

					foreach (DictionaryEntry group in relationGroup) {
						var oid = Helper.ToOid((string) group.Key);
						var limit = (int) group.Value;
						wipLimitSettings.Add(oid, limit, relation);
					}
				}
			}

			return wipLimitSettings;
		}

		private static CycleRanges HydrateCycleRanges(IDictionary cycleRangesModel) {
			var cycleRanges = new CycleRanges();
			if (cycleRangesModel != null) {
				foreach (DictionaryEntry entry in cycleRangesModel) {
					// Ranges whose key does not resolve to an attribute definition are silently
					// dropped.
					var scopeAttribute = Helper.TryAttributeDefinition((string) entry.Key);
					if (scopeAttribute != null) {
						var group = (IDictionary) entry.Value;
						var startStatusOid = (string) group["start"];
						var endStatusOid = (string) group["end"];
						// Threshold passes through OrElse with 0 as the fallback.
						var threshold = group["threshold"].OrElse(0);
						cycleRanges.Add(scopeAttribute, startStatusOid, endStatusOid, threshold);
					}
				}
			}

			return cycleRanges;
		}

		public void SaveConfig<T>(string key, string boardType, T config) where T : class {
			lock (_lock) {
				// The store happens before the cache update, so if StoreGlobal throws, the cache
				// keeps its previous value.
				_configs.StoreGlobal(boardType, key, config);
				Cache(key, boardType, config);
			}
		}

		private T Lookup<T>(string customizationKey, string type) {
			var baseKey = new BoardConfigHashKey(customizationKey, type);

			// A missing entry comes back as null, which the cast passes through for reference
			// types, prompting GetConfigFor to load.
			return (T) _cache[baseKey];
		}

		private void Cache<T>(string customizationKey, string type, T config) {
			var baseKey = new BoardConfigHashKey(customizationKey, type);
			_cache[baseKey] = config;
		}
	}
}
