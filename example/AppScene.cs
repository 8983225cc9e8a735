/*
 * Builds the app's whole scene in code. Build creates an inactive root, then each Build method
 * adds one screen's GameObjects and components and keeps the parts a caller reads or drives in
 * public fields. The root is activated last, so every component has its fields wired before Unity
 * wakes it. BuildServices runs first because later steps depend on what it makes: BuildLEDScreen
 * hands its deviceHolder to the LED controller, and the styled parts need the theme colours it
 * sets.
 */
using System.Collections.Generic;
using System.Linq;
using AwesomeCharts;
using Michsky.UI.ModernUIPack;
using QuavaVex.SimSportsDevices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The app's scene as the Unity scene would hold it: every screen's MonoBehaviours on their
/// GameObjects, with blank placeholder sprites for the art. Fields name what a user looks at.
/// </summary>
public class AppScene
{
    public GameObject root;
    public PedalDeviceHolder deviceHolder;
    public Camera renderCamera;
    public GameObject notification;
    public Text notificationText;
    public GameObject dialog;
    public Text dialogTitle;
    public Text dialogText;
    public Button dialogYes;
    public Button updateButton;
    public TextMeshProUGUI updateVersionText;
    public Image productImage;
    public Image productLEDImage;
    public Image productBackground;
    public Image productLogo;
    public GameObject forteModel;
    public GameObject showroomButton;
    /// <summary>
    /// Counts clicks on the showroom panel's calibration button, through the listener added in
    /// BuildProductGraphics; nothing in the scene resets it.
    /// </summary>
    public int calibrationScreenOpened;
    public GameObject ledPanel;
    public LEDColorPickerHSV ledPicker;
    public MeshRenderer ledRenderer;
    public MeshRenderer ledGlow;
    public Image ledGlowImage;
    public Toggle ledToggle;
    public ToggleButtonHandler ledToggleButton;
    public Slider[] curveSliders;
    public LineChart curveChart;
    public BarCalibrationVertical calibrationBar;
    public SliderHandler steppedSlider;
    public GameObject tooltipArea;
    public ToolTipInstantiator tooltipInstantiator;
    public GameObject modalWindow;
    public UIAnimation modalAnimation;
    public Image styledButtonImage;
    public Image styledImage;
    public Image styledSliderImage;
    public Text styledText;
    public TextMeshProUGUI styledTextMesh;
    public Image borderedBackground;
    public Text panelTitle;

