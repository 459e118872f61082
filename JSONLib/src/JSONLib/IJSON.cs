namespace JSONLib
{
	/// <summary>Represents a part of a json file that implements the IJSON interface, allowing it to be parsed into a JSON object (and back).</summary>
	/// <summary>Representa uma parte de um arquivo json que implementa a interface IJSON, permitindo assim que este objeto seja transformado em um objeto json (e vice-versa).</summary>
	public interface IJSON
	{
		LFJSONObject ToJSON();
		/// <summary>
		/// Restores this object's state from source, the inverse of ToJSON.
		/// </summary>
		void FromJSON(LFJSONObject source);
	}
}
