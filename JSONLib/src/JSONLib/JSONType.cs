using System;

namespace JSONLib
{
	/// <summary>Specifies the types of JSON data types.</summary>
	/// <summary>Especifica os tipos de informações de JSON.</summary>
	public enum JSONType
	{
		/// <summary>
		/// There is no boolean kind, so true and false have no member here.
		/// </summary>
		NULL,
		String,
		Number,
		Object,
		Array
	}
}
