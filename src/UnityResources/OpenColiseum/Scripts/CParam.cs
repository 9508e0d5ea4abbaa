/*
 * Name/value pair that WWWRequest.PushRequestToQueue turns into one request parameter, keyed by
 * Name with Value.ToString() as the value.
 */
using UnityEngine;

namespace ServerCom{
	public class CParam{
		
		private string strName;
		private object objValue;
	
		public CParam(string Name, object Value){
		  strName = Name;
		  objValue = Value;
		}
		public string Name{
		  get{
		    return strName;
		  }
		set{
		    strName = value;
		  }
		}
	
		public object Value{
		  get{
		    return objValue;
		  }
		set{
		    objValue = value;
		  }
		}
		/// <summary>
		/// Throws NullReferenceException when Value is null.
		/// </summary>
		public override string ToString(){
		  return objValue.ToString();
		}
	}
}