    /// <summary>
    /// deviceFolder goes only to DeviceStartup, which scans it once a frame has passed and again
    /// every scanInterval seconds. The call order below is required: BuildServices must come before
    /// BuildLEDScreen, which reads deviceHolder, and activation must come last.
    /// </summary>
    public static AppScene Build(string deviceFolder)
    {
        var scene = new AppScene { root = new GameObject("App") };
        // While the root is inactive, no child's Awake runs, so fields set in the Build steps are
        // in place before any component first reads them.
        scene.root.SetActive(false);
        scene.BuildServices(deviceFolder);
        scene.BuildStyledParts();
        scene.BuildProductGraphics();
        scene.BuildLEDScreen();
        scene.BuildResponseCurve();
        scene.BuildCalibration();
        scene.BuildTooltip();
        scene.BuildModal();
        // Activating the root wakes every component in the tree at once, now that all references
        // are wired.
        scene.root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Pairs each UI graphic with a style-setter component that names a ColorStyleNames entry.
    /// ColorStyleUtil looks up colors[(int)style], so with the theme from BuildServices, Accent
    /// (index 2) gives the third colour and Background (index 3) the fourth.
    /// </summary>
    void BuildStyledParts()
    {
        var buttonStyle = Make<UIColorObjectSetGenericButtonSingle>(root, "Styled button");
        buttonStyle.colorButton = new ColorButton { colorStyleName = ColorStyleNames.Accent };
        var button = buttonStyle.gameObject.AddComponent<Button>();
        // ColorButton colours button.image, so without this Image the button would have nothing to
        // colour. The same Image is kept so its resulting colour can be read.
        styledButtonImage = button.image = buttonStyle.gameObject.AddComponent<Image>();
        styledImage = Make<Image>(root, "Styled image");
        styledImage.gameObject.AddComponent<UIColorObjectSetGenericImageSingle>().colorToSet = ColorStyleNames.Background;
        // A slider with a maximum of 1 and the default value of 0; MakeSlider gives it the Image
        // that ColorSlider colours through slider.image.
        var slider = MakeSlider(root, "Styled slider", 1);
        styledSliderImage = slider.image;
        slider.gameObject.AddComponent<UIColorObjectSetGenericSliderSingle>().ColorSlider = new ColorSlider { colorStyleName = ColorStyleNames.Primary };
        styledText = MakeText(root, "Styled text", "Pedals");
        styledText.gameObject.AddComponent<UIColorObjectSetGenericTextSingle>().colorToSet = ColorStyleNames.Text;
        styledTextMesh = Make<TextMeshProUGUI>(root, "Styled text mesh");
        styledTextMesh.gameObject.AddComponent<UIColorObjectSetGenericTextMeshSingle>().colorToSet = ColorStyleNames.Secondary;
        var panel = Child(root, "Bordered panel");
        borderedBackground = Make<Image>(panel, "Background");
        var border = Make<Image>(panel, "Border");
        // The background and the border each carry their own style, so one panel gets two colours
        // from a single ColorObject.
        panel.AddComponent<BackgroundWithBorders>().colorObject = new ColorObject
        {
            images = new[]
            {
                new ColorImage { image = borderedBackground, colorStyleName = ColorStyleNames.Background },
                new ColorImage { image = border, colorStyleName = ColorStyleNames.Border }
            }
        };
        // A second ColorObject colours the title text. panelTitle is assigned inside the
        // initializer, so the field and the ColorText point at the same Text.
        panel.AddComponent<UIColorObjectSetGeneric>().colorObject = new ColorObject
        {
            texts = new[] { new ColorText { text = panelTitle = MakeText(panel, "Title", "Settings"), colorStyleName = ColorStyleNames.Primary } }
        };
    }

    /// <summary>
    /// The theme comes first, as the app's script order has ColorStyleUtil wake before the parts
    /// it colours.
    /// </summary>
    void BuildServices(string deviceFolder)
    {
        // The Services child holds the app-wide components that the screens built later refer to.
        var services = Child(root, "Services");
        var styles = services.AddComponent<ColorStyleUtil>();
        // Exactly one colour per ColorStyleNames value, in enum order: Primary, Secondary, Accent,
        // Background, Border, Text. If the array were shorter, GetColorFromStyle would throw
        // IndexOutOfRangeException for the later styles.
        styles.colors = new[] { new Color(0.2f, 0.4f, 0.9f), new Color(0.5f, 0.5f, 0.5f), new Color(1f, 0.6f, 0f), new Color(0.1f, 0.1f, 0.1f), new Color(0.3f, 0.3f, 0.3f), Color.white };
        deviceHolder = services.AddComponent<PedalDeviceHolder>();
        renderCamera = Make<Camera>(services, "3D model camera");
        services.AddComponent<RTT3DCameraUtil>().renderCamera = renderCamera;
        // DeviceStartup starts the software update check in Start. Its Update rescans the folder
        // whenever its timer runs out, and the timer starts at zero, so the first Update scans at
        // once.
        services.AddComponent<DeviceStartup>().deviceFolder = deviceFolder;

        // The handler gets the notification and dialog objects. The same objects and texts are
        // also kept in fields so callers can read what it shows.
        var dialogs = services.AddComponent<DialogBoxHandler>();
        notification = Child(services, "Notification");
        dialogs.notificationObject = notification;
        dialogs.notificationText = notificationText = MakeText(notification, "Text");
        dialog = Child(services, "Dialog");
        dialogs.dialogObject = dialog;
        dialogs.dialogTitleText = dialogTitle = MakeText(dialog, "Title");
        dialogs.dialogText = dialogText = MakeText(dialog, "Text");
        dialogs.yesButton = dialogYes = MakeButton(dialog, "Yes");
        // The No button is wired into the handler but not kept in a field.
        dialogs.noButton = MakeButton(dialog, "No");

        var topBar = Make<SoftwareUpdateButtonStateHandler>(root, "Top bar");
        topBar.softwareUpdateButton = updateButton = MakeButton(topBar.gameObject, "Software update");
        // The version text is a child of the update button, so hiding the button also hides the
        // version text.
        topBar.TextUpdateVersionNumber = updateVersionText = Make<TextMeshProUGUI>(updateButton.gameObject, "Version");
        topBar.dialogTitle = Localized("Software update");
        topBar.dialogText = Localized("A new version is available. Download it now?");
    }

    void BuildProductGraphics()
    {
        var panel = Child(root, "Product graphics");
        productImage = Make<Image>(panel, "Product");
        productLEDImage = Make<Image>(panel, "Product LED");
        productBackground = Make<Image>(panel, "Background");
        productLogo = Make<Image>(panel, "Logo");
        // The 3D model starts inactive. Whether it ends up active shows which product graphics
        // path was taken.
        forteModel = Child(panel, "Forte 3D model");
        forteModel.AddComponent<MeshRenderer>();
        forteModel.SetActive(false);

        var graphics = panel.AddComponent<PanelProductGraphicsHandler>();
        graphics.pedalImageTargets = new ProductGraphicsImageTargets
        {
            productImages = new List<Image> { productImage },
            ProductLEDImages = new List<Image> { productLEDImage },
            productBackgroundImages = new List<Image> { productBackground },
            productLogoImages = new List<Image> { productLogo }
        };
        // Three entries. The first uses the 3D model, with a background and a logo but no sprites.
        // The other two come from PedalSprites, share a device class and differ in manufacturer.
        // The last has a null logo, so its useLogo is false.
        graphics.pedalProductGraphicsDataHandlers = new List<ProductGraphicsDataHandler>
        {
            new ProductGraphicsDataHandler { deviceClass = SimDeviceClass.Forte, deviceManufacturer = SimDeviceManufacturer.Calvelin, Use3DModel = true, ModelObject3D = forteModel, background = Blank("Forte background"), logo = Blank("Calvelin logo") },
            PedalSprites("Invicta", SimDeviceManufacturer.Calvelin, "Calvelin logo"),
            PedalSprites("Tellaza Invicta", SimDeviceManufacturer.Tellaza, null)
        };
        // The wheelbase targets are empty lists rather than null, so the handler has targets to
        // walk even though none are shown.
        graphics.wheelbaseImageTargets = new ProductGraphicsImageTargets
        {
            productImages = new List<Image>(),
            ProductLEDImages = new List<Image>(),
            productBackgroundImages = new List<Image>(),
            productLogoImages = new List<Image>()
        };
        graphics.wheelbaseProductGraphicsDataHandlers = new List<ProductGraphicsDataHandler>();

        var showroom = panel.AddComponent<ShowroomHandler>();
        showroom.showroomButton = showroomButton = MakeButton(panel, "Showroom").gameObject;
        showroom.calibrationButton = MakeButton(panel, "Calibration");
        // Each click increments calibrationScreenOpened, giving callers a count to check.
        showroom.calibrationButton.onClick.AddListener(() => calibrationScreenOpened++);
    }

    /// <summary>
    /// Derives every sprite name from name. For example, "X" gives "X", "X with clutch", "X LED",
    /// "X LED with clutch" and "X background". A null logo sets useLogo to false and leaves logo
    /// null; any other value sets both.
    /// </summary>
    static ProductGraphicsDataHandler PedalSprites(string name, SimDeviceManufacturer manufacturer, string logo)
    {
        return new ProductGraphicsDataHandler
        {
            deviceClass = SimDeviceClass.Invicta,
            deviceManufacturer = manufacturer,
            useLogo = logo != null,
            sprite = Blank(name),
            spriteWithExpansion = Blank(name + " with clutch"),
            LEDSprite = Blank(name + " LED"),
            LEDSpriteWithExpansion = Blank(name + " LED with clutch"),
            background = Blank(name + " background"),
            logo = logo == null ? null : Blank(logo)
        };
    }

    /// <summary>
    /// The LED screen is closed until the user opens it.
    /// </summary>
    void BuildLEDScreen()
    {
        ledPanel = Child(root, "LED screen");
        // The LED panel stays inactive until a caller activates it, so its components wake only
        // when the screen is opened.
        ledPanel.SetActive(false);
        ledPicker = Make<LEDColorPickerHSV>(ledPanel, "Colour picker");
        // The picker's object is the one that holds the picker itself.
        ledPicker.pickerObj = ledPicker.gameObject;
        ledPicker.pickerArea = Child(ledPicker.gameObject, "Area").transform as RectTransform;
        // The picker area is 200 by 200 units; the handle is placed within it.
        ledPicker.pickerArea.rect = new Rect(0, 0, 200, 200);
        ledPicker.pickerHandle = Child(ledPicker.gameObject, "Handle").transform as RectTransform;
        ledPicker.defaultColor = new Color(0f, 0.5f, 1f);

        ledToggle = Make<Toggle>(ledPanel, "LED toggle");
        ledToggleButton = ledToggle.gameObject.AddComponent<ToggleButtonHandler>();
        ledToggleButton.toggle = ledToggle;
        // Forwards every toggle change to SetButtonState, which is how the on/off labels and
        // graphics follow the toggle.
        ledToggle.onValueChanged.AddListener(ledToggleButton.SetButtonState);
        ledToggleButton.textOn = MakeText(ledToggle.gameObject, "On label");
        ledToggleButton.textOff = MakeText(ledToggle.gameObject, "Off label");
        ledToggleButton.textOnString = "LED on";
        ledToggleButton.textOffString = "LED off";
        ledToggleButton.toggleGraphicsOn = Child(ledToggle.gameObject, "On graphics");
        ledToggleButton.toggleGraphicsOff = Child(ledToggle.gameObject, "Off graphics");

        var controller = ledPanel.AddComponent<PedalLEDController>();
        controller.colorPickerHSV = ledPicker;
        // Brightness runs from 0 to 1 and starts at full, 1.
        controller.brightnessSlider = MakeSlider(ledPanel, "Brightness", 1, 1);
        controller.pedalLEDrenderer = new[] { ledRenderer = Make<MeshRenderer>(ledPanel, "LED") };
        controller.pedalLEDGlow = new[] { ledGlow = Make<MeshRenderer>(ledPanel, "LED glow") };
        // The glow material starts white at 0.4 alpha.
        ledGlow.sharedMaterial.color = new Color(1f, 1f, 1f, 0.4f);
        controller.pedalLEDGlowImages = new[] { ledGlowImage = Make<Image>(ledPanel, "LED glow image") };
        controller.LEDToggle = ledToggle;
        // This is the holder made in BuildServices, which must already have run or this would be
        // null.
        controller.deviceHolder = deviceHolder;
    }

    /// <summary>
    /// Six point sliders, each with a background, a fill and a handle area whose handle holds the
    /// value popup, as SliderPointYaxisValidater expects.
    /// </summary>
    void BuildResponseCurve()
    {
        var screen = Child(root, "Response curve");
        curveChart = Make<LineChart>(screen, "Throttle curve chart");
        var dataSet = new LineDataSet();
        // Six chart entries with values i × 20 for i from 0 to 5: 0, 20, 40, 60, 80 and 100.
        dataSet.Entries.AddRange(Enumerable.Range(0, 6).Select(i => new LineEntry { Value = i * 20 }));
        curveChart.GetChartData().DataSets.Add(dataSet);
        var points = Child(screen, "Points");
        curveSliders = new Slider[6];
        for (int i = 0; i < 6; i++)
        {
            // Each slider runs from 0 to 100 and starts at its chart entry's value. For example,
            // point 3 starts at 60.
            var slider = curveSliders[i] = MakeSlider(points, "Point " + i, 100, i * 20);
            Child(slider.gameObject, "Background");
            Child(slider.gameObject, "Fill");
            var handle = Child(Child(slider.gameObject, "Handle area"), "Handle");
            var popup = Child(handle, "Popup");
            MakeText(popup, "Value");
            // The value popup stays hidden until its handle is used.
            popup.SetActive(false);
            var validater = slider.gameObject.AddComponent<SliderPointYaxisValidater>();
            // The validater gets the chart object's name, not a reference, so renaming the chart
            // object breaks this link.
            validater.LineChartObjectName = curveChart.gameObject.name;
            // Index i ties this slider to chart entry i and, below, to response curve point i.
            validater.xAxis = i;
            var input = slider.gameObject.AddComponent<ResponseCurveInputSlider>();
            input.pedalPin = PedalPin.Throttle;
            input.curveIndex = i;
        }
    }

    void BuildCalibration()
    {
        var screen = Child(root, "Calibration");
        calibrationBar = Make<BarCalibrationVertical>(screen, "Brake bar");
        // Four sliders from 0 to 100. Max starts at 100 and the others at 0.
        calibrationBar.SliderMain = MakeSlider(screen, "Main", 100);
        calibrationBar.SliderTransparent = MakeSlider(screen, "Transparent", 100);
        calibrationBar.SliderInteractableMax = MakeSlider(screen, "Max", 100, 100);
        calibrationBar.SliderInteractableMin = MakeSlider(screen, "Min", 100);
        // The upper limits for the max and min handles, 95 and 40. Later, Program drags the
        // handles to 100 and 60 and prints what the bar kept.
        calibrationBar.SliderInteractableMaxMaxValue = 95;
        calibrationBar.SliderInteractableMinMaxValue = 40;

        steppedSlider = Make<SliderHandler>(screen, "Sensitivity");
        // Ten steps, starting at the top value of 10.
        steppedSlider.slider = MakeSlider(steppedSlider.gameObject, "Slider", 10, 10);
        steppedSlider.sliderArea = Child(steppedSlider.gameObject, "Area").transform as RectTransform;
        // The area is 300 by 20, placed at (400, 100).
        steppedSlider.sliderArea.rect = new Rect(0, 0, 300, 20);
        steppedSlider.sliderArea.position = new Vector3(400, 100, 0);
        // A prefab asset is active but not in the shown scene, so its copies are active.
        var prefabs = Child(null, "Prefab assets");
        // The inactive holder keeps the pip prefab out of the scene while leaving the prefab
        // itself active.
        prefabs.SetActive(false);
        steppedSlider.pipPrefab = Child(prefabs, "Pip");
        steppedSlider.pips = new List<GameObject>();
        steppedSlider.pipHolder = Child(steppedSlider.gameObject, "Pips");
        steppedSlider.fillUiGradient = Make<UIGradient>(steppedSlider.gameObject, "Fill");
        steppedSlider.fillUiGradientColorLeft = ColorStyleNames.Primary;
        steppedSlider.fillUiGradientColorRight = ColorStyleNames.Accent;
        // Five pips; the pips list starts empty and is filled from pipPrefab under pipHolder.
        steppedSlider.pipCount = 5;
    }

    void BuildTooltip()
    {
        var canvas = Child(root, "Tooltips");
        // The tooltip prefab has no parent, so it sits outside the app's tree. It is inactive
        // until copied.
        var prefab = Child(null, "Tooltip");
        prefab.SetActive(false);
        var handler = prefab.AddComponent<ToolTipHandler>();
        handler.toolTipRectTransform = prefab.transform as RectTransform;
        handler.toolTipText = MakeText(prefab, "Text");
        // An empty localized string; each instantiator supplies its own text.
        handler.toolTipLocalizedString = Localized("");
        canvas.AddComponent<ToolTipHolder>().toolTipPrefab = prefab;

        tooltipArea = Child(canvas, "Clutch help");
        tooltipInstantiator = tooltipArea.AddComponent<ToolTipInstantiator>();
        tooltipInstantiator.toolTipInstantiatorRect = tooltipArea.transform as RectTransform;
        tooltipInstantiator.toolTipInstantiatorImage = tooltipArea.AddComponent<Image>();
        tooltipInstantiator.toolTipLocalizedString = Localized("Plug the clutch in to calibrate it");
        // Cursor height of 20.
        tooltipInstantiator.cursorHeight = 20;
    }

    void BuildModal()
    {
        modalWindow = Child(root, "Modal window");
        // The Animator is added before UIAnimation, so it is already present when UIAnimation is
        // attached.
        modalWindow.AddComponent<Animator>();
        modalAnimation = modalWindow.AddComponent<UIAnimation>();
    }
}
