/*
 * On each call, logs the title to debugText and sets the star sprite on the next star renderer in
 * turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateMenuItemOnClick : MonoBehaviour
{
    public Text debugText;
    public TextMesh titleText;

    public SpriteRenderer[] starRenderers;
    public Sprite starSprite;

    private int _currentItem = -1;

    public void UpdateStar()
    {
        debugText.text = "Load: " + titleText.text;

        if (_currentItem == 2)
            return;

        // With three renderers, calls fill indices 0, 1 and 2; after that, the early return above
        // keeps the index at 2.
        _currentItem = ++_currentItem % starRenderers.Length;

        starRenderers[_currentItem].sprite = starSprite;
    }
}
