/*
 * Carries one save statement: its type, SQL text, parameter array and the array exposed as
 * ReplaceEmptyWithNull. All four are set once in the constructor and exposed only through getters.
 * DynamicDerivedFieldDataCommon.OnSaveSuccess compares Type with INSERT.
 */
namespace Torvoza.Galtenix.Classes
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using Torvoza.Galtenix.Library;
	using global::XSharp;


	public class QueryInfo
	{

		/// <summary>
		/// Type is compared with these strings by value, as in OnSaveSuccess's check against
		/// INSERT.
		/// </summary>
		public static string DELETE = "DELETE";
		public static string INSERT = "INSERT";
		public static string UPDATE = "UPDATE";

		private string cType;
		private string cQuery;
		private __Array aParams;
		private __Array aReplaceEmptyWithNull;

		/// <include file="CommonDoc.xml" path="Documentation/constructor" />
		public QueryInfo(string cType, string cQuery, __Array aParams, __Array aReplaceEmptyWithNull)
		{
			this.cType = cType;
			this.cQuery = cQuery;
			this.aParams = aParams;
			this.aReplaceEmptyWithNull = aReplaceEmptyWithNull;
		}

		public virtual __Array Params
		{
			get
			{
				return aParams;
			}
		}

		public virtual string Query
		{
			get
			{
				return cQuery;
			}
		}

		public virtual __Array ReplaceEmptyWithNull
		{
			get
			{
				return aReplaceEmptyWithNull;
			}
		}

		public virtual string Type
		{
			get
			{
				return cType;
			}
		}
	}
}
