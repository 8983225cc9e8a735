/*
 * Groups the four image lists that every graphics handler of one device kind draws into.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class ProductGraphicsImageTargets
{
    public List<Image> productImages;
    public List<Image> ProductLEDImages;
    public List<Image> productBackgroundImages;
    public List<Image> productLogoImages;
}
