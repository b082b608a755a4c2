// Small working replacement of 2D Toolkit, with only the members the scripts call. No art: sprites
// keep the name that was set, animators the clip they play, text meshes their text.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown, OnClick;

    internal void Press()
    {
        OnDown?.Invoke();
        OnClick?.Invoke();
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    static readonly List<string> spriteNames = new List<string>(); // the sprite collection: an id a name

    public Color color = new Color(1, 1, 1, 1);
    public string spriteName { get; private set; }

    public int spriteId
    {
        get => GetSpriteIdByName(spriteName);
        set => spriteName = spriteNames[value];
    }

    public int GetSpriteIdByName(string name)
    {
        if (!spriteNames.Contains(name))
            spriteNames.Add(name);
        return spriteNames.IndexOf(name);
    }

    public void SetSprite(string name) => spriteName = name;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clipName { get; private set; }
    public void Play(string name) => clipName = name;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}

public class tk2dCamera : MonoBehaviour
{
    public tk2dCameraResolutionOverride[] resolutionOverride;
}

public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { FitWidth, FitHeight }

    public AutoScaleMode autoScaleMode;
}
