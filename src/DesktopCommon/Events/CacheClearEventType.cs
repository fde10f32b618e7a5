/*
 * Flags naming which caches to clear; All combines both values.
 */
using System;

namespace Desktop.Common.Events
{
	[Flags]
	public enum CacheClearEventType
	{
		NamedCache = 1,
		PropertyMapper = 2,
		All = NamedCache | PropertyMapper,
	}
}
