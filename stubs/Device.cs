// Stand-in for Managed DirectX: Manager, with this machine's screen as its one adapter, and Device,
// which keeps what is set on it, clears and presents its back buffer, and draws nothing.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public class AdapterDetails
    {
        public override string ToString()
        {
            return "Stand-in adapter for the screen " + Screen.PrimaryScreen.DeviceName;
        }
    }

    public class AdapterInformation
    {
        public int Adapter { get { return 0; } }
        public AdapterDetails Information { get; } = new AdapterDetails();
        public DisplayMode CurrentDisplayMode { get; } = new DisplayMode
        {
            Width = Screen.PrimaryScreen.Bounds.Width,
            Height = Screen.PrimaryScreen.Bounds.Height,
            Format = Format.X8R8G8B8,
            RefreshRate = 60
        };
        public DisplayMode[] SupportedDisplayModes { get { return new[] { CurrentDisplayMode }; } }
    }

    public class AdapterListCollection : List<AdapterInformation>
    {
        public AdapterInformation Default { get { return this[0]; } }
    }

    public static class Manager
    {
        static readonly DepthFormat[] depthFormats = { DepthFormat.D16, DepthFormat.D24X8, DepthFormat.D24S8, DepthFormat.D32 };

        public static AdapterListCollection Adapters { get; } = new AdapterListCollection { new AdapterInformation() };

        /// <summary>
        /// The device type and windowed flag are ignored: this is true only when both formats equal
        /// the screen's mode, whereas Direct3D's answer depends on the hardware.
        /// </summary>
        public static bool CheckDeviceType(int adapter, DeviceType checkType, Format displayFormat, Format backBufferFormat, bool windowed)
        {
            Format mode = Adapters[adapter].CurrentDisplayMode.Format;
            return displayFormat == mode && backBufferFormat == mode;
        }

        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat, Usage usage, ResourceType resourceType, DepthFormat checkFormat)
        {
            return depthFormats.Contains(checkFormat);
        }

        public static bool CheckDepthStencilMatch(int adapter, DeviceType deviceType, Format adapterFormat, Format renderTargetFormat, DepthFormat depthStencilFormat)
        {
            return depthFormats.Contains(depthStencilFormat);
        }

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Caps();
        }
    }

    public class Device
    {
        readonly Control window;
        readonly Bitmap backBuffer;
        internal bool renderingToSurface;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
            window = renderWindow;
            backBuffer = new Bitmap(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
            Viewport = new Viewport { Width = backBuffer.Width, Height = backBuffer.Height, MaxZ = 1 };
        }

        public Viewport Viewport { get; set; }
        public RenderStateManager RenderState { get; } = new RenderStateManager();
        public VertexFormats VertexFormat { get; set; }
        public VertexBuffer StreamSource { get; private set; }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
        {
            StreamSource = streamData;
        }

        /// <summary>
        /// Only the viewport is filled with the colour, and nothing at all while a RenderToSurface
        /// scene is open; the flags, depth and stencil are ignored, whereas Direct3D clears what
        /// the flags name on the current render target.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            if (renderingToSurface)
                return;
            using (Graphics g = Graphics.FromImage(backBuffer))
            using (Brush brush = new SolidBrush(color))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                g.FillRectangle(brush, Viewport.X, Viewport.Y, Viewport.Width, Viewport.Height);
            }
        }

        public void Present()
        {
            if (window.IsDisposed)
                return;
            using (Graphics g = window.CreateGraphics())
                g.DrawImageUnscaled(backBuffer, 0, 0);
            // Under X11 the drawing waits in the client's queue until the next round trip to the
            // server; asking for the pointer makes one, so the frame shows now, as with Direct3D.
            Point pointer = Control.MousePosition;
        }

        public void BeginScene() { }
        public void EndScene() { }
        /// <summary>
        /// Nothing is drawn, unlike Direct3D; only the buffer given to SetStreamSource stays
        /// readable.
        /// </summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
    }
}
