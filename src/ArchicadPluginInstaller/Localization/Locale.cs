/*
 * Lists the Archicad locales used as keys by both localization lookup tables.
 */
namespace ArchicadPluginInstaller.Localization
{
	public enum Locale : int
	{
		AUS = 0,
		AUT,
		BRA,
		CHE,
		CHI,
		CZE,
		DEN,
		FIN,
		FRA,
		GER,
		GRE,
		HUN,
		INT,
		ITA,
		JPN,
		KOR,
		NED,
		NOR,
		NZE,
		POL,
		POR,
		RUS,
		SPA,
		SWE,
		TAI,
		TUR,
		USA
	}
}
