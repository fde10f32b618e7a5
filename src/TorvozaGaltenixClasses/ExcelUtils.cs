namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Excel column letters: "A" is column 1, "Z" 26, "AA" 27, up to "XFD" (16384).
	/// </summary>
	public static class ExcelUtils
	{
		private const int MaxColumn = 16384;

		/// <summary>Whether the text is a column of a sheet: one to three letters A-Z, at most XFD.</summary>
		public static bool IsValidColumnId(string cColumn)
		{
			if (string.IsNullOrEmpty(cColumn) || cColumn.Length > 3)
			{
				return false;
			}
			foreach (char c in cColumn)
			{
				if (c < 'A' || c > 'Z')
				{
					return false;
				}
			}
			return ColumnNumberFromAddress(cColumn) <= MaxColumn;
		}

		/// <summary>The column number of column letters ("AB" gives 28); 0 for text that holds no letters A-Z.</summary>
		public static int ColumnNumberFromAddress(string cColumn)
		{
			int nColumn = 0;
			foreach (char c in (cColumn ?? "").ToUpperInvariant())
			{
				if (c < 'A' || c > 'Z')
				{
					return 0;
				}
				nColumn = nColumn * 26 + (c - 'A' + 1);
			}
			return nColumn;
		}

		/// <summary>The column letters of a column number (28 gives "AB").</summary>
		public static string ColumnAddressFromNumber(int nColumn)
		{
			string cColumn = "";
			while (nColumn > 0)
			{
				int nRest = (nColumn - 1) % 26;
				cColumn = (char)('A' + nRest) + cColumn;
				nColumn = (nColumn - 1) / 26;
			}
			return cColumn;
		}
	}
}
