// Stand-in for 2D Toolkit (tk2d) text meshes: keep the text and colour; Commit marks them shown, nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    private string _text = "";
    private Color _color = Color.white;
    private string committedText = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>The text as last committed (what the mesh would show).</summary>
    public string CommittedText
    {
        get { return committedText; }
    }

    public void Commit()
    {
        committedText = _text;
    }
}
