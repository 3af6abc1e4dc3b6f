/*
 * Rewrites a texture's top level in place, squaring every normalized channel. It reads the locked
 * level as tightly packed 4-byte B,G,R,A pixels, w*h*4 bytes, and writes all of them back from the
 * start. Black and full values stay the same, and midtones darken.
 */
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;


namespace Demo
{
    class FloydSteinberg
    {
        public static void apply(Texture tex)
        {
            SurfaceDescription d = tex.GetLevelDescription(0);
            int w = d.Width, h = d.Height;
            GraphicsStream st = tex.LockRectangle(0, LockFlags.None);
            int bufferLength = (w * h * 4);
            byte[] data = new byte[bufferLength];
            st.Read(data, 0, bufferLength);
            int byt = 0;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    float b = data[byt] / 255.0f, g = data[byt + 1] / 255.0f, r = data[byt + 2] / 255.0f, a = data[byt + 3] / 255.0f;
                    // The byte cast truncates: 128 gives (128/255)² × 255 ≈ 64.25, which becomes
                    // 64.
                    data[byt++] = (byte)(b * b * 255);
                    data[byt++] = (byte)(g * g * 255);
                    data[byt++] = (byte)(r * r * 255);
                    data[byt++] = (byte)(a * a * 255);
                }

            }
            st.Seek(0, System.IO.SeekOrigin.Begin);
            st.Write(data);
            tex.UnlockRectangle(0);
        }
    }
}
