/*
 * Frame animation that swaps sprites on an Image or, when none exists, a SpriteRenderer, spreading
 * animTime evenly over the frames. It plays on enable when isAutoPlay is set, wraps when isLoop is
 * set, and otherwise stops after the last frame and invokes endEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ImageAnimtion : MonoBehaviour
{
    public Sprite[] sprites;
    public float animTime = 1;
    public UnityEvent endEvent;
    public bool isAutoPlay;
    public bool isLoop;
    public bool randomStart;
    Image image;
    SpriteRenderer sr;

    int index;
    bool isPlay;
    float timer;

    void Awake()
    {
        image = GetComponent<Image>();
        // The SpriteRenderer is looked up only when no Image exists; SetSprite writes to whichever
        // was found.
        if(!image)
            sr = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        if(isAutoPlay)
        {
            Play();
        }
    }

    void Update()
    {
        if(isPlay)
        {
            if (timer <= Time.time)
            {
                // The next deadline grows from the previous one, not from Time.time, so a late
                // frame is caught up on later updates; animTime 1 with 4 sprites gives 0.25s per
                // frame.
                timer += (animTime / sprites.Length);
                SetSprite(sprites[index++]);
                if(index >= sprites.Length)
                {
                    // Without looping, a random start shows only the frames from that point to the
                    // end before stopping.
                    if (isLoop)
                    {
                        index = 0;
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
        }
    }

    void SetSprite (Sprite sprite)
    {
        if(image)
        {
            image.sprite = sprite;
        }
        if (sr)
        {
            sr.sprite = sprite;
        }
    }

    public void Play()
    {
        // Fewer than two sprites leave nothing to animate, so Play does nothing.
        if(sprites == null || sprites.Length < 2)
        {
            return;
        }
        if(randomStart)
        {
            index = Random.Range(0, sprites.Length);
        }
        else
        {
            index = 0;
        }
        
        isPlay = true;
        timer = Time.time;
        // Deadline equals now, so this immediate Update shows the first frame without waiting a
        // frame.
        Update();
    }

    public void Stop()
    {
        index = 0;
        isPlay = false;
        endEvent.Invoke();
    }
}
