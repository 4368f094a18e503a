/*
 * Draws a translucent overlay of nested screen-edge bands with immediate-mode GUI: red over the
 * outer 5% of each side and yellow over the next 5%, sized from the main camera's pixel rect and
 * tinted with alpha.
 */
using UnityEngine;

public class LetterManager : MonoBehaviour
{
    private Texture2D _blank;
    public float alpha = 0.15f;

    void OnDestroy()
    {
        if (_blank)
        {
            DestroyImmediate(_blank);
            _blank = null;
        }
    }

    void OnGUI()
    {
        // One 1x1 white texture is created lazily and tinted by GUI.color for both colours; it is
        // kept out of the saved scene and freed in OnDestroy.
        if (_blank == null)
        {
            _blank = new Texture2D(1, 1);
            _blank.SetPixel(0, 0, Color.white);
            _blank.Apply();
            _blank.hideFlags = HideFlags.HideAndDontSave;
        }
        float screenWidth = Camera.main.pixelWidth;
        float screenHeight = Camera.main.pixelHeight;

        float horizontalRatio = 0.05f; // Allow 5% of screen to be cut off horizontally
        float hm = screenWidth * horizontalRatio;

        float verticalRatio = 0.05f; // Allow 5% of screen to be cut off vertically
        float vm = screenHeight * verticalRatio;

        // Safe Zone 5%
        GUI.color = new Color(1, 0, 0, alpha);
        // On 1920x1080, hm is 96 and vm 54: full-width strips 54 high at top and bottom, and side
        // strips over the 972 pixels between.
        GUI.DrawTexture(new Rect(0, 0, screenWidth, vm), _blank);
        GUI.DrawTexture(new Rect(0, screenHeight - vm, screenWidth, vm), _blank);
        GUI.DrawTexture(new Rect(0, vm, hm, screenHeight - vm * 2), _blank);
        GUI.DrawTexture(new Rect(screenWidth - hm, vm, hm, screenHeight - vm * 2), _blank);

        // Safe Zone 10%
        GUI.color = new Color(1, 1, 0, alpha);
        GUI.DrawTexture(new Rect(hm, vm, screenWidth - hm * 2, vm), _blank);
        GUI.DrawTexture(new Rect(hm, screenHeight - vm * 2, screenWidth - hm * 2, vm), _blank);
        GUI.DrawTexture(new Rect(hm, vm * 2, hm, screenHeight - vm * 4), _blank);
        GUI.DrawTexture(new Rect(screenWidth - hm * 2, vm * 2, hm, screenHeight - vm * 4), _blank);
    }
}
