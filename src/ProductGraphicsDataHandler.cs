/*
 * A serializable graphics entry for one device that decides how a product is shown: either a 3D
 * model with the flat product images hidden, or sprites chosen by expansion state. The panel
 * handler injects its image lists and device type before any redraw, and
 * UpdateGraphicsToFitHandler reads those lists without null checks on the lists themselves. For
 * pedals, choosing the 3D model switches the showroom on, and choosing sprites switches it off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using QuavaVex.SimSportsDevices;

[System.Serializable]
public class ProductGraphicsDataHandler
{
    /// <summary>
    /// Unlike the public fields, this is not serialized; it keeps the enum's default value until
    /// SetDeviceType is called.
    /// </summary>
    SimDeviceType deviceType;
    public SimDeviceClass deviceClass;
    public SimDeviceManufacturer deviceManufacturer;
    public bool Use3DModel = false;
    public bool useLogo = true;
    public GameObject ModelObject3D;
    public Sprite sprite;
    public Sprite spriteWithExpansion;
    public Sprite LEDSprite;
    public Sprite LEDSpriteWithExpansion;
    public Sprite background;
    public Sprite logo;

    List<Image> deviceImages;
    List<Image> deviceLEDImages;
    List<Image> backgroundImages;
    List<Image> logoImages;

    /// <summary>
    /// Read only by UpdateGraphicsToFitHandler and changed only through SetExpansionState.
    /// </summary>
    bool expansionEnabled = false;

    public void UpdateGraphicsToFitHandler()
    {
        if (Use3DModel)
        {
            // Returns before any image, logo or background is touched, so a misconfigured entry
            // leaves the previous graphics on screen.
            if (ModelObject3D == null)
            {
                Debug.LogError("3D model is null in ProductGraphicsDataHandler while trying to use a 3D Model. This is not allowed.");
                return;
            }
            Set3DModelState(true);
            // Device and LED images are hidden, but the logo and background below are still set,
            // so they show behind the model.
            DisableImageList(deviceImages);
            DisableImageList(deviceLEDImages);

            if (deviceType == SimDeviceType.Pedal)
            {
                ShowroomHandler.SetShowroomState(true);
            }
        }
        else
        {
            Set3DModelState(false);

            if (expansionEnabled)
            {
                SetSpriteInImageList(deviceImages, spriteWithExpansion);
                SetSpriteInImageList(deviceLEDImages, LEDSpriteWithExpansion);
            }
            else
            {
                SetSpriteInImageList(deviceImages, sprite);
                SetSpriteInImageList(deviceLEDImages, LEDSprite);
            }

            if (deviceType == SimDeviceType.Pedal)
            {
                ShowroomHandler.SetShowroomState(false);
            }
        }

        if (useLogo)
        {
            SetSpriteInImageList(logoImages, logo);
        }
        else
        {
            DisableImageList(logoImages);
        }

        // The background is set on every path that gets this far, including when a 3D model is
        // used.
        SetSpriteInImageList(backgroundImages, background);
    }

    void SetSpriteInImageList(List<Image> images, Sprite spr)
    {
        foreach (var image in images)
        {
            // A null slot is skipped so the remaining images still update; the sprite itself is
            // not checked and is assigned as it is.
            if (image == null)
            {
                Debug.LogError("Image or sprite is null in ProductGraphicsDataHandler. This is not allowed.");
                continue;
            }
            image.gameObject.SetActive(true);
            image.sprite = spr;
        }
    }
    void DisableImageList(List<Image> images)
    {
        foreach (var image in images)
        {
            image.gameObject.SetActive(false);
        }
    }

    void Set3DModelState(bool state)
    {
        if(ModelObject3D != null){
        ModelObject3D.SetActive(state);
        }
        // This is called on every state change, even when the model is null.
        RTT3DCameraUtil.instance.HandleRender1Frame();
    }

    public void SetImageLists(List<Image> deviceImg, List<Image> deviceImgLED, List<Image> backgroundImg, List<Image> logoImg)
    {
        deviceImages = deviceImg;
        deviceLEDImages = deviceImgLED;
        backgroundImages = backgroundImg;
        logoImages = logoImg;
    }
    public void SetDeviceType(SimDeviceType type)
    {
        deviceType = type;
    }
    /// <summary>
    /// Pass false when a redraw follows anyway, as the panel handler does.
    /// </summary>
    public void SetExpansionState(bool state, bool updateGraphics = true)
    {
        expansionEnabled = state;
        if(updateGraphics)
        {
            UpdateGraphicsToFitHandler();
        }
    }
}
