/*
 * Each frame draws the shared C-arm settings onto the image display. This covers the flip markers
 * and mirrored scale, the rotation and brightness readouts with translated labels, brightness
 * passed to two materials, the shutter blades and their rotation, and an iris scaled by a curve.
 * It only reads the settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayCarmXray : MonoBehaviour
{
    public Text imageRotText;
    public Text imageBrightText;
    public RawImage xrayImage;
    public Transform imageFlip;
    public Image flipH;
    public Image flipV;
    public Transform leftShutter;
    public Transform rightShutter;
    public Transform shutterRotate;
    public Transform irisParent;
    public Vector2 irisRotMinMax;
    public float irisMulti = 1f;
    public AnimationCurve irisCurve;
    public Material backgroundMat;
    cArmSettings settings;
    float shutterStartPos;

    void Start()
    {
        settings = cArmSettings.Instance();
        shutterStartPos = leftShutter.localPosition.x;
    }

    void Update()
    {
        flipH.enabled = settings.imageFlipH;
        flipV.enabled = settings.imageFlipV;

        //ROTATION--------------------------------------------------------
        int rot = (int)(settings.imageRot*360);
        // imageRot 0..1 becomes degrees in -180..180: 0.75 gives 270, which is shown and applied
        // as -90.
        if (rot > 180) rot -= 360;
        imageRotText.text = Quavoro.Language.LanguageManager.Instance.GetTranslation("Image Rotation") + ": " + rot.ToString();
        
        //BRIGHTNESS ------------------------------------------------------
        int bright = (int)(settings.imageBrightness * 100)+100;
        imageBrightText.text = Quavoro.Language.LanguageManager.Instance.GetTranslation("Image Brightness") + ": " + bright.ToString() + "%";
        //ACTUAL TEXTURE
        xrayImage.material.SetFloat("_brightness", settings.imageBrightness);
        backgroundMat.SetFloat("_brightness", settings.imageBrightness);
        xrayImage.transform.localEulerAngles = new Vector3(0, 0, rot);

        //FLIP ----------------------------------------------------------------
        int x = 1;
        int y = 1;
        if (settings.imageFlipH)
        {
            x = -1;
        }
        if (settings.imageFlipV)
        {
            y = -1;
        }
        imageFlip.localScale = new Vector3(x, y, 1);

        //SHUTTER ------------------------------------------------------------------
        float shutterPos = valueOperators.setRange(settings.shutterPos, shutterStartPos, 0, 0, 1);
        leftShutter.localPosition = new Vector3(shutterPos, 0, 0);
        rightShutter.localPosition = new Vector3(-shutterPos, 0, 0);

        // shutterRot -1..1 turns the blades up to 90 degrees, negated: 0.5 gives -45.
        shutterRotate.localEulerAngles = new Vector3(0, 0, -settings.shutterRot * 90);

        //IRIS ------------------------------------------------
        float scale = irisCurve.Evaluate(settings.iris);
        irisParent.localScale = new Vector3(scale, scale, scale);
        float rotation = valueOperators.setRange(settings.iris, irisRotMinMax.x, irisRotMinMax.y, 0, 1);
        irisParent.localEulerAngles = new Vector3(0, 0, rotation);
        // The iris is hidden at 0.02 or below, so it disappears as it nears zero.
        if (settings.iris > 0.02) irisParent.gameObject.SetActive(true);
        else irisParent.gameObject.SetActive(false);
    }
}
