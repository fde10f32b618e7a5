/*
 * Lighting parameters for a surface style, made of four colour references that all follow one
 * pattern. Each setter first records the value through ObjectStore.SetInstanceAttribute and only
 * then caches it in its ref field. LoadValues turns nullable id columns into cached references.
 * Each getter calls EnsureLoaded, returns null when no reference is cached, and otherwise resolves
 * the cached reference through ObjectStore.Get.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcSurfaceStyleLighting : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		/// <summary>
		/// Cached references, set either by the setters or by LoadValues; null means no colour is
		/// recorded for that slot.
		/// </summary>
		private IfcColourRgb refDiffuseTransmissionColour;
		private IfcColourRgb refDiffuseReflectionColour;
		private IfcColourRgb refTransmissionColour;
		private IfcColourRgb refReflectanceColour;

		public  IfcColourRgb DiffuseTransmissionColour
		{
			get
			{
				EnsureLoaded();
				if (refDiffuseTransmissionColour == null)
					return null;
				return ObjectStore.Get<IfcColourRgb>(refDiffuseTransmissionColour);
			}
			set
			{
				// Storing before caching means a store call that throws leaves the cached
				// reference unchanged.
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "DiffuseTransmissionColour", value);
				refDiffuseTransmissionColour = value;
			}
		}
		public  IfcColourRgb DiffuseReflectionColour
		{
			get
			{
				EnsureLoaded();
				if (refDiffuseReflectionColour == null)
					return null;
				return ObjectStore.Get<IfcColourRgb>(refDiffuseReflectionColour);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "DiffuseReflectionColour", value);
				refDiffuseReflectionColour = value;
			}
		}
		public  IfcColourRgb TransmissionColour
		{
			get
			{
				EnsureLoaded();
				if (refTransmissionColour == null)
					return null;
				return ObjectStore.Get<IfcColourRgb>(refTransmissionColour);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "TransmissionColour", value);
				refTransmissionColour = value;
			}
		}
		public  IfcColourRgb ReflectanceColour
		{
			get
			{
				EnsureLoaded();
				if (refReflectanceColour == null)
					return null;
				return ObjectStore.Get<IfcColourRgb>(refReflectanceColour);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "ReflectanceColour", value);
				refReflectanceColour = value;
			}
		}
		/// <summary>
		/// A missing column and a null cell both leave the matching field as it was, so a row
		/// without DiffuseReflectionColour keeps any reference cached earlier rather than clearing
		/// it.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			// The base class reads its own columns before the four colour ids here are read.
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> DiffuseTransmissionColour_ID = null;
			if (columns.Contains("DiffuseTransmissionColour"))
				DiffuseTransmissionColour_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("DiffuseTransmissionColour");
			if (DiffuseTransmissionColour_ID.HasValue)
				refDiffuseTransmissionColour = ObjectStore.Get<IfcColourRgb>(DiffuseTransmissionColour_ID.Value, false, null);
			System.Nullable<long> DiffuseReflectionColour_ID = null;
			if (columns.Contains("DiffuseReflectionColour"))
				DiffuseReflectionColour_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("DiffuseReflectionColour");
			if (DiffuseReflectionColour_ID.HasValue)
				refDiffuseReflectionColour = ObjectStore.Get<IfcColourRgb>(DiffuseReflectionColour_ID.Value, false, null);
			System.Nullable<long> TransmissionColour_ID = null;
			if (columns.Contains("TransmissionColour"))
				TransmissionColour_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("TransmissionColour");
			if (TransmissionColour_ID.HasValue)
				refTransmissionColour = ObjectStore.Get<IfcColourRgb>(TransmissionColour_ID.Value, false, null);
			System.Nullable<long> ReflectanceColour_ID = null;
			if (columns.Contains("ReflectanceColour"))
				ReflectanceColour_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("ReflectanceColour");
			if (ReflectanceColour_ID.HasValue)
				refReflectanceColour = ObjectStore.Get<IfcColourRgb>(ReflectanceColour_ID.Value, false, null);
		}
	}
}
