using UnityEngine;

/// <summary>
/// Simple ScriptableObject to hold a description of a project/package.
/// </summary>
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        /// <summary>
        /// Each section can pair body text with a link label and its target.
        /// </summary>
        public string heading, text, linkText, url;
    }
}
