// Stand-in for Managed DirectX: textures with real 32-bit BGRA pixels, decoded by System.Drawing,
// render-to-surface scenes and vertex buffers. Nothing is rendered into them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX.Direct3D
{
    public class Surface
    {
        internal Surface(SurfaceDescription description)
        {
            Description = description;
        }

        public SurfaceDescription Description { get; }
    }

    public class Texture
    {
        readonly Surface surface;
        readonly byte[] pixels;
        GraphicsStream locked;

        /// <summary>
        /// Every texture holds 4 bytes a pixel in one level, whatever format, level count, usage or
        /// pool is asked for; in Direct3D an R5G6B5 texture takes 2 bytes a pixel.
        /// </summary>
        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
            : this(width, height, format, new byte[width * height * 4]) { }

        internal Texture(int width, int height, Format format, byte[] pixels)
        {
            surface = new Surface(new SurfaceDescription { Width = width, Height = height, Format = format });
            this.pixels = pixels;
        }

        public Surface GetSurfaceLevel(int level)
        {
            return surface;
        }

        public SurfaceDescription GetLevelDescription(int level)
        {
            return surface.Description;
        }

        public GraphicsStream LockRectangle(int level, LockFlags flags)
        {
            return locked = new GraphicsStream(pixels);
        }

        public void UnlockRectangle(int level)
        {
            locked.Dispose();
        }
    }

    public static class TextureLoader
    {
        public static Texture FromFile(Device device, string srcFile)
        {
            return DirectXException.Load(srcFile, () =>
            {
                using (Bitmap image = new Bitmap(srcFile))
                {
                    Rectangle all = new Rectangle(0, 0, image.Width, image.Height);
                    BitmapData data = image.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    byte[] pixels = new byte[all.Width * all.Height * 4];
                    Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                    image.UnlockBits(data);
                    Format format = Image.IsAlphaPixelFormat(image.PixelFormat) ? Format.A8R8G8B8 : Format.X8R8G8B8;
                    return new Texture(all.Width, all.Height, format, pixels);
                }
            });
        }
    }

    public class RenderToSurface
    {
        readonly Device device;

        public RenderToSurface(Device device, int width, int height, Format format, bool depthStencil, DepthFormat depthStencilFormat)
        {
            this.device = device;
        }

        /// <summary>
        /// This only makes the device's Clear do nothing; unlike Direct3D, the render target is not
        /// switched and the surface's pixels are never written.
        /// </summary>
        public void BeginScene(Surface surface, Viewport viewport)
        {
            device.renderingToSurface = true;
        }

        public void EndScene(Filter mipFilter)
        {
            device.renderingToSurface = false;
        }
    }

    public class VertexBuffer : IDisposable
    {
        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) { }

        public Array Vertices { get; private set; }

        public void SetData(object data, int lockAtOffset, LockFlags flags)
        {
            Vertices = (Array)data;
        }

        public void Dispose() { }
    }
}
