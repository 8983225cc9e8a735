/*
 * Keeps the selected pedal's LED colour, an HSV colour picker, the pedal's 3D model and glow UI,
 * and the saved PlayerPrefs colour in step. OnEnable takes the pedal from deviceHolder and seeds
 * the picker from the pedal's own colour, else from the saved hue, saturation and value, else from
 * the picker's default. Update then watches the picker each frame. When its colour changes, Update
 * sends it to the pedal's LED service, starts the holder's save coroutine, recolours the model and
 * glow, renders one frame and saves the colour as HSV.
 */
using QuavaVex.SimSportsDevices.Devices.Pedals;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PedalLEDController : MonoBehaviour
{
    #region Public Member Variables
    public LEDColorPickerHSV colorPickerHSV;
    public Slider brightnessSlider;
    public Color pickedColor;
    public Color pedalColorFromHSV;

    public Color playerPrefColor;

    public MeshRenderer[] pedalLEDrenderer;
    public MeshRenderer[] pedalLEDGlow;

    public Image[] pedalLEDGlowImages;

    public Toggle LEDToggle;
    #endregion

    #region Private Member Variables
    /// <summary>
    /// Set in OnEnable; while it is null, Update sends and saves nothing.
    /// </summary>
    private SimSportsPedal _pedalsInvicta;

    public float h;
    public float s;
    public float v;
    #endregion

    #region Public Methods
    public PedalDeviceHolder deviceHolder;
    private bool firstUpdate;

    public void OnEnable()
    {
        _pedalsInvicta = deviceHolder.selectedPedalInvicta;

        // With no pedal, or with the LEDs switched off, the picker is hidden and no colour is
        // loaded.
        if (_pedalsInvicta == null || LEDToggle.isOn == false)
        {
            colorPickerHSV.pickerObj.SetActive(false);
            return;
        }

        if (!colorPickerHSV.pickerObj.activeInHierarchy)
            colorPickerHSV.pickerObj.SetActive(true);

        UnityEngine.Color brightness_compensated_color = ConvertSystemColorToUnityColor(_pedalsInvicta.RGB);

        // The pedal's own colour takes priority; black counts as no colour and falls through to
        // the saved PlayerPrefs values.
        if(brightness_compensated_color != UnityEngine.Color.black)
        {
            float H, S, V;
            // The picker receives H, S and V packed into a Color's r, g and b fields, not an RGB
            // colour.
            Color.RGBToHSV(brightness_compensated_color, out H, out S, out V);
            pedalColorFromHSV = Color.HSVToRGB(H, S, V);
            colorPickerHSV.SetColorAndPickerPositionFromHSV(new Color(H, S, V));
            return;
        }

        // Missing keys read as 0, which gives black and so leads to the default colour below.
        h = PlayerPrefs.GetFloat("InvictaPedalLEDHue", 0f);
        s = PlayerPrefs.GetFloat("InvictaPedalLEDSaturation", 0f);
        v = PlayerPrefs.GetFloat("InvictaPedalLEDValue", 0f);

        playerPrefColor = UnityEngine.Color.HSVToRGB(h, s, v);

        if (playerPrefColor != UnityEngine.Color.black)
        {
            colorPickerHSV.SetColorAndPickerPositionFromHSV(new Color(h, s, v));
            return;
        }
        colorPickerHSV.SetDefaultColor();
    }
    #endregion

    #region Private Methods
    public Color lastColor = Color.black;

    void Update()
    {
        pickedColor = colorPickerHSV.colorRGB;

        // Sends only on a change, skipping the frame when the picker matches the last sent colour
        // or what the pedal already reports.
        if (_pedalsInvicta != null && pickedColor != lastColor && pickedColor != ConvertSystemColorToUnityColor(_pedalsInvicta.RGB))
        {
            lastColor = pickedColor;

            if (_pedalsInvicta != null)
            {
                _pedalsInvicta.LedService.SetRGB(ConvertUnityColorToSystemColor(pickedColor));
                deviceHolder.StartSaveCoroutine();

                SetColorOn3DModelAndUI(new Color(pickedColor.r, pickedColor.g, pickedColor.b, lastColor.a));

                StartCoroutine(RTT3DCameraUtil.Render1Frame());

                // Black with the LEDs switched off is not saved, so the last HSV in PlayerPrefs
                // survives switching off.
                if (pickedColor == Color.black && LEDToggle.isOn == false)
                {
                    return;
                }

                float H, S, V;
                Color.RGBToHSV(pickedColor, out H, out S, out V);

                PlayerPrefs.SetFloat("InvictaPedalLEDHue", H);
                PlayerPrefs.SetFloat("InvictaPedalLEDSaturation", S);
                PlayerPrefs.SetFloat("InvictaPedalLEDValue", V);
                PlayerPrefs.Save();
            }
        }
    }

    public static System.Drawing.Color ConvertUnityColorToSystemColor(Color unityColor)
    {
        // Channels are truncated, not rounded. For example, r 0.5 gives 127.5 and then 127, so
        // converting back yields 127/255 ≈ 0.498 rather than 0.5.
        return System.Drawing.Color.FromArgb((byte)(unityColor.a * 255), (byte)(unityColor.r * 255), (byte)(unityColor.g * 255), (byte)(unityColor.b * 255));
    }

    public static UnityEngine.Color ConvertSystemColorToUnityColor(System.Drawing.Color systemColor)
    {
        // Divides each byte by 255, so 255 maps to 1 and 0 maps to 0.
        return new Color(systemColor.R / 255f, systemColor.G / 255f, systemColor.B / 255f, systemColor.A / 255f);
    }

    public void SetColorOn3DModelAndUI(Color color)
    {
        // Also overwrites pickedColor, which Update refreshes from the picker on the next frame.
        pickedColor = color;

        foreach (MeshRenderer renderer in pedalLEDrenderer)
        {
            // Reading .material gives each renderer its own material instance, so shared materials
            // are not recoloured.
            renderer.material.color = color;
            renderer.material.SetColor("_EmissionColor", color);
        }

        foreach (MeshRenderer renderer in pedalLEDGlow)
        {
            // Glow meshes keep their current alpha; only their RGB and emission change.
            renderer.material.color = new Color(color.r, color.g, color.b, renderer.material.color.a);
            renderer.material.SetColor("_EmissionColor", color);
        }

        foreach(Image glowImages in pedalLEDGlowImages)
        {
            glowImages.color = color;
            glowImages.material.SetColor("_Tint", color);
        }
    }
    #endregion
}
