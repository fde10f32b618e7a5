/*
 * Holds a saved mapping between internal attribute definitions and external attribute definitions,
 * kept as a list of elements, along with an optional limit on which external categories it applies
 * to. The stored fields are loaded first. BuildAndValidateElements or ReBuild must then run with
 * an IExternalAttributeManager. That call resolves each element's definitions, collects the
 * external definitions no element uses, caches the key element, sets elementsBuilt and runs the
 * validator. Until that happens, NotLinkedModelElements, KeyAttributeDefinition and
 * AllGaltenixDbAttributes throw InvalidOperationException, and IsValid returns false. New elements
 * are created through CreateNewElement or copied in through CopyElementsFrom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.ElementData;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syntax;
using Languages;

namespace Integration.Concepts.Configurations
{
	public class AttributeConfiguration : DbParametricItem, IAttributeConfigurationPersisted
	{
		/// <summary>
		/// Becomes true only at the end of BuildElements or through UpdateElementsBuilt, and
		/// ReBuild clears it; the guarded properties and IsValid depend on it.
		/// </summary>
		private bool elementsBuilt;

		/// <summary>
		/// Cached by BuildElements from the Key-direction elements; KeyAttributeDefinition falls
		/// back to a scan of Elements when this is null.
		/// </summary>
		private IAttributeConfigurationElement keyConfigElement;

		/// <summary>
		/// Filled by BuildElements with the external definitions, including the two added date
		/// definitions, that no element points to.
		/// </summary>
		private List<IExternalAttributeDefinition> notLinkedModelElements;

		public AttributeConfiguration()
		{
			Elements = new List<IAttributeConfigurationElement>();
			// With NeedsKey true and no ApplicableTo limit, validation asks for a definitive key
			// element; either condition failing turns that off.
			NeedsKey = true;
		}

		public int Id { get; set; }

		public string Name { get; set; }

		public string Type { get; set; }

		public string[] DbApplicableTo { get; set; }

		public bool AvailableToUsers { get; set; }

		public bool IsDefault { get; set; }

		public bool NeedsKey { get; set; }

		public IList<IAttributeConfigurationElement> Elements { get; set; }

		/// <summary>
		/// Rebuilds the identifier collection on every call; it is true exactly when DbApplicableTo
		/// has at least one entry.
		/// </summary>
		public bool HasApplicableToLimitation => ApplicableTo.Any();

		public bool IsReadOnly { get; set; }

		public IConfigurationAttributeDefinitionManager GaltenixConfigAttributeManager { get; set; }

		IEnumerable<IAttributeConfigurationElement> IAttributeConfiguration.Elements => Elements;

		public List<IExternalAttributeDefinition> NotLinkedModelElements
		{
			get
			{
				if (!elementsBuilt)
				{
					throw new InvalidOperationException("AttributeConfiguration must be built before using it");
				}
				return notLinkedModelElements;
			}
		}

		public IAttributeConfigurationElement KeyAttributeDefinition
		{
			get
			{
				if (!elementsBuilt)
				{
					throw new InvalidOperationException("AttributeConfiguration must be built before using it");
				}
				IAttributeConfigurationElement attributeConfigurationElement = keyConfigElement;
				if (attributeConfigurationElement == null)
				{
					// The fallback also finds a Key element when none was cached, for example one
					// added through CreateNewElement after the build; a non-null cached element
					// wins over the list.
					attributeConfigurationElement = Elements.FirstOrDefault(delegate (IAttributeConfigurationElement x)
					{
						return x.Direction == AttributeConfigurationElementDirection.Key;
					});
				}
				return attributeConfigurationElement;
			}
		}

		/// <summary>
		/// Each call returns a new collection parsed from DbApplicableTo, so edits to the returned
		/// collection are kept only when it is assigned back.
		/// </summary>
		public IIdentifierCollection ApplicableTo
		{
			get
			{
				if (DbApplicableTo != null && DbApplicableTo.Any())
				{
					return CreateIdentifiers(DbApplicableTo);
				}
				return new IdentifierCollection(new List<IIdentifier>());
			}
			set
			{
				if (value == null)
				{
					// Assigning null clears the limit, and HasApplicableToLimitation then turns
					// false.
					DbApplicableTo = Array.Empty<string>();
					return;
				}
				// Only each identifier's Key is stored.
				string[] dbApplicableTo = (from v in value
				select v.Key).ToArray();
				DbApplicableTo = dbApplicableTo;
			}
		}

		public DbAttributeDefinition GaltenixAttributeKeyDefinition
		{
			get
			{
				// Reduces the key element's definition to a single DbAttributeDefinition: the
				// definition itself if it is one, otherwise the first dependent definition,
				// otherwise the first entry of ToDbAttributes(). The result is null when there is
				// no key element or no definition.
				if (!(KeyAttributeDefinition?.GaltenixAttributeDefinition is DbAttributeDefinition dbAttributeDefinition))
				{
					if (!(KeyAttributeDefinition?.GaltenixAttributeDefinition is IHasDependentDbAttributeDefinitions hasDependentDbAttributeDefinitions))
					{
						if (KeyAttributeDefinition?.GaltenixAttributeDefinition == null)
						{
							return null;
						}
						return KeyAttributeDefinition?.GaltenixAttributeDefinition.ToDbAttributes()?.FirstOrDefault();
					}
					return hasDependentDbAttributeDefinitions.DependentDefinitions.FirstOrDefault();
				}
				return dbAttributeDefinition;
			}
		}

		IAttributeDefinition IAttributeConfiguration.GaltenixAttributeKeyDefinition
		{
			get
			{
				// The explicit interface returns the key definition without reducing it to a
				// DbAttributeDefinition.
				return KeyAttributeDefinition?.GaltenixAttributeDefinition;
			}
		}

		public IExternalAttributeDefinition ExternalAttributeKeyDefinition
		{
			get
			{
				return KeyAttributeDefinition?.ExternalAttributeDefinition;
			}
		}

		public List<DbAttributeDefinition> AllGaltenixDbAttributes
		{
			get
			{
				if (!elementsBuilt)
				{
					throw new InvalidOperationException("AttributeConfiguration must be built before using it");
				}
				// Elements without an internal definition add nothing, and an element whose
				// definition expands to several DbAttributeDefinitions adds all of them; each call
				// builds a new list.
				return Elements.SelectMany(delegate (IAttributeConfigurationElement e)
				{
					if (e.GaltenixAttributeDefinition != null)
					{
						return e.GaltenixAttributeDefinition.ToDbAttributes();
					}
					return Enumerable.Empty<DbAttributeDefinition>();
				}).ToList();
			}
		}

		IEnumerable<IAttributeDefinition> IAttributeConfiguration.AllGaltenixDbAttributes => AllGaltenixDbAttributes;

		IEnumerable<DbAttributeDefinition> IAttributeConfigurationExtended.AllGaltenixDbAttributes => AllGaltenixDbAttributes;

		public string ValidateErrorMessages { get; private set; }

		public bool IsValid
		{
			get
			{
				if (elementsBuilt)
				{
					// The validator stores an empty string on success, so an empty message means
					// valid, but only once the elements are built.
					return string.IsNullOrEmpty(ValidateErrorMessages);
				}
				return false;
			}
		}

		bool IAttributeConfigurationPersisted.IsModified => base.IsModified;

		public bool GetIsAvailableToCurrentUser(IUserPermission currentUser)
		{
			// When AvailableToUsers is true, every user gets true and currentUser is never read;
			// otherwise only users with IsAddonAdmin get true.
			if (!AvailableToUsers)
			{
				return currentUser.IsAddonAdmin;
			}
			return true;
		}

		public IAttributeConfigurationElement CreateNewElement(IAttributeDefinition forGaltenixAttribute)
		{
			// The element type is chosen by id prefix: "dyn_rfp_" gives
			// AttributeConfigurationRdsElement, "dyn_article_" gives
			// AttributeConfigurationArticleElement, and anything else, including a null attribute,
			// gives the plain element.
			AttributeConfigurationElement attributeConfigurationElement = ((forGaltenixAttribute == null || !forGaltenixAttribute.StringId.StartsWith("dyn_rfp_", StringComparison.Ordinal)) ? ((forGaltenixAttribute == null || !forGaltenixAttribute.StringId.StartsWith("dyn_article_", StringComparison.Ordinal)) ? new AttributeConfigurationElement() : new AttributeConfigurationArticleElement()) : new AttributeConfigurationRdsElement());
			if (forGaltenixAttribute != null)
			{
				SetGaltenixAttributeToNewElement(forGaltenixAttribute, attributeConfigurationElement);
			}
			// The new element is tied to this configuration's Id and added to Elements. It is not
			// saved, and nothing is rebuilt, so NotLinkedModelElements does not reflect it.
			attributeConfigurationElement.Configuration = Id;
			Elements.Add(attributeConfigurationElement);
			return attributeConfigurationElement;
		}

		public void CopyElementsFrom(IList<IAttributeConfigurationElement> elements, IAttributeConfigurationElementPersister elementPersister)
		{
			foreach (IAttributeConfigurationElement element in elements)
			{
				// Each copy is saved through the persister before it joins Elements.
				IAttributeConfigurationElement attributeConfigurationElement = CopyElement(element);
				elementPersister.Save(attributeConfigurationElement);
				Elements.Add(attributeConfigurationElement);
			}
		}

		public void ReBuild(IExternalAttributeManager manager)
		{
			// Clearing the flag is what makes BuildAndValidateElements run again, since it does
			// nothing once the elements are built.
			elementsBuilt = false;
			BuildAndValidateElements(manager);
		}

		public void BuildAndValidateElements(IExternalAttributeManager manager)
		{
			// Validation runs only right after a fresh build, so later changes to Elements are not
			// checked until ReBuild is called.
			if (!elementsBuilt)
			{
				BuildElements(manager);
				ValidateElements();
			}
		}

		public ConfigMatchType IsMatch(IHaveCategory externalItem)
		{
			return ApplicableTo.IsMatch(externalItem);
		}

		public void SetGaltenixAttributeToNewElement(IAttributeDefinition attributeDefinition, IAttributeConfigurationElement element)
		{
			// The stored id is the inverse-translated form, and the descriptor lookup uses the
			// untranslated id. SetGaltenixAttributeToElementFromSavedKey reverses this when
			// loading.
			string text = attributeDefinition.StringId;
			if (GaltenixConfigAttributeManager?.AttributeIdTranslator != null)
			{
				text = GaltenixConfigAttributeManager.AttributeIdTranslator.InverseTranslateId(text);
			}
			// The label comes from the descriptor looked up by the untranslated id, and falls back
			// to the definition's own label when there is no manager or no descriptor.
			string label = (GaltenixConfigAttributeManager?.GetAttributeDescriptorForId(attributeDefinition.StringId)?.Label) ?? attributeDefinition.Label;
			SetGaltenixAttributeDefinition(element, attributeDefinition, label, text);
		}

		/// <summary>
		/// Lets subclasses set the cached key element or the built flag without running
		/// BuildElements.
		/// </summary>
		protected void UpdateKeyConfigElement(IAttributeConfigurationElement newKeyConfigElement)
		{
			keyConfigElement = newKeyConfigElement;
		}

		protected void UpdateElementsBuilt(bool built)
		{
			elementsBuilt = built;
		}

		private void BuildElements(IExternalAttributeManager manager)
		{
			bool hasApplicableToLimitation = HasApplicableToLimitation;
			List<IExternalAttributeDefinition> list;
			if (hasApplicableToLimitation)
			{
				// With a limit in place, managers that support filtering are first given the
				// PartOne of each ApplicableTo identifier; both branches then fetch the list the
				// same way.
				if (manager is IFilterExternalAttributeManager filterExternalAttributeManager)
				{
					filterExternalAttributeManager.SetFilter((from x in ApplicableTo
					select x.PartOne).ToList());
				}
				list = GetAvailableExternalAttributeDefinitions(manager).AsList();
			}
			else
			{
				list = GetAvailableExternalAttributeDefinitions(manager).AsList();
			}
			foreach (IAttributeConfigurationElement element in Elements)
			{
				// The manager's attribute-creation capability is copied onto each element on every
				// build.
				element.ExternalSystemSupportsAttributeCreation = manager.SupportsAttributeCreation;
				string text = element.GaltenixAttributeId;
				// The internal definition is resolved from the stored id; if no descriptor is
				// found, the element keeps what it had.
				SetGaltenixAttributeToElementFromSavedKey(text, element);
				IExternalAttributeDefinition externalAttributeDefinition = list.Find(delegate (IExternalAttributeDefinition attr)
				{
					// External definitions are matched by exact, case-sensitive string equality
					// between StringId and the element's stored ExternalAttributeId.
					return attr.StringId == element.ExternalAttributeId;
				});
				if (externalAttributeDefinition != null)
				{
					element.ExternalAttributeDefinition = externalAttributeDefinition;
				}
				else
				{
					// The element's ExternalAttributeDefinition is left unchanged here, because
					// its setter rejects null.
					manager.HandleNotFoundExternalAttribute(element);
				}
			}
			// An external definition counts as linked when any element's resolved
			// ExternalAttributeDefinition equals it by object.Equals; elements left unresolved
			// link nothing.
			notLinkedModelElements = (from attribute in list
			where !Elements.Any((IAttributeConfigurationElement elem) => object.Equals(elem.ExternalAttributeDefinition, attribute))
			select attribute).ToList();
			keyConfigElement = Elements.OnlyOrDefault((IAttributeConfigurationElement elem) => elem.Direction == AttributeConfigurationElementDirection.Key);
			// The flag is set only after every element is resolved and the key is cached, so the
			// guarded properties stop throwing from this point on.
			elementsBuilt = true;
		}

		private void ValidateElements()
		{
			ValidateErrorMessages = string.Empty;
			// Example: with DbApplicableTo set to ["X"], the option is None even when NeedsKey is
			// true; with no limit and NeedsKey true, it is Definitive.
			var keyOption = (HasApplicableToLimitation ? AttributeConfigurationKeyOption.None : ((!NeedsKey) ? AttributeConfigurationKeyOption.None : AttributeConfigurationKeyOption.Definitive));
			AttributeConfigurationValidator attributeConfigurationValidator = new AttributeConfigurationValidator(keyOption);
			if (!attributeConfigurationValidator.Validate(this, out var errorMessage))
			{
				ValidateErrorMessages = errorMessage;
			}
		}

		private IAttributeConfigurationElement CopyElement(IAttributeConfigurationElement original)
		{
			return new AttributeConfigurationElement
			{
				GaltenixAttributeId = original.GaltenixAttributeId,
				ExternalAttributeId = original.ExternalAttributeId,
				GaltenixAttributeLabel = original.GaltenixAttributeLabel,
				ExternalAttributeLabel = original.ExternalAttributeLabel,
				Direction = original.Direction,
				Configuration = Id
			};
		}

		/// <summary>
		/// Only AttributeConfigurationElement and its subclasses receive the definition; other
		/// implementations are left unchanged.
		/// </summary>
		private void SetGaltenixAttributeDefinition(IAttributeConfigurationElement elementToSetAt, IAttributeDefinition attributeDefinition, string label, string idToSet)
		{
			if (elementToSetAt is AttributeConfigurationElement attributeConfigurationElement)
			{
				attributeConfigurationElement.SetGaltenixAttributeDefinition(attributeDefinition, label, delegate (IAttributeDefinition sourceAttribute)
				{
					// The import attribute is looked up from the manager each time the delegate
					// runs, not here, and it yields Nothing when no manager is set.
					if (attributeDefinition != null && GaltenixConfigAttributeManager != null)
					{
						return GaltenixConfigAttributeManager.GetImportAttribute(attributeDefinition).AThingOrNull();
					}
					return Syntax.Maybe<IImportAttribute>.Nothing;
				}, idToSet);
			}
		}

		private IEnumerable<IExternalAttributeDefinition> GetAvailableExternalAttributeDefinitions(IExternalAttributeManager manager)
		{
			List<IExternalAttributeDefinition> list = manager.GetAllExternalAttributeDefinitions().ToList();
			// Two computed definitions are appended to whatever the manager returns. Each reads
			// DateTime.Now when its value delegate runs: one gives the full date and time, the
			// other a short date string in the current culture.
			list.Add(new CustomAttributeDefinition("current-datetime-fromrevit", Language.Get("LANG_CURRENT_DATE_AND_TIME"), Language.Get("LANG_STATIC_VALUES"), Language.Get("LANG_GETS_CURRENT_DATE_AND_TIME_WHEN_THE_SYNCRONIZATION_IS_PERFORMED"), delegate
			{
				return new ElementValue(DateTime.Now);
			}));
			list.Add(new CustomAttributeDefinition("current-date-fromrevit", Language.Get("LANG_CURRENT_DATE"), Language.Get("LANG_STATIC_VALUES"), Language.Get("LANG_GETS_CURRENT_DATE_WHEN_THE_SYNCRONIZATION_IS_PERFORMED"), delegate
			{
				return new ElementValue(DateTime.Now.ToShortDateString());
			}));
			return list;
		}

		private void SetGaltenixAttributeToElementFromSavedKey(string persistedId, IAttributeConfigurationElement element)
		{
			string id = persistedId;
			if (GaltenixConfigAttributeManager != null && GaltenixConfigAttributeManager.AttributeIdTranslator != null)
			{
				// The stored id is translated only for the lookup; the element still receives
				// persistedId, so saving it again writes the same id back.
				id = GaltenixConfigAttributeManager.AttributeIdTranslator.TranslateId(id);
			}
			IAttributeDescriptor attributeDescriptorForId = GaltenixConfigAttributeManager?.GetAttributeDescriptorForId(id);
			if (attributeDescriptorForId != null && GaltenixConfigAttributeManager != null)
			{
				SetGaltenixAttributeDefinition(element, attributeDescriptorForId.Attribute, attributeDescriptorForId.Label, persistedId);
			}
		}

		private IIdentifierCollection CreateIdentifiers(IEnumerable<string> strings)
		{
			List<IIdentifier> list = new List<IIdentifier>();
			foreach (string @string in strings)
			{
				// Example: "A#B#C" gives a StringIdentifier with parts A, B and C, while a string
				// without '#' gives one part.
				string[] parts = @string.Split(new char[1]
				{
					'#'
				});
				list.Add(new StringIdentifier(parts));
			}
			return new IdentifierCollection(list);
		}
	}
}
