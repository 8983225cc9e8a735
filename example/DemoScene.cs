/*
 * Builds the demo scene under an inactive root and activates it last, so each demo component is
 * wired before it wakes. The parts a caller must drive or read are kept in fields. The swipe menu
 * gets three items, each with a coloured mesh and a title that shows its own object name.
 */
using SwipeMenu;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The scene of the demo scripts: the colour picker demo, the scene switcher, the character
/// selector, the menu audio and the swipe menu.
/// </summary>
public class DemoScene
{
    public ColorPicker picker;
    public Image pickedImage;
    public Text pickedText;
    public ExampleCharacterSelector characterSelector;
    public Text characterText;
    public ExampleMenuAudioPlayer audioPlayer;
    public MoveBetweenMenus menuButtons;
    public MenuItem[] menuItems;
    public MeshRenderer[] menuTexts;
    public UpdateMenuItemOnClick starUpdater;
    public SpriteRenderer[] stars;
    public Text loadText;
    public UpdateTextColourOnMenuClick colourUpdater;
    public Text colourText;

    /// <summary>
    /// All parts are made while the root is inactive; the root is set active only before returning.
    /// </summary>
    public static DemoScene Build()
    {
        var scene = new DemoScene();
        var root = new GameObject("Demo");
        root.SetActive(false);
        scene.picker = Make<ColorPicker>(root, "Colour picker");
        var demo = Make<Demo1>(root, "Picked colour");
        demo.cPicker = scene.picker;
        scene.pickedImage = demo.gameObject.AddComponent<Image>();
        scene.pickedText = MakeText(demo.gameObject, "RGB");
        Make<DemoSceneSwitcher>(root, "Scene switcher").sceneToLoad = "Demo 2";
        scene.characterSelector = Make<ExampleCharacterSelector>(root, "Character selector");
        scene.characterSelector.text = scene.characterText = MakeText(root, "Selected character");
        scene.audioPlayer = Make<ExampleMenuAudioPlayer>(root, "Menu audio");

        var menu = Make<Menu>(root, "Swipe menu");
        scene.menuButtons = menu.gameObject.AddComponent<MoveBetweenMenus>();
        scene.menuItems = new MenuItem[3];
        scene.menuTexts = new MeshRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            var item = scene.menuItems[i] = Make<MenuItem>(menu.gameObject, "Level " + (i + 1));
            // The colour shifts from green to red across the items: (0, 1, 0), then (0.5, 0.5, 0),
            // then (1, 0, 0).
            item.gameObject.AddComponent<MeshRenderer>().material.color = new Color(i / 2f, 1f - i / 2f, 0f);
            var title = Child(item.gameObject, "Title");
            // Titles read "Level 1" to "Level 3", taken from the item names.
            title.AddComponent<TextMesh>().text = item.gameObject.name;
            var show = title.AddComponent<ShowTextOnMenuCentred>();
            show.ownerMenu = item;
            // The title's MeshRenderer is kept so callers can list which titles are enabled.
            scene.menuTexts[i] = title.GetComponent<MeshRenderer>();
        }

        // The menu gets the same array the scene exposes, so indices match between the two.
        menu.menuItems = scene.menuItems;
        scene.starUpdater = Make<UpdateMenuItemOnClick>(root, "Stars");
        scene.starUpdater.debugText = scene.loadText = MakeText(root, "Load");
        // The star updater's title is the first item's TextMesh.
        scene.starUpdater.titleText = scene.menuItems[0].GetComponentInChildren<TextMesh>();
        scene.starUpdater.starSprite = Blank("Star");
        scene.starUpdater.starRenderers = scene.stars = new[] { Make<SpriteRenderer>(root, "Star 1"), Make<SpriteRenderer>(root, "Star 2"), Make<SpriteRenderer>(root, "Star 3") };
        scene.colourUpdater = Make<UpdateTextColourOnMenuClick>(root, "Menu colour");
        scene.colourUpdater.text = scene.colourText = MakeText(root, "Coloured text");
        root.SetActive(true);
        return scene;
    }
}
