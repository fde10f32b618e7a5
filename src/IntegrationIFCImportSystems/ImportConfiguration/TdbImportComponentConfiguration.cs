/*
 * Wraps one component configuration record as an observable editing model and writes every edit
 * back into that record. IfcClasses and the two attribute lists are built lazily from the record
 * on first access. Class edits are joined back into the record's string. Attributes are split into
 * instance and type lists by their Type. Removing an attribute from either list marks it deleted
 * and queues it, so Save stores the component record first and then each type, instance and queued
 * attribute. Clone copies the component into another import configuration and remembers the first
 * source in originalConfiguration, which the Contains checks consult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Frontend.Infrastructure.Notification;
using Ifc.Base.IfcClasses;
using Infrastructure.ORM.Persistence;
using Integration.Ifc;
using Domain = Integration.IFCImport.Systems.ImportConfiguration.Domain;

namespace Integration.IFCImport.Systems.ImportConfiguration
{
	public class TdbImportComponentConfiguration : ObservableObject
	{
		/// <summary>
		/// Placeholder collections; the lazy loaders replace them on first access, and until then
		/// Save and the Contains checks see them empty.
		/// </summary>
		private ObservableCollection<string> ifcClasses = new ObservableCollection<string>();
		private ObservableCollection<TdbImportComponentAttributeConfiguration> instanceAttributes = new ObservableCollection<TdbImportComponentAttributeConfiguration>();
		private ObservableCollection<TdbImportComponentAttributeConfiguration> typeAttributes = new ObservableCollection<TdbImportComponentAttributeConfiguration>();
		/// <summary>
		/// Created on the first removal; it holds removed attributes until the next successful
		/// component save sends them their delete.
		/// </summary>
		private List<TdbImportComponentAttributeConfiguration> deletedAttributes;
		private bool attributeConfigurationsLoaded;
		private bool ifcClassesLoaded;
		/// <summary>
		/// For a clone this is the first wrapper in the clone chain, since cloning a clone copies
		/// the source's reference rather than pointing at the source.
		/// </summary>
		private TdbImportComponentConfiguration originalConfiguration;
		
		private readonly Domain.TdbIfcImportComponentConfiguration dto;
		private readonly IDbItemPersister<Domain.TdbIfcImportComponentAttributeConfiguration> attributePersister;
		private readonly IDbItemPersister<Domain.TdbIfcImportComponentConfiguration> persister;

		
		public TdbImportComponentConfiguration(Domain.TdbIfcImportComponentConfiguration dto,
			TdbImportConfiguration importConfiguration,
			IDbItemPersister<Domain.TdbIfcImportComponentAttributeConfiguration> attributePersister,
			IDbItemPersister<Domain.TdbIfcImportComponentConfiguration> persister)
		{
			this.dto = dto;
			this.attributePersister = attributePersister;
			this.persister = persister;

			Configuration = importConfiguration;
		}

		
		public TdbImportConfiguration Configuration { get; }
		public bool IsRuntimeConfiguration { get; set; }
		
		/// <summary>
		/// List of IFC classes used to import objects using this configuration.
		/// </summary>
		public ObservableCollection<string> IfcClasses
		{
			get
			{
				if (!ifcClassesLoaded)
				{
					// A null class string is read as empty. For example "IfcWall;;IfcSlab" splits
					// into IfcWall and IfcSlab because empty entries are dropped.
					string attributes = dto.IfcClasses ?? String.Empty;
					this.ifcClasses = new ObservableCollection<string>(attributes.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
					// The handler is attached only after the collection is filled, so write-back
					// happens only on later edits.
					this.ifcClasses.CollectionChanged += IfcClasses_CollectionChanged;

					ifcClassesLoaded = true;
				}
				
				return ifcClasses;
			}
		}

		/// <summary>
		/// Joins the classes for display, e.g. "IfcWall, IfcSlab"; IfcClasses_CollectionChanged
		/// raises the change notice for it.
		/// </summary>
		public string Label => string.Join(", ", IfcClasses.ToArray());

		public ObservableCollection<TdbImportComponentAttributeConfiguration> InstanceAttributes
		{
			get
			{
				LoadAttributeConfigurations();
				return instanceAttributes;
			}
		}

		public ObservableCollection<TdbImportComponentAttributeConfiguration> TypeAttributes
		{
			get
			{
				LoadAttributeConfigurations();
				return typeAttributes;
			}
		}

		public bool IsDeleted { get; internal set; }

		/// <summary>
		/// An IfcTypeObject gets a type attribute; any other object definition gets an instance
		/// attribute.
		/// </summary>
		public TdbImportComponentAttributeConfiguration NewAttributeConfiguration(IfcObjectDefinition ifcObject)
		{
			if (ifcObject is IfcTypeObject)
			{
				return NewTypeAttributeConfiguration();
			}

			return NewInstanceAttributeConfiguration();
		}

		public TdbImportComponentAttributeConfiguration NewInstanceAttributeConfiguration()
		{
			TdbImportComponentAttributeConfiguration attribute = new TdbImportComponentAttributeConfiguration(
				new Domain.TdbIfcImportComponentAttributeConfiguration { ComponentConfiguration = dto },
				this,
				attributePersister) { Type = TdbImportComponentAttributeConfiguration.ConfigurationAttributeType.Instance };

			// Adding through the property forces the lazy load first, so the new attribute is not
			// discarded when loading replaces the collections.
			InstanceAttributes.Add(attribute);
			return attribute;
		}

		public TdbImportComponentAttributeConfiguration NewTypeAttributeConfiguration()
		{
			TdbImportComponentAttributeConfiguration attribute = new TdbImportComponentAttributeConfiguration(
				new Domain.TdbIfcImportComponentAttributeConfiguration { ComponentConfiguration = dto },
				this,
				attributePersister) { Type = TdbImportComponentAttributeConfiguration.ConfigurationAttributeType.Type };

			TypeAttributes.Add(attribute);
			return attribute;
		}
			
		public bool Save()
		{
			if (IsDeleted)
			{
				// A deleted record that dto.IsNew marks is reported saved with no persister call;
				// otherwise the result of the delete is returned. Attributes are not visited in
				// this branch.
				return dto.IsNew || persister.Delete(dto);
			}

			// Attributes are saved only if the component record saved, and the record is saved
			// first.
			bool saved = persister.Save(dto);

			if (saved)
			{
				if (typeAttributes != null)
				{
					foreach (TdbImportComponentAttributeConfiguration config in typeAttributes)
					{
						// Save is called before the && so every attribute is attempted even after
						// a failure, while any single failure still makes the result false.
						saved = config.Save() && saved;
					}
				}

				if (instanceAttributes != null)
				{
					foreach (TdbImportComponentAttributeConfiguration classInfo in instanceAttributes)
					{
						saved = classInfo.Save() && saved;
					}
				}

				if (deletedAttributes != null)
				{
					foreach (TdbImportComponentAttributeConfiguration attribute in deletedAttributes)
					{
						saved = attribute.Save() && saved;
					}

					// Cleared so a later Save does not send the same deletes again. They are
					// cleared even when one of them failed.
					deletedAttributes.Clear();
				}
			}

			return saved;
		}

		public TdbImportComponentConfiguration Clone(Domain.TdbIfcImportConfiguration toConfigurationDto, 
			TdbImportConfiguration toConfiguration)
		{
			// The new record copies only the class string and points at the target configuration's
			// record. Its attribute rows are created by the attribute clones below.
			Domain.TdbIfcImportComponentConfiguration dto = new Domain.TdbIfcImportComponentConfiguration
			{
				IfcClasses = this.dto.IfcClasses,
				Configuration = toConfigurationDto
			};
			
			TdbImportComponentConfiguration cloned = new TdbImportComponentConfiguration(
				dto,
				toConfiguration,
				attributePersister, 
				persister);

			if (originalConfiguration != null)
			{
				cloned.originalConfiguration = this.originalConfiguration;
			}
			else
			{
				cloned.originalConfiguration = this;
			}

			// Marked as loaded so the clone's empty collections are not replaced with rows read
			// from the new record. The handlers are then attached by hand because
			// LoadAttributeConfigurations is skipped.
			cloned.attributeConfigurationsLoaded = true;
			cloned.instanceAttributes.CollectionChanged += cloned.Attributes_CollectionChanged;
			cloned.typeAttributes.CollectionChanged += cloned.Attributes_CollectionChanged;

			// Reading this instance's lists through the properties loads the source attributes if
			// they were not loaded yet.
			foreach (TdbImportComponentAttributeConfiguration config in InstanceAttributes)
			{
				TdbImportComponentAttributeConfiguration clonedConfig = config.Clone(dto, cloned);
				cloned.InstanceAttributes.Add(clonedConfig);
			}

			foreach (TdbImportComponentAttributeConfiguration config in TypeAttributes)
			{
				TdbImportComponentAttributeConfiguration clonedConfig = config.Clone(dto, cloned);
				cloned.TypeAttributes.Add(clonedConfig);
			}

			return cloned;
		}

		/// <summary>
		/// Compares TdbAttribute, not IfcAttribute, and reads the field directly. A clone therefore
		/// answers from its original, and only after the original's lists have been loaded.
		/// </summary>
		public bool ContainsInstanceAttribute(string attributeName)
		{
			TdbImportComponentConfiguration config;
			if (originalConfiguration != null)
			{
				config = originalConfiguration;
			}
			else
			{
				config = this;
			}

			foreach (TdbImportComponentAttributeConfiguration classInfo in config.instanceAttributes)
			{
				if (classInfo.TdbAttribute == attributeName)
				{
					return true;
				}
			}

			return false;
		}

		public bool ContainsTypeAttribute(string attributeName)
		{
			TdbImportComponentConfiguration config;
			if (originalConfiguration != null)
			{
				config = originalConfiguration;
			}
			else
			{
				config = this;
			}

			foreach (TdbImportComponentAttributeConfiguration classInfo in config.typeAttributes)
			{
				if (classInfo.TdbAttribute == attributeName)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Matches on IfcAttribute and returns the first match, or null when the list has none.
		/// </summary>
		public TdbImportComponentAttributeConfiguration GetAttributeConfiguration(IfcObjectDefinition ifcObject, string property)
		{
			if (ifcObject is IfcTypeObject)
			{
				return TypeAttributes.FirstOrDefault(attrib => attrib.IfcAttribute == property);
			}

			return InstanceAttributes.FirstOrDefault(attrib => attrib.IfcAttribute == property);
		}

		public TdbImportComponentAttributeConfiguration GetAttributeConfiguration(string ifcPropertyPath)
		{
			// The type list is searched first. If "Name" is mapped in both lists, the type
			// attribute is returned.
			return TypeAttributes.FirstOrDefault(attrib => attrib.IfcAttribute == ifcPropertyPath)
				?? InstanceAttributes.FirstOrDefault(attrib => attrib.IfcAttribute == ifcPropertyPath);
		}

		/// <summary>
		/// Returns at the first sign of change. A pending removal counts as a change even when no
		/// remaining attribute changed.
		/// </summary>
		public bool HasConfigurationChanged()
		{
			if (dto.IsModified)
			{
				return true;
			}

			foreach (var attributeConfiguration in InstanceAttributes)
			{
				if (attributeConfiguration.HasChanged)
				{
					return true;
				}
			}

			foreach (var attributeConfiguration in TypeAttributes)
			{
				if (attributeConfiguration.HasChanged)
				{
					return true;
				}
			}

			if (deletedAttributes != null && deletedAttributes.Count > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Removing from the list fires Attributes_CollectionChanged, which marks the attribute
		/// deleted and queues it for Save.
		/// </summary>
		public void RemoveAttributeConfiguration(IfcObjectDefinition forIfcObject, TdbImportComponentAttributeConfiguration attributeConfiguration)
		{
			if (forIfcObject is IfcTypeObject)
			{
				TypeAttributes.Remove(attributeConfiguration);
			}
			else
			{
				InstanceAttributes.Remove(attributeConfiguration);
			}
		}
	

		/// <summary>
		/// Builds a grouping key from the configured attribute values: type values first, then
		/// instance values, each followed by ';'. With type value "A" and instance value "B" it
		/// yields "A;B;". Empty or null values are skipped, and with no values it returns an empty
		/// string.
		/// </summary>
		internal string GetGroupValue(IfcObject obj, IfcTypeObject type)
		{
			string groupValue = string.Empty;

			if (type != null)
			{
				foreach (TdbImportComponentAttributeConfiguration attributeConfiguration in TypeAttributes)
				{
					string value = type.GetExPropertyStringValue(attributeConfiguration.IfcAttribute);
					if (!string.IsNullOrEmpty(value))
					{
						groupValue += value + ";";
					}
				}
			}

			foreach (TdbImportComponentAttributeConfiguration attributeConfiguration in InstanceAttributes)
			{
				string value = obj.GetExPropertyStringValue(attributeConfiguration.IfcAttribute);
				if (!string.IsNullOrEmpty(value))
				{
					groupValue += value + ";";
				}
			}

			return groupValue;
		}

		private void LoadAttributeConfigurations()
		{
			if (!attributeConfigurationsLoaded)
			{
				// The flag is set first so that accessing the lists again during the load does not
				// start a second load.
				attributeConfigurationsLoaded = true;		
				instanceAttributes = new ObservableCollection<TdbImportComponentAttributeConfiguration>();
				typeAttributes = new ObservableCollection<TdbImportComponentAttributeConfiguration>();

				// Runtime configurations start with empty lists instead of reading the record's
				// rows.
				if (!IsRuntimeConfiguration)
				{
					foreach (Domain.TdbIfcImportComponentAttributeConfiguration attributeConfiguration in dto.AttributeConfigurations)
					{
						TdbImportComponentAttributeConfiguration tdbAttributeConfiguration = new TdbImportComponentAttributeConfiguration(attributeConfiguration, this, attributePersister);
						// Any Type other than Instance goes to the type list.
						if (tdbAttributeConfiguration.Type == TdbImportComponentAttributeConfiguration.ConfigurationAttributeType.Instance)
						{
							instanceAttributes.Add(tdbAttributeConfiguration);
						}
						else
						{
							typeAttributes.Add(tdbAttributeConfiguration);
						}
					}
				}

				instanceAttributes.CollectionChanged += Attributes_CollectionChanged;
				typeAttributes.CollectionChanged += Attributes_CollectionChanged;
			}
		}

		private void IfcClasses_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			string classes = string.Empty;
			if (ifcClasses != null)
			{
				// The whole string is rebuilt on every change, so the record always matches the
				// current list order.
				classes = String.Join(";", ifcClasses.ToArray());
			}

			dto.IfcClasses = classes;
			// Label is derived from IfcClasses, so its listeners are notified here.
			Notify("Label");
		}

		private void Attributes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only Remove is handled; other actions, such as Replace or Reset, queue nothing for
			// deletion.
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				foreach (TdbImportComponentAttributeConfiguration attr in e.OldItems)
				{
					attr.IsDeleted = true;

					if (deletedAttributes == null)
					{
						deletedAttributes = new List<TdbImportComponentAttributeConfiguration>();
					}

					deletedAttributes.Add(attr);
				}
			}
		}
	}
}
