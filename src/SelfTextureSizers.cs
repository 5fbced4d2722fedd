/*
 * Sizes this object's GUITexture once, at Start, to sizeS. sizeS is given in an 800 by 1280
 * reference layout and scaled by the screen's ratio to it on each axis.
 */
using UnityEngine;

public class SelfTextureSizers : MonoBehaviour
{

    private float buildTexPageWidth = 800.0f;
    private float buildTexPageHeight = 1280.0f;
    private GUITexture ThisTexture;
    public Vector2 sizeS;

    // Use this for initialization
    void Start()
    {
        ThisTexture = GetComponent<GUITexture>();
        GuiTextureSizer(ThisTexture, sizeS.x, sizeS.y);
    }

    // Update is called once per frame
    void Update()
    {

    }








    void GuiTextureSizer(GUITexture guitextureName, float textureWidth, float textureHeight)
    {
        // Example: sizeS of 400 by 640 on a 1080 by 1920 screen gives 540 by 960 pixels.
        guitextureName.pixelInset = new Rect(0.0f, 0.0f, Screen.width * (textureWidth / buildTexPageWidth), Screen.height * (textureHeight / buildTexPageHeight));
    }
}
