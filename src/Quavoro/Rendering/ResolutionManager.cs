/*
 * ResolutionManager keeps a single persistent window manager that fits the game window to the
 * current display's native resolution. Awake and Update both call CheckResolution, Update only
 * when the fullscreen mode changes. CheckResolution drops to an 80% windowed size, or switches to
 * a native-size maximized window. Going windowed also calls Win32 to maximize the active window,
 * once at once and again three frames later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;

namespace Quavoro.Rendering
{
    /// <summary>
    /// The order -100 makes this Awake run before scripts at the default order, so the window is
    /// adjusted early.
    /// </summary>
    [DefaultExecutionOrder(-100)]
    public class ResolutionManager : MonoBehaviour
    {
        // Native window handling
        [DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();

        /// <summary>
        /// These imports bind to user32.dll, so the window calls depend on Windows.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);


        //enum for ShowWindowAsync Command 
        public enum CmdShow
        {
            Hide = 0,
            ShowNormal = 1,
            ShowMinimized = 2,
            /// <summary>
            /// ShowMaximized is the only command sent; it is cast to int for nCmdShow.
            /// </summary>
            ShowMaximized = 3,
            ShowNormalDontActivate = 4,
            Show = 5,
            Minimize = 6,
            ShowMinimizedDontActivate = 7,
            ShowDontActivate = 8,
            Restore = 9,
            ShowDefault = 10,
            ForceMinimize = 11
        }
        FullScreenMode previousScreenState;

        /// <summary>
        /// CheckResolution runs only on frames where the mode differs from the last frame's. The
        /// value is stored afterwards so the check fires once per change.
        /// </summary>
        void Update()
        {
            if(previousScreenState != Screen.fullScreenMode)
            {
                CheckResolution();
            }
            previousScreenState = Screen.fullScreenMode;
        }

        public bool clearResolutionOnQuit = true;
        private static ResolutionManager rm;

        IntPtr handle = IntPtr.Zero;

        /// <summary>
        /// Only the first instance is kept. Later ones destroy their GameObject and return before
        /// DontDestroyOnLoad or CheckResolution.
        /// </summary>
        void Awake()
        {
            if (!rm)
            {
                rm = this;
            }else{
                Destroy(this.gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            CheckResolution();
        }

        /// <summary>
        /// The listed PlayerPrefs keys are deleted on quit unless clearResolutionOnQuit was turned
        /// off; it defaults to true.
        /// </summary>
        void OnApplicationQuit()
        {
            if (clearResolutionOnQuit)
                ClearUnityResPrefs();
        }

        void CheckResolution()
        {
            previousScreenState = Screen.fullScreenMode;

            // An exact 500 by 500 window is sent to the windowed reset. The checks below still run
            // afterwards.
            if(Screen.width == 500 && Screen.height == 500)
            {
                ResetResolution();
            }

            // Reset to max resolution if window resolution is larger than native
            if (!Screen.fullScreen)
            {
                // A window is reset only when either side is larger than the display's native
                // size. Smaller windows are left alone.
                if (Screen.width > NativeResolution.x || Screen.height > NativeResolution.y)
                {
                    Debug.Log("Resetting window resolution " + Screen.width + " vs " + NativeResolution.x + " x " + Screen.height + " vs " + NativeResolution.y);
                    ResetResolution();
                }
            }else{
                // Fullscreen at anything other than the exact native size is set again at native
                // size.
                if(NativeResolution.x != Screen.width || NativeResolution.y != Screen.height)
                {
                    Debug.Log("Resetting fullscreen resolution " + Screen.width + " vs " + NativeResolution.x + " x " + Screen.height + " vs " + NativeResolution.y);
                    GoFullScreen();
                }
            }
        }

        void LoadPlayerPrefs()
        {
            GoWindowed();
        }

        void ResetResolution()
        {
            GoWindowed();
        }

        public void ToggleFullscreen()
        {
            if (Screen.fullScreen)
            {
                GoWindowed();
            }else{
                GoFullScreen();
            }
        }

        void GoWindowed()
        {
            // Example: a 1920x1080 display gives 1536x864.
            int width = Mathf.RoundToInt(NativeResolution.x * 0.8f);
            int height = Mathf.RoundToInt(NativeResolution.y * 0.8f);
            Screen.SetResolution(width, height, FullScreenMode.Windowed);
            Vector2Int pos = new Vector2Int(NativeResolution.x / 2 - width / 2, NativeResolution.y / 2 - height / 2);
            DisplayInfo d = Screen.mainWindowDisplayInfo;

            // The window is moved to the top-left corner of its current display.
            Screen.MoveMainWindowTo(ref d, new Vector2Int(0, 0));

            // The handle is fetched once and then cached. It is whichever window is active at the
            // first call.
            GetHandle();
            //Maximize Window
            ShowWindowAsync(handle, (int)CmdShow.ShowMaximized);
            // Maximize is sent again after three frames. This repeats the request once the
            // SetResolution above has had time to take effect.
            StartCoroutine(MaximiseDelay());
        }

        IEnumerator MaximiseDelay() 
        {
            yield return null;
            yield return null;
            yield return null;
            ShowWindowAsync(handle, (int)CmdShow.ShowMaximized);
        }

        void GetHandle()
        {
            if (handle != IntPtr.Zero)
                return;
            handle = GetActiveWindow();
        }
        /// <summary>
        /// The "fullscreen" state is applied as a maximized window at native size.
        /// </summary>
        void GoFullScreen()
        {
            Screen.SetResolution(NativeResolution.x, NativeResolution.y, FullScreenMode.MaximizedWindow);
        }

        // Get native resolution
        Vector2Int NativeResolution{
            get{
                // IndexOf returns -1 when the main window's display is not in the layout.
                // Mathf.Max then falls back to display 0.
                int display = Mathf.Max(GetCurrentDisplayNumber(), 0);
                // systemWidth and systemHeight are the display's native size, not the current
                // window size.
                return new Vector2Int(Display.displays[display].systemWidth, Display.displays[display].systemHeight);
            }
        }

        // Get current display number
        int GetCurrentDisplayNumber()
        {
            List<DisplayInfo> displayLayout = new List<DisplayInfo>();
            
            Screen.GetDisplayLayout(displayLayout);
            return displayLayout.IndexOf(Screen.mainWindowDisplayInfo);
        }

        // Delete unity player pref of window resolution
        public void ClearUnityResPrefs()
        {
            // These are the keys Unity uses for the stored window size and fullscreen mode,
            // including the hash-suffixed variants.
            PlayerPrefs.DeleteKey("Screenmanager Resolution Height");
            PlayerPrefs.DeleteKey("Screenmanager Resolution Width");
            PlayerPrefs.DeleteKey("Screenmanager Fullscreen mode");
            PlayerPrefs.DeleteKey("Screenmanager Resolution Height_h2627697771");
            PlayerPrefs.DeleteKey("Screenmanager Resolution Width_h182942802");
            PlayerPrefs.DeleteKey("Screenmanager Fullscreen mode_h3630240806");
        }

        // Get Instance
        public static ResolutionManager Instance{
            get{
                return rm;
            }
        }
    }
}
