/*
 * Cycles the renderer material's main texture through sprites every half second by rescheduling
 * itself with Invoke. After the last texture it wraps back to the first.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour {

    public Texture[] sprites;

    private Material thisMaterial;
    private int i = 0;

    private void Start() {
        thisMaterial = GetComponent<Renderer>().material;
        Invoke("animSprite", 0.5f);
    }

    private void animSprite() {
        thisMaterial.mainTexture = sprites[i++];

        if (i == sprites.Length)
            i = 0;

        Invoke("animSprite", 0.5f);
    }
}
