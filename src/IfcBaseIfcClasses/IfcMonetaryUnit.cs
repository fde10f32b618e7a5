/*
 * A unit whose only attribute is a currency label kept in Attributes.
 */
using System;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMonetaryUnit : Instance, IfcUnit
	{
			
		public IfcLabel Currency { get { return (IfcLabel)(String)Attributes["Currency"]; } set { SetAttribute("Currency", (String)value); } }
	}
}
