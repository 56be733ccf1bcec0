// Stand-in for 2D Toolkit (tk2d) sprites: sprites and clipped sprites keep their sprite name, colour and clip rect; nothing is drawn.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    private string spriteName = "";
    private Color _color = Color.white;

    /// <summary>Name of the sprite shown (set by the scene or by SetSprite).</summary>
    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>Switches to the sprite of that name; there is no collection to check it against.</summary>
    public bool SetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("tk2dBaseSprite.SetSprite: empty sprite name on " + gameObject.name);
            return false;
        }
        spriteName = name;
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    private Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>The visible part of the sprite in 0..1 sprite space (x, y, width, height).</summary>
    public Rect ClipRect
    {
        get { return _clipRect; }
        set { _clipRect = value; }
    }
}
