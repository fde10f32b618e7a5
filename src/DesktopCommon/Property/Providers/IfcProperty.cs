/*
 * Describes one IFC property for the property control. A non-empty key serves as both its display
 * path and its initial id. Most presentation settings are fixed constants, and ValueChoices
 * returns a new empty list on each read. OverrideId replaces the id and locks the property
 * read-only permanently, after which writes to IsReadOnly are ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property.Providers {
	public class IfcProperty : IDisplayablePropertyDefinition {
		private bool isReadOnly;
		/// <summary>
		/// Once this is false, the IsReadOnly setter ignores every write.
		/// </summary>
		private bool canSetIsReadOnly = true;

		public IfcProperty(string category, string label, string key) {
			// The key becomes both DisplayMemberPath and the initial Id.
			key.ThrowIfNullOrEmpty("key");

			Category = category;
			Label = label;
			DisplayMemberPath = key;
			Id = key;
			EnabledDisabledById = String.Empty;
			HelpText = String.Empty;

			IsReadOnly = false;
		}

		public bool IsReadOnly {
			get { return isReadOnly; }
			set {
				if (canSetIsReadOnly) {
					isReadOnly = value;
				}
			}
		}

		public string Category { get; }

		public string Label { get; }

		public string HelpText { get; set; }

		public string Description {
			get { return String.Empty; }
		}

		public AttributeType AttributeType {
			get {
				// Every IFC property reports an Int64 attribute type, as a new instance on each
				// read.
				return new AttributeType(AttributeDataType.CAT_INT64);
			}
		}

		public ControlType ControlType { get; set; }

		public string ButtonLabel {
			get { return null; }
		}

		public int ControlSubType {
			get { return 0; }
		}

		public int Width {
			get { return 0; }
		}

		public int Height {
			get { return 0; }
		}

		public int NumberOfDigits {
			// Fixed at seven digits, with a precision of two.
			get { return 7; }
		}

		public int Precision {
			get { return 2; }
		}

		public IList<object> ValueChoices {
			get { return new List<object>(); }
		}

		public bool IncludeEmptyValueChoice {
			get { return false; }
		}

		public ICommand Command {
			get { return null; }
		}

		public string DisplayMemberPath { get; }

		public string Id { get; private set; }

		public string EnabledDisabledById { get; }

		public string StringFormat { get; set; }

		public ValueUpdateBehavior ValueUpdateBehavior { get; set; }

		/// <summary>
		/// DisplayMemberPath keeps the original key, so only Id changes; for example, key A with
		/// OverrideId(B) still binds to A but is identified as B, and it stays read-only.
		/// </summary>
		public void OverrideId(string newId) {
			newId.ThrowIfNullOrEmpty("newId");
			Id = newId;
			IsReadOnly = true;
			canSetIsReadOnly = false;
		}
	}
}
