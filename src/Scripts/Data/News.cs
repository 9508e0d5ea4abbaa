using UnityEngine;

// One entry of the options' news list, as the server sends it: date in unix seconds.
public class News
{
	public string date;
	public string title;
	public string desc;
	public NewsType type;
}
