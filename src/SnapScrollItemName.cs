/*
 * Holds the name a snap scroll item reports for selection matching.
 */
using UnityEngine;

public class SnapScrollItemName : MonoBehaviour
{
	public string scrollItemName;

	public string GetScrollItemName
	{
		get
		{
			return scrollItemName;
		}
	}
}
