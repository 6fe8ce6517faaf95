/*
 * Codes primitive value types from 1 to 13, so the default value zero names no member.
 */
using System;

namespace iScadaBasic
{
	[Serializable]
	public enum Datatype
	{
		Boolean = 1,
		Byte = 2,
		Char = 3,
		DateTime = 4,
		Double = 5,
		Int16 = 6,
		Int32 = 7,
		Int64 = 8,
		Single = 9,
		String = 10,
		UInt16 = 11,
		UInt32 = 12,
		UInt64 = 13,
	}
	
}
