/*
 * Shows the manager's topogram texture fitted into a 512-unit box and centred in the background
 * rect. Scale comes from the image's starting width. The image is hidden until a topogram has been
 * taken.
 */
using UnityEngine;
using UnityEngine.UI;

public class showTopoImage : MonoBehaviour
{
    public ctSettingsManager manager;
    RawImage image;
    public RectTransform background;

    float sizeMulti;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<RawImage>();
        // Ratio of the starting width to 512; a 256-wide image gives 0.5, and all later sizes are
        // multiplied by it.
        sizeMulti = image.GetComponent<RectTransform>().sizeDelta.x / 512;
    }

    // Update is called once per frame
    void Update()
    {
        if (manager.topogramTaken)
        {
            image.enabled = true;
            image.texture = manager.topogramTexture;
            float imageWidth = 512f, imageLength = manager.topogramTexture.height*ctImageFunctions.resdiv;
            // A length over 512 is brought down to 512 and the width shrinks by the same ratio;
            // e.g. length 1024 gives width 256.
            if (imageLength > imageWidth)
            {
                imageWidth = (512f / imageLength) * imageWidth;
                imageLength = (512f / imageLength) * imageLength;
            }
            image.GetComponent<RectTransform>().sizeDelta = new Vector2(imageWidth * sizeMulti, imageLength * sizeMulti);
            float imagePosX = (background.sizeDelta.x - (imageWidth * sizeMulti)) / 2;
            float imagePosY = (background.sizeDelta.y - (imageLength * sizeMulti)) / 2;
            // Y is negated so the image moves down by half the vertical margin.
            image.transform.localPosition = new Vector3(imagePosX, -imagePosY, 0);
        }
        else
        {
            image.enabled = false; 
        }
    }
}
