/*
 * Opens a modal window by activating this object and playing its animator's modal state from the
 * beginning; Start caches the Animator that openModalWindow uses, along with the first camera
 * found.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
    Animator anim;
    new Camera camera;
    
    void Start()
    {
        camera = FindObjectOfType<Camera>();
        anim = GetComponent<Animator>();
    }
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {}
    }

    public void openModalWindow()
    {
        gameObject.SetActive(true);      
        // Normalized time 0 on layer 0 restarts the animation even if it is already playing.
        anim.Play("Base Layer.UIModalWindow", 0, 0);
    }
    public void closeModalWindow()
    {}
}
