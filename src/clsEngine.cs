/*
 * Wraps a native rendering engine and drives playback of the image list held by clsFileKeeper. One
 * shared instance from GetChildInstance owns a background thread. While the playing flag is set,
 * that thread advances CurrentFrame and asks the native engine to draw that file, once every sleep
 * milliseconds. The UI thread shares CurrentFrame and the flag with this thread, and it also calls
 * RenderFrame directly for single steps. CloseEngine stops the thread before releasing native
 * resources.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace TimeLapseHDX_Player
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    class clsEngine
    {
        /// <summary>
        /// Created on the first GetChildInstance call and returned by every later one.
        /// </summary>
        public static clsEngine m_clsEngine;
        /// <summary>
        /// Passed unchanged to the native renderer with each frame.
        /// </summary>
        private int scale_num = 2;
        public int CurrentFrame = 0;
        /// <summary>
        /// Pause between render-loop ticks in milliseconds: 1000 / 42 gives about 24 frames per
        /// second.
        /// </summary>
        private int sleep = 42;
        /// <summary>
        /// Written by the UI thread and read by the render thread each tick; clearing it pauses
        /// drawing without ending the thread.
        /// </summary>
        private bool bPlaying = false;
        /// <summary>
        /// Created in the constructor and started by the first StartRenderRT call while not alive.
        /// </summary>
        private Thread thread = null;
        
        #region Game Engine Interop
        /// <summary>
        /// Only InitEngine looks at a native result, and it treats 1 as success; the other wrappers
        /// discard theirs.
        /// </summary>
        [DllImport("ChronoEngine.dll", EntryPoint = "hdx_InitEngine")]
        private static extern int hdx_InitEngine(IntPtr WinHandle);

        [DllImport("ChronoEngine.dll", EntryPoint = "hdx_ResetDevice")]
        private static extern int hdx_ResetDevice();

        [DllImport("ChronoEngine.dll", EntryPoint = "hdx_ResetTexture")]
        private static extern int hdx_ResetTexture(int width, int height);

        [DllImport("ChronoEngine.dll", EntryPoint = "hdx_InitVertexBuffer")]
        private static extern int hdx_InitVertexBuffer(int width, int height);

        [DllImport("ChronoEngine.dll", EntryPoint = "hdx_CleanupResources")]
        private static extern void hdx_CleanupResources();

        [DllImport("ChronoEngine.dll", EntryPoint = "hdx_RenderFrame")]
        private static extern int hdx_RenderFrame(
            [MarshalAs(UnmanagedType.LPArray)] char[] filename,
            int scale_num);
        #endregion

        public clsEngine()
        {
            // Created here but not started, so no frame is drawn until StartRenderRT.
            thread = new Thread(new ThreadStart(Render));
        }
        
        #region Properties
        public static clsEngine GetChildInstance()
        {
            if (m_clsEngine == null)
            {
                m_clsEngine = new clsEngine();
            }
            return m_clsEngine;
        }

        public int ScaleNum
        {
            get { return scale_num; }
            set { scale_num = value; }
        }

        public bool Playing
        {
            get { return bPlaying; }
            set { bPlaying = value; }
        }
        #endregion

        /// <summary>
        /// Interop methods
        /// </summary>
        public void InitEngine(IntPtr handle)
        {
            // On Retry the call repeats with frmMain's picHandle rather than the handle passed in;
            // Cancel asks the application to exit.
            if (hdx_InitEngine(handle) != 1)
            {
                DialogResult res = MessageBox.Show("DirectX initialization error. Try again?\n" +
                    "Clicking Cancel application will quit.", "Error Message",
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                if (res == DialogResult.Retry)
                {
                    InitEngine(frmMain.GetChildInstance().picHandle);
                }
                else
                {
                    Application.Exit();
                }
            }
        }

        public void ResetDevice()
        {
            hdx_ResetDevice();
        }

        public void ResetTexture(int w, int h)
        {
            hdx_ResetTexture(w, h);
        }

        public void InitVertexBuffer(int w, int h)
        {
            hdx_InitVertexBuffer(w, h);
        }

        public void CloseEngine()
        {
            try
            {
                // Render loops forever, so the join waits up to one second and then aborts the
                // thread. Exceptions from either call are swallowed so native cleanup still runs.
                thread.Join(1000);
                thread.Abort();
            }
            catch
            {
            }
            hdx_CleanupResources();
        }
        
        public void StartRenderRT()
        {
            // The flag is set before the thread starts, so its first tick already draws.
            bPlaying = true;
            if (!thread.IsAlive)
            {
                thread.Start();
            }
        }

        public void StopRenderRT()
        {
            bPlaying = false;
        }

        private void Render()
        {
            while (true)
            {
                if (bPlaying)
                {
                    // CurrentFrame names the frame on screen: each tick advances it, wrapping from
                    // the last index to 0 so that playback loops, and then draws it.
                    CurrentFrame = (CurrentFrame + 1) % clsFileKeeper.files.Length;
                    // The first tick after Play shows the frame after the current one; with 5
                    // files at frame 4, (4 + 1) % 5 draws frame 0.
                    RenderFrame(CurrentFrame);
                }
                // Sleeps whether or not playing, so a paused thread checks the flag again every 42
                // ms.
                Thread.Sleep(sleep);
            }
        }

        public void RenderFrame(int pos)
        {
            // pos must be a valid index into files. The engine reads a C string, so the name is
            // passed with its terminating NUL.
            hdx_RenderFrame((clsFileKeeper.files[pos] + "\0").ToCharArray(), scale_num);
        }
    }
}
