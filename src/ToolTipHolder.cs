/*
 * Creates one tooltip from a prefab at Start, parents it under this object, hides it, and exposes
 * it and its handler through static getters. The statics hold the most recently started holder's
 * tooltip. Both getters return null before any Start has run, which the instantiator checks for.
 */
using UnityEngine;

public class ToolTipHolder : MonoBehaviour
{
    static ToolTipHandler toolTipHandler;
    public GameObject toolTipPrefab;

    static GameObject toolTipPrefabInstance;

    void Start()
    {
        InstantiateTooltip();
    }

    public static ToolTipHandler GetToolTipHandler()
    {
        return toolTipHandler;
    }

    public static GameObject GetToolTipInstance()
    {
        return toolTipPrefabInstance;
    }

    void InstantiateTooltip()
    {
        toolTipPrefabInstance = Instantiate(toolTipPrefab);
        toolTipPrefabInstance.transform.SetParent(transform);
        toolTipHandler = toolTipPrefabInstance.GetComponent<ToolTipHandler>();
        toolTipPrefabInstance.SetActive(false);
    }

    public static void HideTooltip()
    {
        toolTipPrefabInstance.SetActive(false);
    }
}
