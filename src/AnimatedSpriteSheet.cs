/*
 * Plays a sprite-sheet animation by stepping the main texture's offset across a grid of tiles on
 * the object's renderer. ChangeAnimation picks the entry whose materialName appears in the current
 * material's name, sets the texture scale to one tile and rewinds to the top-left tile. Update
 * then moves one tile each time the time-based frame index changes, left to right and then down a
 * row. At the last tile it either wraps to the first or, with reverse set, runs back toward the
 * start.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedSprite {
    public string materialName;
    public int uvTileX = 1;
    public int uvTileY = 1;
    public int fps = 10;
    public Vector3 scaleChange;
    public bool reverse;
}

public class AnimatedSpriteSheet : MonoBehaviour {

    public AnimatedSprite[] animations;

    /// <summary>
    /// Frame index shown last; Update compares against it so the tile advances only when the
    /// time-based index changes.
    /// </summary>
    private int lastIndex = -1;
    private AnimatedSprite currentAnimation;
    private Vector2 size;

    /// <summary>
    /// Zero-based column of the next tile to show.
    /// </summary>
    private float currentX = 0;
    /// <summary>
    /// One-based row of the next tile, counted from the top of the texture.
    /// </summary>
    private float currentY = 1;

    private bool playForward = true;

    void Start() {
        ChangeAnimation();
    }

    public void OnViewChange() {
        ChangeAnimation();
    }

    public void ChangeAnimation() {

        if (animations.Length == 0) return;

        // Falls back to the first entry when nothing matches; an empty materialName matches any
        // material, since every string contains the empty string.
        currentAnimation = animations[0];
        foreach(AnimatedSprite animation in animations) {
            if (GetComponent<Renderer>().material.name.Contains(animation.materialName)) {
                currentAnimation = animation;
                break;
            }
        }

        // For 4 columns and 2 rows the scale is (0.25, 0.5), so exactly one tile fills the mesh.
        size = new Vector2 (1f / currentAnimation.uvTileX, 1f / currentAnimation.uvTileY);
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
        
        lastIndex = -1;
        playForward = true;
        currentX = 0;
        currentY = 1;
        // A zero vector means leave the current scale alone.
        if (currentAnimation.scaleChange != Vector3.zero) {
            transform.localScale = currentAnimation.scaleChange;
        }
    }

    void Update() {
        if (currentAnimation == null) return;
        // The index only detects a frame change; the tile itself comes from currentX and currentY,
        // so one step is taken per change even if several frames were skipped.
        int index = (int)(Time.timeSinceLevelLoad * currentAnimation.fps) % (currentAnimation.uvTileX * currentAnimation.uvTileY);
        if (index != lastIndex)
        {
            // Offsets are measured from the bottom, so row 1 of 2 gives y = 1 - 0.5 = 0.5, the top
            // half.
            Vector2 offset = new Vector2(currentX * size.x, 1f - size.y * currentY);
            GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
            if (playForward) {
                currentX++;
                // Float division equals 1 exactly when currentX has reached uvTileX, one past the
                // last column.
                if (currentX / currentAnimation.uvTileX == 1) {
                    if (currentY / currentAnimation.uvTileY == 1) {
                        if (currentAnimation.reverse == false) {
                            currentY = 1;
                            currentX = 0;
                        } else {
                            // From column uvTileX it steps back to uvTileX - 2, so the last tile
                            // isn't shown twice.
                            currentX -= 2;
                            playForward = false;
                        }
                    } else {
                        currentX = 0;
                        if (currentAnimation.uvTileY != 1) currentY++;
                    }
                }
            } else {
                currentX--;
                if (currentX < 0) {
                    if (currentY == 1) {
                        // Back at the top row, play resumes forward from column 1, skipping a
                        // repeat of column 0.
                        currentX = 1;
                        playForward = true;
                    } else {
                        currentX = currentAnimation.uvTileX - 1; 
                        if (currentAnimation.uvTileY != 1) currentY--;
                    }
                }
            }

            lastIndex = index;
        }
    }

}
