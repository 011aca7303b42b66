/*
 * Copies the player's sprite and horizontal flip onto this object's SpriteRenderer every frame,
 * writing each property only when it differs. The player's renderer is found by tag once at start.
 */
using UnityEngine;

public class SpriteRenderImageParent : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;
    private SpriteRenderer spriteRenderPlayer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (spriteRenderer.flipX != spriteRenderPlayer.flipX)
            spriteRenderer.flipX = spriteRenderPlayer.flipX;

        if (spriteRenderer.sprite != spriteRenderPlayer.sprite)
            spriteRenderer.sprite = spriteRenderPlayer.sprite;
    }

}
