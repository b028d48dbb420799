/*
 * Shows this object and plays its level-completed text animation when Open is called.
 */
using UnityEngine;

public class LevelCompletedTextScript : MonoBehaviour {
    
    private Animator anim;
    
    private void Start ()
    {

    }

    public void Open()
    {
        gameObject.SetActive(true);
        anim = GetComponent<Animator>();
        anim.Play("GorevTamamlandiTextAnimation");
    }

    public void Close()
    {
    }
}
