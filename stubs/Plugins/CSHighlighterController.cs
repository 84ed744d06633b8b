// Stand-in for the highlight effect plug-in's controller: nothing is drawn; it keeps its colour
// and whether it is on.
using UnityEngine;

public class CSHighlighterController : MonoBehaviour
{
    public Color HighlightColor { get; private set; }
    public bool IsOn { get; private set; }

    public void ChangeColor(Color color)
    {
        HighlightColor = color;
    }

    public void Enabled(bool on)
    {
        IsOn = on;
    }
}
