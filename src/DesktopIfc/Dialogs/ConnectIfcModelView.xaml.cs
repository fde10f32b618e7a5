namespace Desktop.Ifc.Dialogs
{
	/// <summary>The fields of <see cref="ConnectIfcModelViewModel"/>.</summary>
	public partial class ConnectIfcModelView
	{
		public ConnectIfcModelView()
		{
			InitializeComponent();
		}
	}
}
