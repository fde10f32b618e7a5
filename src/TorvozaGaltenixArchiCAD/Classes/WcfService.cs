/*
 * Answers client calls that select things in the ArchiCAD model: a room's zone, the occurrences of
 * an article within a room's zone, or objects named by IFC GUIDs. Each public method wraps its
 * work in DotNetDispatcher.ExecuteSafely and returns that call's bool and errMsg. The work runs in
 * a fixed order. First it validates the current room or article attribute configuration. Next it
 * loads the planned room or article from the database and reads its key attribute value. The model
 * work then goes to context.ExecuteOnNextContextEntry, which scans every zone in the project for
 * one whose key parameter equals the room's key value. One WcfService object serves all calls,
 * held in a static field and marked single-instance for WCF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Desktop.Common.Wcf;
using Domain;
using Infrastructure.Exceptions;
using Domain.Services;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DotNet;
using Infrastructure.ORM;
using Integration.Concepts;
using Languages;
using Torvoza.Galtenix.ArchiCAD.Classes;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Article = Domain.Article;
using Room = Domain.Room;

namespace Torvoza.Galtenix.ArchiCAD.Classes {
	/// <summary>
	/// Identifier strings for the three ArchiCAD attribute configuration kinds: objects,
	/// occurrences and zones.
	/// </summary>
	public static class ArchicadAttributeConfigurationTypes {
		public const string Article = "ac-object";
		public const string Occurrence = "ac-occurrence";
		public const string Room = "ac-zone";
	}
}

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// InstanceContextMode.Single makes WCF route every call to one object, the one GetInstance
	/// hands out.
	/// </summary>
	[System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single)]
	public class WcfService : IDbToModelWcfProxy {
		private static WcfService serviceInstance;

		private readonly IRoomConfigProvider roomConfigProvider;

		private readonly IArticleConfigProvider articleConfigProvider;

		private readonly ICanSelectZones selectZonesMethod;

		private readonly ICanGetObjectsInRoom getObjectsInRoomMethod;

		private readonly ICanSelectObjectsInModel selectObjectsMethod;

		private readonly IArchiCADContextProxy context;

		private readonly IModelMethodsProvider<AcZoneItem> zonesProvider;

		private readonly ICanReadElementParameterValues zoneParametersReader;

		private WcfService(IArchiCADContextProxy context, IRoomConfigProvider roomConfigProvider, IArticleConfigProvider articleConfigProvider, ICanSelectZones selectZonesMethod, ICanGetObjectsInRoom getObjectsInRoomMethod, ICanSelectObjectsInModel selectObjectsMethod, IModelMethodsProvider<AcZoneItem> zonesProvider, ICanReadElementParameterValues zoneParametersReader) {
			this.roomConfigProvider = roomConfigProvider;
			this.articleConfigProvider = articleConfigProvider;
			this.selectZonesMethod = selectZonesMethod;
			this.getObjectsInRoomMethod = getObjectsInRoomMethod;
			this.selectObjectsMethod = selectObjectsMethod;
			this.zonesProvider = zonesProvider;
			this.zoneParametersReader = zoneParametersReader;
			this.context = context;
		}

		/// <summary>
		/// The first call's arguments build the instance, and every later call returns it and
		/// ignores its arguments. The parameter order differs from the constructor's:
		/// selectZonesMethod comes last here and is passed by position into the constructor's
		/// fourth slot.
		/// </summary>
		public static WcfService GetInstance(
			IArchiCADContextProxy context,
			IRoomConfigProvider roomConfigProvider,
			IArticleConfigProvider articleConfigProvider,
			ICanGetObjectsInRoom getObjectsInRoomMethod,
			ICanSelectObjectsInModel selectObjectsMethod,
			IModelMethodsProvider<AcZoneItem> zonesProvider,
			ICanReadElementParameterValues parametersReader,
			ICanSelectZones selectZonesMethod
		) {
			return serviceInstance ?? (serviceInstance = new WcfService(context, roomConfigProvider, articleConfigProvider, selectZonesMethod, getObjectsInRoomMethod, selectObjectsMethod, zonesProvider, parametersReader));
		}

		/// <summary>
		/// Returns the ExecuteSafely result. The queued lambda passes nothing back, so a room with
		/// no matching zone is not reported as an error; it only clears the model selection.
		/// </summary>
		public bool SelectRoomById(int roomId, out string errMsg) {
			return DotNetDispatcher.ExecuteSafely(() => {
				var roomConfig = GetAndValidateRoomConfiguration();

				var galtenixRoom = GetAndValidatePlannedRoom(roomId, roomConfig);

				// The zone-side parameter id, used below to read each zone's key value.
				var zoneKeyParameter = roomConfig.KeyAttributeDefinition.ExternalAttributeDefinition.StringId;
				// The room's value for the Galtenix key attribute; it must equal a zone's
				// parameter value for that zone to count as the room's zone.
				var roomKeyParameterValue = galtenixRoom.GetAttribute(roomConfig.GaltenixAttributeKeyDefinition).StrValue;
				context.ExecuteOnNextContextEntry(() => {
					// A null or blank key yields no zones, so the loop is skipped and the
					// selection is cleared rather than matching zones that also lack a value.
					var acZones = string.IsNullOrWhiteSpace(roomKeyParameterValue) ? Enumerable.Empty<AcZoneItem>() : zonesProvider.GetModelItems(GetZoneOption.AllInProject, roomConfig.KeyAttributeDefinition.ExternalAttributeDefinition);
					foreach (var zone in acZones) {
						// Only the first value read is compared. The match uses ordinal,
						// case-sensitive string equality: key "R-101" matches a zone value "R-101"
						// but not "r-101".
						var parameterValue = zoneParametersReader.GetParameterValues(zone.Id, zoneKeyParameter).FirstOrDefault();
						if (parameterValue.IsDefined && roomKeyParameterValue == parameterValue.Value) {
							// The first matching zone wins; any later zone with the same key value
							// is never looked at.
							selectZonesMethod.SelectZone(zone); //success case, return
							return;
						}
					}
					//Zone not found, deselect current zone selction
					selectZonesMethod.ClearSelection();
				});
			}, out errMsg);
		}

		/// <summary>
		/// Finds the room's zone the same way as SelectRoomById, then selects the objects inside it
		/// whose key value matches the article's. The selection is cleared only when no zone
		/// matches. If the zone is found but holds no matching object, the earlier selection stays
		/// as it is.
		/// </summary>
		public bool SelectOccurrenceByRoomAndArticle(int roomId, int articleId, out string errMsg) {
			return DotNetDispatcher.ExecuteSafely(() => {
				var roomConfig = GetAndValidateRoomConfiguration();

				var galtenixRoom = GetAndValidatePlannedRoom(roomId, roomConfig);

				var zoneKeyParameter = roomConfig.KeyAttributeDefinition.ExternalAttributeDefinition.StringId;
				var roomKeyParameterValue = galtenixRoom.GetAttribute(roomConfig.GaltenixAttributeKeyDefinition).StrValue;

				// Checked after the room, so when both configurations are invalid the room error
				// is the one reported.
				var articleConfig = GetAndValidateArticleConfiguration();

				var galtenixArticle = GetAndValidatePlannedArticle(articleId, articleConfig);

				var articleParameter = articleConfig.KeyAttributeDefinition.ExternalAttributeDefinition.StringId;
				var articleParameterValue = galtenixArticle.GetAttribute(articleConfig.GaltenixAttributeKeyDefinition).StrValue;
				context.ExecuteOnNextContextEntry(() => {
					var acZones = string.IsNullOrWhiteSpace(roomKeyParameterValue) ? Enumerable.Empty<AcZoneItem>() : zonesProvider.GetModelItems(GetZoneOption.AllInProject, roomConfig.KeyAttributeDefinition.ExternalAttributeDefinition);
					foreach (var zone in acZones) {
						var parameterValue = zoneParametersReader.GetParameterValues(zone.Id, zoneKeyParameter).FirstOrDefault();
						if (parameterValue.IsDefined && roomKeyParameterValue == parameterValue.Value) {

							// Materialized once because both Any and Select below enumerate it. If
							// the article's key value is null, objects whose KeyParamValue is null
							// are the ones that match.
							var objectsInRoom = getObjectsInRoomMethod.GetObjectsInRoom(zone, articleParameter)
								.Where(instance => articleParameterValue == instance.KeyParamValue)
								.ToList();

							if (objectsInRoom.Any()) {
								selectObjectsMethod.SelectObjectsInModel(objectsInRoom.Select(x => x.Guid), zone.Id);
							}

							return;
						}
					}
					//Zone not found, deselect current zone selction
					selectZonesMethod.ClearSelection();
				});
			}, out errMsg);
		}

		/// <summary>
		/// Selects the objects the client names by their IFC GUIDs, which ArchiCAD makes from its
		/// element GUIDs. With a room, the objects are selected in the room's zone; a room whose
		/// zone is not in the model clears the selection, as in the calls above.
		/// </summary>
		public bool SelectOccurrenceByIfcGuid(int? roomId, int articleId, IEnumerable<string> ifcGuids, out string errMsg) {
			return DotNetDispatcher.ExecuteSafely(() => {
				var articleConfig = GetAndValidateArticleConfiguration();
				// The article itself is not used; this call only makes a missing article fail the
				// request.
				GetAndValidatePlannedArticle(articleId, articleConfig);

				// ToList runs the conversion now, inside ExecuteSafely, so a malformed GUID fails
				// the whole call before any selection is queued.
				var objectGuids = ifcGuids.Select(IfcGuidToElementGuid).ToList();
				if (roomId == null) {
					// With no room, the objects are selected across the whole model, with no zone
					// passed.
					context.ExecuteOnNextContextEntry(() => selectObjectsMethod.SelectObjectsInModel(objectGuids, null));
					return;
				}

				var roomConfig = GetAndValidateRoomConfiguration();
				var galtenixRoom = GetAndValidatePlannedRoom(roomId.Value, roomConfig);
				var zoneKeyParameter = roomConfig.KeyAttributeDefinition.ExternalAttributeDefinition.StringId;
				var roomKeyParameterValue = galtenixRoom.GetAttribute(roomConfig.GaltenixAttributeKeyDefinition).StrValue;
				context.ExecuteOnNextContextEntry(() => {
					var acZones = string.IsNullOrWhiteSpace(roomKeyParameterValue) ? Enumerable.Empty<AcZoneItem>() : zonesProvider.GetModelItems(GetZoneOption.AllInProject, roomConfig.KeyAttributeDefinition.ExternalAttributeDefinition);
					foreach (var zone in acZones) {
						var parameterValue = zoneParametersReader.GetParameterValues(zone.Id, zoneKeyParameter).FirstOrDefault();
						if (parameterValue.IsDefined && roomKeyParameterValue == parameterValue.Value) {
							selectObjectsMethod.SelectObjectsInModel(objectGuids, zone.Id);
							return;
						}
					}
					selectZonesMethod.ClearSelection();
				});
			}, out errMsg);
		}

		/// <summary>
		/// The GUID an IFC GUID (22 characters of the IFC base-64 alphabet) stands for, in the form
		/// 00000000-0000-0000-0000-000000000000.
		/// </summary>
		private static string IfcGuidToElementGuid(string ifcGuid) {
			const string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";
			// A null input or any length other than 22 throws the not-found text followed by the
			// input.
			if (ifcGuid == null || ifcGuid.Length != 22) {
				throw new GaltenixException(Language.GetLangWithPunctuation("LANG_THE_OCCURRENCE_WAS_NOT_FOUND_IN_THE_MODEL") + " " + ifcGuid);
			}

			var value = System.Numerics.BigInteger.Zero;
			// Reads the string as a base-64 number, most significant character first. 22
			// characters × 6 bits gives 132 bits. A 128-bit GUID leaves the top 4 of them zero, so
			// the first character is always 0–3.
			foreach (var character in ifcGuid) {
				var digit = alphabet.IndexOf(character);
				if (digit < 0) {
					throw new GaltenixException(Language.GetLangWithPunctuation("LANG_THE_OCCURRENCE_WAS_NOT_FOUND_IN_THE_MODEL") + " " + ifcGuid);
				}

				value = value * 64 + digit;
			}

			// 132 bits need 33 hex digits. Dropping the leading digit, which is 0 for a valid IFC
			// GUID, leaves the 32 digits of the GUID. For example, 21 zeros followed by "1" gives
			// value 1 and the result 00000000-0000-0000-0000-000000000001.
			var hex = value.ToString("x33").Substring(1);
			// Splits the 32 digits 8-4-4-4-12 and upper-cases them.
			return $"{hex.Substring(0, 8)}-{hex.Substring(8, 4)}-{hex.Substring(12, 4)}-{hex.Substring(16, 4)}-{hex.Substring(20)}".ToUpperInvariant();
		}

		private static string CreateArticleNotFoundMessage() => Language.GetLangWithPunctuation("LANG_THE_ARTICLE_WAS_NOT_FOUND_IN_THE_DATABASE_HELP_TEXT");

		private static string CreateRoomNotFoundMessage() => Language.GetLangWithPunctuation("LANG_THE_ROOM_WAS_NOT_FOUND_IN_THE_DATABASE_HELP_TEXT");

		/// <summary>
		/// Names the configuration kind and, in quotes, the current configuration's name.
		/// </summary>
		private static string CreateInvalidRoomConfigurationMessage(IAttributeConfigurationExtended configuration) => Language.GetLangWithPunctuation("LANG_THE_ATTRIBUTE_CONFIGURATION_X_NOT_VALID", ArchicadAttributeConfigurationNames.Room + " ('" + configuration.Name + "')");

		private static string CreateInvalidArticleConfigurationMessage(IAttributeConfigurationExtended configuration) => Language.GetLangWithPunctuation("LANG_THE_ATTRIBUTE_CONFIGURATION_X_NOT_VALID", ArchicadAttributeConfigurationNames.Article + " ('" + configuration.Name + "')");

		/// <summary>
		/// Builds a legacy item builder on each call and loads the article with every database
		/// attribute the configuration needs, so the key attribute read afterwards is present. A
		/// missing article throws the not-found help text.
		/// </summary>
		private static Article GetAndValidatePlannedArticle(int articleId, IAttributeConfigurationExtended config) {
			var galtenixArticle = DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => ProjectBase.CurrentInstance, DbItemMapperFactory.Instance).Get<Article>().GetItem(articleId, config.AllGaltenixDbAttributes);
			if (galtenixArticle == null) {
				throw new GaltenixException(CreateArticleNotFoundMessage());
			}

			return galtenixArticle;
		}

		/// <summary>
		/// Loads from the current project's room builder with all configured attributes; a missing
		/// room throws.
		/// </summary>
		private static Room GetAndValidatePlannedRoom(int roomId, IAttributeConfigurationExtended config) {
			var galtenixRoom = ProjectBase.CurrentInstance.RoomBuilder.GetItem(roomId, config.AllGaltenixDbAttributes);
			if (galtenixRoom == null) {
				throw new GaltenixException(CreateRoomNotFoundMessage());
			}

			return galtenixRoom;
		}

		/// <summary>
		/// Reads the provider's current configuration on every call, so a changed configuration
		/// takes effect on the next request.
		/// </summary>
		private IAttributeConfigurationExtended GetAndValidateRoomConfiguration() {
			var roomConfig = roomConfigProvider.GetCurrentConfig();
			if (!roomConfig.IsValid) {
				throw new GaltenixException(CreateInvalidRoomConfigurationMessage(roomConfig));
			}

			return roomConfig;
		}

		private IAttributeConfigurationExtended GetAndValidateArticleConfiguration() {
			var articleConfig = articleConfigProvider.GetCurrentConfig();
			if (!articleConfig.IsValid) {
				throw new GaltenixException(CreateInvalidArticleConfigurationMessage(articleConfig));
			}

			return articleConfig;
		}
	}
}
