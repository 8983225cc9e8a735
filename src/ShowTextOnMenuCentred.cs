/*
 * Shows this object's MeshRenderer only while the Menu singleton reports ownerMenu as centred,
 * rechecking every frame.
 */
using UnityEngine;
using SwipeMenu;

[RequireComponent(typeof(MeshRenderer))]
public class ShowTextOnMenuCentred : MonoBehaviour
{
    public MenuItem ownerMenu;

    private MeshRenderer _text;

    private void Start()
    {
        _text = GetComponent<MeshRenderer>();
    }

    private void Update()
    {
        if(Menu.instance.MenuCentred(ownerMenu))
            _text.enabled = true;
        else
            _text.enabled = false;
    }
}
