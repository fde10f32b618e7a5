/*
 * Accumulates counts of updated systems and components and reports them when messages are shown.
 * Any error or warning shows the warning dialog instead. Otherwise an info box formats
 * cShowMessage with both counts. AffectedRows is their sum.
 */
using VO;
using Library_XSharp;

namespace Torvoza.Galtenix.Classes
{
	public class SystemAndComponentUpdateMsgLogger : MsgLoggerShowsMessagesBase
	{
		protected string cShowMessage;
		protected int nUpdatedComponents;
		protected int nUpdatedSystems;
		public override int AffectedRows { get { return nUpdatedComponents + nUpdatedSystems; } }

		public SystemAndComponentUpdateMsgLogger()
			: base()
		{
			cShowMessage = "";
			nUpdatedComponents = 0;
			nUpdatedSystems = 0;
		}

		public SystemAndComponentUpdateMsgLogger(string cShowMessage)
			: base()
		{
			this.cShowMessage = cShowMessage;
			nUpdatedComponents = 0;
			nUpdatedSystems = 0;
		}

		public virtual void IncreaseUpdatedComponents(int nValue)
		{
			nUpdatedComponents += nValue;
		}

		public virtual void IncreaseUpdatedSystems(int nValue)
		{
			nUpdatedSystems += nValue;
		}

		public override void ShowMessages(Window oOwner, string cCaption, string cGeneralMessage)
		{
			if (NoErrors > 0 || NoWarnings > 0)
			{
				ShowWarningDialog(oOwner, cCaption, cGeneralMessage);
			}
			else
			{
				// Systems fill {0} and components fill {1}. For example, "{0} systems, {1}
				// components" with 2 and 5 gives "2 systems, 5 components". With the parameterless
				// constructor the text is empty.
				new InfoBox(oOwner, cCaption, string.Format(cShowMessage, nUpdatedSystems, nUpdatedComponents)).Show();
			}
		}
	}
}
