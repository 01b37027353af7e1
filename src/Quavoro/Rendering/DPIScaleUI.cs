using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Quavoro.Rendering
{
    // Scale UI to device pixel ratio
    [DefaultExecutionOrder(-100)]
    public class DPIScaleUI : MonoBehaviour
    {
        // UI size refinement
        int minHeight = 500;
        /// <summary>
        /// Scale is applied only to ConstantPixelSize canvases not tagged IgnoreDPIScaleCanvas.
        /// </summary>
        int minWidth = 500;

        // DPI scale combined with the scale multiplier
        public float UIScale{
            get{return uiScale* UIScaleMulti;}
        }

        private float uiScale = 1f;
        private float uiScaleMulti = 1f;

        // UI scale that doesn't follow the DPI scale (accessibility options)
        public float UIScaleMulti{
            get{return uiScaleMulti;}
            set{
                uiScaleMulti = value;
                ScaleUI(uiScale*uiScaleMulti);
            }
        }

        bool smallerScale;
        public bool scaleSet;

        private static DPIScaleUI _dpiscale;

        // Attempt to set DPI scale as a singleton and if singleton already exists, destroy self
        void Awake()
        {
            // Only the first instance survives; later copies from reloaded scenes destroy their
            // whole object.
            if (!_dpiscale)
            {
                _dpiscale = this;
            }else{
                Destroy(this.gameObject);
                return;
            }
            DontDestroyOnLoad(this.gameObject);
            SetUISize(1f);
            // Subscribed only by the surviving instance, so scene changes rescale once.
            SceneManager.activeSceneChanged += OnSceneChange;
            previousDisplay = Screen.mainWindowDisplayInfo;
        }
        private CanvasScaler[] cs;
        private DisplayInfo previousDisplay;
        void Update()
        {
            if (cs == null)
            {
                cs = FindObjectsOfType<CanvasScaler>(true);
            }
            // Moving the window to another monitor changes the display info, so the DPI scale is
            // recomputed.
            if (!previousDisplay.Equals(Screen.mainWindowDisplayInfo))
            {
                previousDisplay = Screen.mainWindowDisplayInfo;
                SetUISize(1);
                Debug.Log("Screen Changed");
            }
        }

        /// <summary>
        /// Takes the final factor, already multiplied by the accessibility multiplier.
        /// </summary>
        private void ScaleUI(float size)
        {
            if (cs == null)
            {
                cs = FindObjectsOfType<CanvasScaler>(true);
            }
            // Compare all canvas scalers with UI scale factor and change if needed
            foreach(CanvasScaler c in cs)
            {
                // Entries are skipped when destroyed since the array was cached.
                if (c == null) continue;
                if (c.gameObject.tag == "IgnoreDPIScaleCanvas") continue;
                if (c.uiScaleMode == CanvasScaler.ScaleMode.ConstantPixelSize)
                {
                    if (c.scaleFactor != size)
                    {
                        c.scaleFactor = size;
                    }
                }
            }
        }

        // Calculate the UI size with device DPI
        public void SetUISize(float devicePixelRatio)
        {
            // Outside 90 to 300 dpi, or when unreported as 0, the scale stays 1.
            if (Screen.dpi > 90 && Screen.dpi < 300)
            {
                // Example: 144 dpi gives 144 / 0.96 / 100 = 1.5; results above 2 fall back to 1.
                uiScale = Screen.dpi / 0.96f / 100;
                if (uiScale > 2)
                {
                    uiScale = 1f;
                }
            }
            else
            {
                // Default back to 1
                uiScale = 1f;
            }
            ScaleUI(uiScale * uiScaleMulti);
            scaleSet = true;
            
        }
        // Return the size delta for a UI scaled to DPI
        public Vector2 ScaledSizeDelta(Vector2 sizeDelta)
        {
            return sizeDelta*UIScale;
        }
        // Calculate the UI scale every scene change
        void OnSceneChange(Scene current, Scene next)
        {
            // Canvases in the new scene are found again because the cached array would hold the
            // old scene's ones.
            cs = FindObjectsOfType<CanvasScaler>(true);
            SetUISize(1f);
        }

        // Return the DPI Scale Manager Instance
        public static DPIScaleUI Instance
        {
            get
            {
                return _dpiscale;
            }
        }
    }
}
