// A small working replacement of the RenderTexturePainter plug-in: it paints for real into a
// Texture2D of canvasWidth x canvasHeight pixels laid over its own object (100 pixels a world unit).
// A stroke stamps round pens of penTex's width times brushScale, spaced by drawLerpDamp times the pen
// size from the last stamp, whatever the pointer's speed; isErase clears instead; paint lands only
// where maskTexture is not transparent.
using UnityEngine;

public class RenderTexturePainter : MonoBehaviour
{
    public enum PaintType { DrawLine, Scribble }

    public PaintType paintType;
    public bool isErase;
    public Color penColor = Color.white;
    public float brushScale = 1;
    public float drawLerpDamp = 0.02f;
    public Texture penTex;
    public Texture maskTexture;
    public int canvasWidth = 256;
    public int canvasHeight = 256;

    public Texture2D canvasTexture { get; private set; }

    bool drawing;
    Vector2 last;

    public void Init()
    {
        canvasTexture = new Texture2D(canvasWidth, canvasHeight);
    }

    public void Drawing(Vector3 screenPos)
    {
        Vector2 p = ToCanvas(screenPos);
        if (!drawing)
        {
            drawing = true;
            Stamp(last = p);
            return;
        }
        float step = Mathf.Max(1, PenSize * drawLerpDamp);
        Vector2 from = last;
        float distance = Vector2.Distance(from, p);
        for (float d = step; d <= distance; d += step) Stamp(last = Vector2.Lerp(from, p, d / distance));
    }

    public void ClickDraw(Vector3 screenPos, Camera camera, Texture pen, float scale)
    {
        float kept = brushScale;
        brushScale = scale;
        Stamp(ToCanvas(screenPos));
        brushScale = kept;
    }

    public void EndDraw() { drawing = false; }

    float PenSize { get { return (penTex == null ? 32 : penTex.width) * brushScale; } }

    Vector2 ToCanvas(Vector3 screenPos)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
        Vector3 local = transform.InverseTransformPoint(world);
        return new Vector2(local.x * 100 + canvasWidth / 2f, local.y * 100 + canvasHeight / 2f);
    }

    void Stamp(Vector2 center)
    {
        if (canvasTexture == null) return;
        Texture2D mask = maskTexture as Texture2D;
        float r = PenSize / 2;
        for (int y = (int)(center.y - r); y <= (int)(center.y + r); y++)
        {
            for (int x = (int)(center.x - r); x <= (int)(center.x + r); x++)
            {
                if (x < 0 || y < 0 || x >= canvasWidth || y >= canvasHeight) continue;
                if (Vector2.Distance(new Vector2(x, y), center) > r) continue;
                if (mask != null && mask.GetPixel(x * mask.width / canvasWidth, y * mask.height / canvasHeight).a <= 0) continue;
                canvasTexture.SetPixel(x, y, isErase ? Color.clear : penColor);
            }
        }
    }
}
