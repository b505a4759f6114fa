/*
 * Asset holding an icon, a title and sections of heading, text and link fields.
 */
using UnityEngine;

public class ReadmeBE2 : ScriptableObject
{
	public Texture2D icon;
	public string title;
	public Section[] sections;
	public bool loadedLayout;

	[System.Serializable]
	public class Section
	{
		public string heading, text, linkText, url;
	}
}
