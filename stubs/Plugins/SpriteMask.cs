// A small replacement of the SpriteMask plug-in: it keeps the masked area and the mask materials;
// nothing is drawn.
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
    public Rect maskSize;
    public Material[] maskMaterials = new Material[1];
}
