/*
 * Asset type, created from the Create menu, that holds an icon, a title and a list of sections,
 * each with a heading, text, link text and URL.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Readme", menuName = "Scriptable Objects/Readme")]
public class Readme : ScriptableObject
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
