using System;

namespace Integration.IFCImport.Systems.ViewModel
{
    /// <summary>
    /// One element class name a component configuration maps from. Choosing another name tells
    /// the component, which stores its class list again.
    /// </summary>
    public class IfcImportClassViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private readonly Action changed;
        private string selectedIfcClassName;

        public IfcImportClassViewModel(string ifcClassName, Action changed)
        {
            this.selectedIfcClassName = ifcClassName;
            this.changed = changed;
        }

        public string SelectedIfcClassName
        {
            get => this.selectedIfcClassName;
            set
            {
                if (this.selectedIfcClassName == value)
                {
                    return;
                }

                this.selectedIfcClassName = value;
                this.Notify("SelectedIfcClassName");
                this.changed();
            }
        }
    }
}
