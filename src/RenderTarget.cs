using Microsoft.DirectX.Direct3D;

namespace Demo
{
    // A rendertarget as a wrapper/helper, you can call begin() at any time to start rendering to this, and end() when you are finished rendering to it. Afterwards you can use the ".tex" property as the resulting texture
    public class RenderTarget
    {
        /// <summary>
        /// Color target sampled via tex. Its depth comes from the D16 buffer owned by rts.
        /// </summary>
        private Texture rb;
        private Surface rbSurface;
        private Viewport rbViewport;
        private RenderToSurface rts;
        public Texture tex { get { return rb; } }

        public RenderTarget(int width, int height)
        {
            init(width, height);
        }
        public RenderTarget()
        {
            init(DemoForm.vpWidth, DemoForm.vpHeight);
        }
        /// <summary>
        /// Width and height give both the texture size and the viewport. The texture is in
        /// Pool.Default, so it is lost on a device reset.
        /// </summary>
        private void init(int width, int height)
        {
            rbViewport = new Viewport();
            rbViewport.X = 0;
            rbViewport.Y = 0;
            rbViewport.MinZ = 0.0f;
            rbViewport.MaxZ = 1.0f;
            rbViewport.Width = width;
            rbViewport.Height = height;
            rb = new Texture(DemoForm.d3dd, width, height, 1, Usage.RenderTarget, Format.A8R8G8B8, Pool.Default);
            rbSurface = rb.GetSurfaceLevel(0);
            rts = new RenderToSurface(DemoForm.d3dd, width, height, Format.A8R8G8B8, true, DepthFormat.D16);
        }
        /// <summary>
        /// Every begin() must be paired with end() before the texture is sampled or another target
        /// begins.
        /// </summary>
        public void begin()
        {
            rts.BeginScene(rbSurface, rbViewport);
        }
        public void end()
        {
            rts.EndScene(Filter.None);
        }
    }
}
