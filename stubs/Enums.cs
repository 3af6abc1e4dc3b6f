// Stand-in for Managed DirectX: the Direct3D enumerations, settings and descriptions that the
// demo uses.
using System;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// The enums without explicit values number their members from 0 in declaration order, not with
    /// Direct3D's values, so their numbers match Direct3D's only by chance.
    /// </summary>
    public enum DeviceType { Hardware, Software, Reference }
    public enum Format { X8R8G8B8, A8R8G8B8, R5G6B5, X1R5G5B5, A1R5G5B5 }
    public enum DepthFormat { D16, D15S1, D24X8, D24S8, D24X4S4, D32 }
    [Flags] public enum Usage { RenderTarget = 1, DepthStencil = 2, WriteOnly = 4 }
    public enum ResourceType { Surface }
    public enum SwapEffect { Discard }
    public enum CreateFlags { SoftwareVertexProcessing }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum Compare { Less }
    public enum Cull { None, CounterClockwise }
    public enum LockFlags { None, Discard }
    public enum Pool { Default, Managed }
    public enum Filter { None }
    [Flags] public enum VertexFormats { Position = 1, Texture1 = 2 }
    public enum PrimitiveType { TriangleFan }
    public enum FX { None }
    public enum ShaderFlags { None, Debug }
    [Flags] public enum MeshFlags { Dynamic = 1, SystemMemory = 2 }

    public struct Caps { }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;
    }

    public struct DisplayMode
    {
        public int Width, Height, RefreshRate;
        public Format Format;
    }

    public struct SurfaceDescription
    {
        public int Width, Height;
        public Format Format;
    }

    public class PresentParameters
    {
        public bool Windowed, EnableAutoDepthStencil;
        public SwapEffect SwapEffect;
        public DepthFormat AutoDepthStencilFormat;
        public Format BackBufferFormat;
        public int BackBufferWidth, BackBufferHeight;
    }

    public class RenderStateManager
    {
        public bool ZBufferEnable { get; set; }
        public bool ZBufferWriteEnable { get; set; }
        public Compare ZBufferFunction { get; set; }
        public Cull CullMode { get; set; }
        public bool AlphaBlendEnable { get; set; }
    }
}
