using UnityEngine;
using System.Collections;

// A decoded JSON object (NGUIJson) whose fields are read by name: json["data"].str
public class Hashto
{
	public class Value
	{
		public object val;	// the raw decoded value, null when the field is missing
		public string str;	// the value when it is a string
		public float f;		// the value as a number

		public Value(object Val)
		{
			val = Val;
			str = Val as string;
			if (Val is double || Val is float || Val is int || Val is long)
			{
				f = System.Convert.ToSingle(Val);
			}
			else if (str != null)
			{
				float.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
			}
		}
	}

	private Hashtable table;

	public Hashto(string json)
	{
		table = NGUIJson.jsonDecode(json) as Hashtable;
	}

	public Value this[string key]
	{
		get
		{
			if (table == null)
			{
				return new Value(null);
			}
			return new Value(table[key]);
		}
	}
}
