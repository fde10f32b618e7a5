/*
 * Edits one import configuration: name and domain are written straight into its record, and its
 * component configurations are wrapped lazily. Removing a component marks it deleted and queues
 * it. Save then stores the record, each component, and each queued deletion. Clone copies the
 * whole tree into new records. GetComponentConfiguration finds the component for an IFC object by
 * class name and adds a runtime component with a Name mapping when none matches. Components call
 * ConfigurationChanged to raise ConfigurationChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Frontend.Infrastructure.Notification;
using Ifc.Base.IfcClasses;
using Infrastructure.ORM.Persistence;
using Domain = Integration.IFCImport.Systems.ImportConfiguration.Domain;

namespace Integration.IFCImport.Systems.ImportConfiguration
{

	public class TdbImportConfiguration : ObservableObject
	{
		private readonly Domain.TdbIfcImportConfiguration dto;
		private readonly IDbItemPersister<Domain.TdbIfcImportComponentAttributeConfiguration> attributePersister;
		private readonly IDbItemPersister<Domain.TdbIfcImportComponentConfiguration> componentPersister;
		private readonly IDbItemPersister<Domain.TdbIfcImportConfiguration> persister;

		/// <summary>
		/// Placeholder until the first ComponentConfigurations access replaces it. Save iterates
		/// this field, so components that were never loaded are not saved.
		/// </summary>
		private ObservableCollection<TdbImportComponentConfiguration> componentConfigurations = 
			new ObservableCollection<TdbImportComponentConfiguration>();

		private List<TdbImportComponentConfiguration> deletedItems;
		private bool componentConfigurationsLoaded;

		public TdbImportConfiguration(Domain.TdbIfcImportConfiguration dto,
			IDbItemPersister<Domain.TdbIfcImportComponentAttributeConfiguration> attributePersister,
			IDbItemPersister<Domain.TdbIfcImportComponentConfiguration> componentPersister,
			IDbItemPersister<Domain.TdbIfcImportConfiguration> persister)
		{
			this.dto = dto;
			this.attributePersister = attributePersister;
			this.componentPersister = componentPersister;
			this.persister = persister;
		}

		public event EventHandler ConfigurationChangedEvent;

		public int Id => dto.Id;

		public string Name
		{
			get => dto.Name;
			set
			{
				dto.Name = value;
				// Label is built from Name and Domain, so both setters notify it.
				Notify("Label");
			}
		}

		public string Domain
		{
			get => dto.Domain;
			set
			{
				dto.Domain = value;
				Notify("Label");
			}
		}

		/// <summary>
		/// List of configured Ifc components.
		/// </summary>
		public IList<TdbImportComponentConfiguration> ComponentConfigurations
		{
			get
			{
				if (!componentConfigurationsLoaded)
				{
					componentConfigurationsLoaded = true;

					// The lazy Select is run at once by the collection constructor, and the
					// handler is attached afterwards, so loading queues nothing.
					var configs = dto.ComponentConfigurations.Select(x => new TdbImportComponentConfiguration(x, this, attributePersister, componentPersister));
					componentConfigurations = new ObservableCollection<TdbImportComponentConfiguration>(configs);
					componentConfigurations.CollectionChanged += ComponentConfigurations_CollectionChanged;
				}

				return componentConfigurations;
			}
		}

		public string Label => $"{Domain}: {Name}";

		public bool IsDeleted { get; set; }

		public TdbImportConfiguration Clone()
		{
			// Only Name and Domain are copied into the new record; component records are created
			// by the component clones.
			Domain.TdbIfcImportConfiguration dto = new Domain.TdbIfcImportConfiguration
			{
				Name = this.dto.Name,
				Domain = this.dto.Domain,
			};

			TdbImportConfiguration cloned = new TdbImportConfiguration(dto, attributePersister, componentPersister, persister)
			{
				componentConfigurationsLoaded = true
			};
			cloned.componentConfigurations.CollectionChanged += cloned.ComponentConfigurations_CollectionChanged;

			foreach (TdbImportComponentConfiguration config in ComponentConfigurations)
			{
				TdbImportComponentConfiguration clonedConfig = config.Clone(dto, cloned);

				cloned.ComponentConfigurations.Add(clonedConfig);
			}

			return cloned;
		}


		/// <summary>
		/// Searches by the type's class name first, then the instance's. For an IfcWallType with no
		/// component but a configured IfcWall, the IfcWall component is returned. forInstance is
		/// dereferenced when the type finds nothing, so it must be non-null.
		/// </summary>
		public TdbImportComponentConfiguration GetComponentConfiguration(IfcTypeObject forType, IfcObject forInstance)
		{
			TdbImportComponentConfiguration componentConfig = null;
			if (forType != null)
			{
				componentConfig = ComponentConfigurations.FirstOrDefault(config => config.IfcClasses.Any(className => className == forType.ClassName));
			}
			if (componentConfig == null)
			{
				componentConfig = ComponentConfigurations.FirstOrDefault(config => config.IfcClasses.Any(className => className == forInstance.ClassName));
			}
			if (componentConfig == null)
			{
				// The fallback is added to ComponentConfigurations, so later lookups for the same
				// class find it instead of creating another one.
				componentConfig = NewComponentConfiguration();
				// Set before the attribute lists are first touched, so their lazy load skips
				// reading the record's rows.
				componentConfig.IsRuntimeConfiguration = true;

				if (forType != null)
				{
					componentConfig.IfcClasses.Add(forType.ClassName);

					// The fallback maps only the IFC "Name" attribute to "Name", on the type when
					// one was given and otherwise on the instance.
					TdbImportComponentAttributeConfiguration nameConfig = componentConfig.NewTypeAttributeConfiguration();
					nameConfig.IfcAttribute = "Name";
					nameConfig.TdbAttribute = "Name";
				}
				else
				{
					componentConfig.IfcClasses.Add(forInstance.ClassName);

					TdbImportComponentAttributeConfiguration nameConfig = componentConfig.NewInstanceAttributeConfiguration();
					nameConfig.IfcAttribute = "Name";
					nameConfig.TdbAttribute = "Name";

				}
			}

			return componentConfig;
		}

		/// <summary>
		/// Returns at the first change found. Pending component removals count even when every
		/// remaining component is unchanged.
		/// </summary>
		public bool HasConfigurationChanged()
		{
			if (dto.IsModified)
			{
				return true;
			}

			foreach (TdbImportComponentConfiguration componentConfig in ComponentConfigurations)
			{
				if (componentConfig.HasConfigurationChanged())
				{
					return true;
				}
			}

			if (deletedItems != null && deletedItems.Count > 0)
			{
				return true;
			}

			return false;
		}


		public TdbImportComponentConfiguration NewComponentConfiguration()
		{
			TdbImportComponentConfiguration componentConfig = new TdbImportComponentConfiguration(
				new Domain.TdbIfcImportComponentConfiguration { Configuration = dto},
				this, 
				attributePersister, 
				componentPersister);

			ComponentConfigurations.Add(componentConfig);
			return componentConfig;
		}

		public bool Save()
		{
			if (IsDeleted)
			{
				// A deleted record that dto.IsNew marks succeeds without a persister call;
				// otherwise the delete result is returned.
				return dto.IsNew || persister.Delete(dto);
			}

			bool saved = persister.Save(dto);

			if (saved)
			{
				if (componentConfigurations != null)
				{
					foreach (TdbImportComponentConfiguration componentConfiguration in componentConfigurations)
					{
						// Each component save runs before the && so all of them are attempted, and
						// any failure makes the result false.
						saved = componentConfiguration.Save() && saved;
					}
				}

				if (deletedItems != null)
				{
					foreach (TdbImportComponentConfiguration item in deletedItems)
					{
						saved = item.Save() && saved;
					}

					// Cleared so later saves do not repeat the queued deletes.
					deletedItems.Clear();
				}
			}

			return saved;
		}

		internal void ConfigurationChanged()
		{
			OnConfigurationChangedEvent(new EventArgs());
		}

		protected void OnConfigurationChangedEvent(EventArgs e)
		{
			ConfigurationChangedEvent?.Invoke(this, e);
		}

		private void ComponentConfigurations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only Remove actions queue components; each removed one is marked deleted so its own
			// Save performs the delete.
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				if (deletedItems == null)
				{
					deletedItems = new List<TdbImportComponentConfiguration>();
				}

				foreach (TdbImportComponentConfiguration config in e.OldItems)
				{
					config.IsDeleted = true;
					deletedItems.Add(config);
				}
			}
		}
	}
}
