/*
 * Tells ViewModelMapper that IfcViewerViewModel pairs with IfcExternalObject.
 */
using System.Collections.Generic;
using Desktop.Common;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.ViewModels;
using Infrastructure.Extensions;
using Integration.Ifc.Model;

namespace Desktop.Ifc.Configuration
{
	public class RegisterCommonViewModelMappings : INeedToRegisterViewModelMappings
	{
		#region Implementation of INeedToRegisterViewModelMappings

		public void RegisterViewModelMappings()
		{
			// Each dictionary entry goes to AddViewModelTypeMapping as the view-model type
			// followed by the object type, so further pairs can be added as extra entries.
			new Dictionary<System.Type, System.Type>
            {
                { typeof(IfcViewerViewModel), typeof(IfcExternalObject) },
			}.ForEach(kvp => { ViewModelMapper.AddViewModelTypeMapping(kvp.Key, kvp.Value); });
		}

		#endregion
	}
}
