using UnityEngine;

public class DieAnimEffect : MonoBehaviour {
    private bool _play;
    public AnimSprite AnimSprite;
    public float Duration = 2.5f;
    private Character _character;
    private bool _init;
    private float _timing;
    private EventDelegate.Callback _callback;
    private bool _awake;

    void Awake()
    {
        // Guarded so Init can run it before Unity does, while the body still runs only once.
        if (_awake)
        {
            return;
        }

        _awake = true;
    }

    public void Init(Character character)
    {
        if (_init)
        {
            return;
        }

        Awake();

        _character = character;

        _init = true;
    }

    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.U))
        {
            Play(null);
        }
        else if (Input.GetKeyDown(KeyCode.I))
        {
            PlayEnd();
        }
#endif

        if (_play)
        {
            _timing += Time.deltaTime;

            // After Duration seconds, 2.5 by default, the effect ends on its own.
            if (_timing >= Duration)
            {
                PlayEnd();
            }
        }
    }

    public void Play(EventDelegate.Callback callback = null)
    {
        float floorOffset = 0f;

        if (_character != null)
        {
            floorOffset = _character.FlyStartPosY;
        }
        else {
            // This fallback is used only when no character was given through Init.
            floorOffset = -1.5f;
        }
        foreach (var item in AnimSprite.Gravitys)
        {
            item.enabled = true;
            item.PlayLeftRight(floorOffset, _character != null && _character.Flipped);
        }

        foreach (var item in AnimSprite.dieHides)
        {
            item.SetActive(false);
        }

        if (_character != null)
        {
            _character.animator.enabled = false;
            _character.GetComponent<Rigidbody2D>().isKinematic = true;
        }

        // The fade to 0 starts after 1 s at rate 1.7. PlayEnd then restores full opacity whether
        // or not the fade has finished.
        AnimSprite.ChangeAlpha(0f, 1.7f, 1f);
        _callback = callback;
        _play = true;
    }

    public void ResetSprite()
    {
        foreach (var item in AnimSprite.dieHides)
        {
            item.SetActive(true);
        }

        AnimSprite.ResetColor();
        AnimSprite.ResetTransformPos();
    }

    public void PlayEnd()
    {
        _play = false;

        _timing = 0f;
        foreach (var item in AnimSprite.Gravitys)
        {
            item.enabled = false;
        }

        // The callback runs before ResetSprite, so it still sees the scattered, faded pose.
        if (_callback != null)
        {
            _callback();
        }

        //After End Reset the sprite
        ResetSprite();

        if (_character != null)
        {
            _character.animator.enabled = true;
        }
    }
}
