namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// An IfcRelAssignesToActor object is a rather special association that is used as a means to associate a project to one or more objects through an actor role. This allows to create a logical decoupling of project, objects, and actor. It enables to have one association attached from an actor to a product that can then be referenced by all instances of related products.
	/// The actor that is referenced as the relating actor is working in an actor role that is referenced as well. The actor role itself does not necessarily carry any role specific information, such as the name of the organization, or the contact information, it is just used as a type to associate role specific information (such as telecom address) with. The actual actor attached as the relating actor is referenced to a particular project through IfcProject.HasAssignments. By doing so it is only valid within this project context (there can be many different parties of the same actor but in differnt working roles).
	/// HISTORY : New entity in IFC Release 2.0.
	/// </summary>
	public class IfcRelAssignsToActor : IfcRelAssigns
	{
		/// <summary>
		/// Wrapped id resolved on read, unlike ActingRole, which is resolved when loaded.
		/// </summary>
		private Unknown refRelatingActor;
		/// <summary>
		/// Holds the resolved role object; null means no role, so the actor applies as a general
		/// actor.
		/// </summary>
		private IfcActorRole refActingRole;

		/// <summary>
		/// Actor for the object that is assigned to. As an actor IfcActor provides its attributes, and the IfcOrganization entity provides the name attribute used to identify the actor.
		/// </summary>
		public IfcActor RelatingActor
		{
			get
			{
				EnsureLoaded();
				if (refRelatingActor == null) return null;
				return ObjectStore.Get<IfcActor>(refRelatingActor);
			}
			set
			{
				// The id the store returns becomes the field, so later reads go back to the store.
				long intValue = ObjectStore.SetInstanceAttribute<IfcActor>(this, "RelatingActor", value);
				refRelatingActor = new Unknown(intValue);
			}
		}

		/// <summary>
		/// Role the actor is playing for the object that is assigned to. If missing the relating actor is as a general actor to the related object.
		/// </summary>
		public IfcActorRole ActingRole
		{
			get
			{
				EnsureLoaded();
				if(refActingRole == null) return null;
				return ObjectStore.Get<IfcActorRole>(refActingRole);
			}
			set
			{
				// Unlike RelatingActor, the given object is kept directly and the store's return
				// value is not used.
				ObjectStore.SetInstanceAttribute<IfcActorRole>(this, "ActingRole", value);
				refActingRole = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingActor;
			intRelatingActor = null;
			#pragma warning disable CS0162
			// An absent column or null cell leaves the actor unset.
			if (cols.Contains("RelatingActor")) intRelatingActor = row.Field<long?>("RelatingActor");
			#pragma warning restore CS0162
			if (intRelatingActor != null) refRelatingActor = new Unknown((long)intRelatingActor);
			long? intActingRole;
			intActingRole = null;
			#pragma warning disable CS0162
			if (cols.Contains("ActingRole")) intActingRole = row.Field<long?>("ActingRole");
			#pragma warning restore CS0162
			// The role is fetched from the store at load time, while the actor stays a bare id
			// until read.
			if (intActingRole != null) refActingRole = ObjectStore.Get<IfcActorRole>((long)intActingRole);
		}
	}

}
