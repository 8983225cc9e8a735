/*
 * Shows the passed name followed by " selected" in the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleCharacterSelector : MonoBehaviour
{
    public Text text;

    public void Select(string name)
    {
        text.text = name + " selected";
    }
}
