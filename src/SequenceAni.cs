/*
 * Frame-by-frame sprite animation for either a UI Image or a SpriteRenderer, chosen by
 * sequenceAniType. Each time the object is enabled, a coroutine steps through the sprites. When
 * loop is set, it pauses and then starts itself again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class SequenceAni : MonoBehaviour
{
    public bool loop;
    public float loopInterval;
    public float interval;
    public Sprite[] sprite;
    public Image image;
    public SpriteRenderer spriteRenderer;
    public SequenceAniType sequenceAniType;
    void OnEnable()
    {
        // Unity stops coroutines when the object is deactivated, so each enable starts a fresh run
        // from the first frame.
        StartCoroutine(Ani());
    }
    IEnumerator Ani()
    {
        switch (sequenceAniType)
        {
            case SequenceAniType.Image:
                {
                    image.sprite = null;
                    for (int i = 0; i < sprite.Length; i++)
                    {
                        image.sprite = sprite[i];
                        // A run takes sprite.Length × interval seconds; 8 frames at 0.1 take 0.8
                        // seconds. The last frame stays shown through loopInterval.
                        yield return new WaitForSeconds(interval);
                    }
                    break;
                }
            case SequenceAniType.Sprite:
                {
                    spriteRenderer.sprite = null;
                    for (int i = 0; i < sprite.Length; i++)
                    {
                        spriteRenderer.sprite = sprite[i];
                        yield return new WaitForSeconds(interval);
                    }
                    break;
                }
        }

        if (loop)
        {
            yield return new WaitForSeconds(loopInterval);
            // Starts a new coroutine and lets this one end, so only one run per enable is active
            // at a time.
            StartCoroutine(Ani());
        }
    }
    public enum SequenceAniType
    {
        Image,
        Sprite
    }
}
