/*
 * Date-time picker that turns a string assigned as the date into an empty date and keeps the
 * display Format unchanged when the date or time is set. It also reads and writes its value as
 * text of the form YYYY-MM-DD hh:mm:ss.
 */
using XSharp;

namespace Library_XSharp
{
	public class MyDateTimePicker : VO.DateTimePicker
	{
		public MyDateTimePicker(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
		}

		#region Overridden Properties

		public override __Usual SelectedDate
		{
			get
			{
				return base.SelectedDate;
			}
			set
			{
				var u = value;
				// Format is saved first and restored only when setting the date has changed it.
				var format = this.Format;
				if (XSharp.RT.Functions.IsString(u))
				{
					base.SelectedDate = (__Usual) __Date.NullDate();
				}
				else
				{
					base.SelectedDate = u;
				}
				if (__Usual.__InexactNotEquals((__Usual) format, this.Format))
				{
					this.Format = (__Usual) format;
				}
			}
		}



		public override __Usual Value
		{
			get
			{
				return this.SelectedDate;
			}
			set
			{
				base.Value = value;
			}
		}

		#endregion Overridden Properties



		#region Public Properties

		public virtual string ISODateTimeText
		{
			get
			{
				string result = "";
				// DToS gives YYYYMMDD, or empty text for an empty date. Empty text makes the
				// result empty instead of a bare time.
				result = XSharp.RT.Functions.DToS((__Date)this.SelectedDate);
				if (XSharp.RT.Functions.Empty(result))
				{
					return "";
				}
				return (string)((__Usual)(XSharp.RT.Functions.SubStr(result, 1, 4) + "-" + XSharp.RT.Functions.SubStr(result, 5, 2) + "-" +
				       XSharp.RT.Functions.SubStr(result, 7, 2) + " ") + this.SelectedTime);
			}
			set
			{
				string cValue = value;
				// Characters 1 to 10 hold the date and 12 to 19 the time; character 11, the
				// separator, is skipped.
				var date = XSharp.RT.Functions.CToDAnsi(XSharp.RT.Functions.SubStr(cValue, 1, 10));
				var text = XSharp.RT.Functions.SubStr(cValue, 12, 8);
				var format = this.Format;
				this.SetDateTime(date, text);
				this.SelectedTime = (__Usual) text;
				this.Format = (__Usual) format;
			}
		}

		#endregion Public Properties
	}
}
