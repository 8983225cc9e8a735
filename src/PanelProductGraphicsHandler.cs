/*
 * A scene-wide singleton that sends a connected device's identity to the matching graphics
 * handler. When enabled, it gives each pedal and wheelbase handler its shared image lists and its
 * device type. Later, ActivateCurrentDevice uses the identifier to pick the pedal or wheelbase
 * list, hides the pedal 3D models, and tells the first handler whose class and manufacturer match
 * to redraw. The static methods all go through instance, so they need Awake to have run on a live
 * object. Other device types are accepted but change nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices;
using QuavaVex;

public class PanelProductGraphicsHandler : MonoBehaviour
{

    public ProductGraphicsImageTargets pedalImageTargets;
    public List<ProductGraphicsDataHandler> pedalProductGraphicsDataHandlers;
    public ProductGraphicsImageTargets wheelbaseImageTargets;
    public List<ProductGraphicsDataHandler> wheelbaseProductGraphicsDataHandlers;

    /// <summary>
    /// The first object to wake sets this; any later copy destroys its own GameObject, so the
    /// static methods keep acting on the first one's lists.
    /// </summary>
    static PanelProductGraphicsHandler _instance;

    public static PanelProductGraphicsHandler instance { get { return _instance; } }

    void Awake()
    {
        SingletonInstanceCheck();
    }
    void OnEnable()
    {
        // This runs on every enable, so handlers are bound again each time; all handlers of one
        // kind share the same image lists, which is why a redraw by one overwrites what another
        // set.
        SetupDataHandlers(pedalImageTargets, pedalProductGraphicsDataHandlers, SimDeviceType.Pedal);
        SetupDataHandlers(wheelbaseImageTargets, wheelbaseProductGraphicsDataHandlers, SimDeviceType.Wheelbase);
    }
    void SingletonInstanceCheck()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            _instance = this;
        }
    }

    void SetupDataHandlers(ProductGraphicsImageTargets imageTargets, List<ProductGraphicsDataHandler> dataHandlers, SimDeviceType deviceType)
    {
        foreach (var handler in dataHandlers)
        {
            handler.SetImageLists(imageTargets.productImages, imageTargets.ProductLEDImages, imageTargets.productBackgroundImages, imageTargets.productLogoImages);
            handler.SetDeviceType(deviceType);
        }
    }

    /// <summary>
    /// A linear scan: the first handler that matches both class and manufacturer wins, so later
    /// duplicates are never used. The expansion state is stored without a redraw because
    /// UpdateGraphicsToFitHandler runs right after, which avoids drawing twice.
    /// </summary>
    static void UpdateProductGraphicsToFitDevice(SimDeviceClass deviceClass, SimDeviceManufacturer deviceManufacturer, List<ProductGraphicsDataHandler> dataHandler, bool deviceExpansionEnabled = false)
    {
        DisableAllRenderers();
        foreach (var graphicsHandler in dataHandler)
        {
            if (graphicsHandler.deviceClass == deviceClass && graphicsHandler.deviceManufacturer == deviceManufacturer)
            {
                graphicsHandler.SetExpansionState(deviceExpansionEnabled,false);
                graphicsHandler.UpdateGraphicsToFitHandler();
                return;
            }
        }

        // Reached only when no handler matched; the pedal 3D models have already been turned off,
        // so none stays visible.
        Debug.LogWarning("Couldn't find graphics data handler fitting current device. This needs to be set up in the ProductGraphicsHandler in the editor.");


    }
    /// <summary>
    /// Turns off only the pedal handlers' 3D models, even when a wheelbase is being activated;
    /// handlers that use flat images are skipped.
    /// </summary>
    static void DisableAllRenderers()
    {
        foreach (var graphicsHandler in instance.pedalProductGraphicsDataHandlers)
        {
            if (graphicsHandler.Use3DModel)
            {
                if(graphicsHandler.ModelObject3D != null)
                {

                graphicsHandler.ModelObject3D.SetActive(false);
                }
                else{
                    Debug.LogWarning("Gameobject in ProductGraphicsHandler was null. Skipping");
                }
                          
            }
        }
    }

    public static void ActivateCurrentDevice(SimSportsDeviceIdentifier identifier, bool deviceExpansionEnabled = false)
    {
        switch (identifier.deviceType)
        {
            case SimDeviceType.Pedal:
                UpdateProductGraphicsToFitDevice(identifier.deviceClass, identifier.deviceManufacturer, instance.pedalProductGraphicsDataHandlers, deviceExpansionEnabled);
                break;
            case SimDeviceType.Wheelbase:
                // The expansion flag is not passed here, so wheelbases always redraw with
                // expansion off.
                UpdateProductGraphicsToFitDevice(identifier.deviceClass, identifier.deviceManufacturer, instance.wheelbaseProductGraphicsDataHandlers);
                break;
            // These device types have no graphics lists, so whatever is currently shown stays as
            // it is.
            case SimDeviceType.SteeringWheel:
                break;
            case SimDeviceType.Display:
                break;
            case SimDeviceType.Handbrake:
                break;
            case SimDeviceType.ButtonBox:
                break;
            case SimDeviceType.GearShifter:
                break;
            case SimDeviceType.MotionRig:
                break;
        }
    }

}
