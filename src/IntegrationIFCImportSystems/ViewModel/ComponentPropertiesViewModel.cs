/*
 * A property panel model for one component: assigning Component sets the caption from the
 * component's label and rebuilds the list at once.
 */
using System.Collections.Generic;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class ComponentPropertiesViewModel : PropertiesViewModel
    {
        #region Properties

        private ComponentViewModel component;

        public ComponentViewModel Component
        {
            set
            {
                component = value;
                PropertiesInfo = component.Label;

                UpdateProperties(); 
            }
            get
            {
                return component;
            }
        }

        #endregion Properties
        #region Methods

        protected override List<PropertyViewModel> BuildProperties()
        {
            // An unset component yields an empty list rather than null, so the panel simply shows
            // no rows.
            if (Component == null)
                return new List<PropertyViewModel>();


            return Component.GetProperties(GetInstanceProperties, false);
        }

        #endregion Methods
    }
}
