using System;
using Microsoft.DirectX.Direct3D;

namespace Demo
{
    /// <summary>
    /// Loads 1269 JPEG frames as textures up front, then draws one full-viewport frame per call. It
    /// cross-fades to the next frame through the TexBlend technique, using texEf parameters set
    /// just before the draw.
    /// </summary>
    class VidPl
    {
        Texture[] tex;
        const int frameAmount = 1269;
        public VidPl()
        {
            tex = new Texture[frameAmount];
            for (int i = 0; i < frameAmount; i++)
            {
                String textureFrameNumbered = "data/video0/flo256x256";
                string frameNoStr = "";
                int frameNo = i + 1;
                if (frameNo < 1000) frameNoStr += "0";
                if (frameNo < 100) frameNoStr += "0";
                if (frameNo < 10) frameNoStr += "0";
                // Pads to four digits: frame 7 becomes 0007 and 123 becomes 0123.
                frameNoStr += frameNo;
                Console.WriteLine("Loading video frame #" + frameNoStr);
                textureFrameNumbered += frameNoStr + ".jpg";
                tex[i] = TextureLoader.FromFile(DemoForm.d3dd, textureFrameNumbered);
                Console.WriteLine(tex[i].GetLevelDescription(0).Format.ToString());
            }
        }
        public void render(float t)
        {
            // t counts frames. For t=1268.25, tex[1268] blends 25% toward tex[0] because of the
            // wrap. texEf must already be loaded, because SetValue runs before draw calls init.
            int frame = (int)Math.Floor(t);
            float ch = t - frame;
            FRender.texEf.SetValue("tex1", tex[(frame + 1) % frameAmount]);
            FRender.texEf.SetValue("blendFactor", ch);
            tex[frame%frameAmount].draw(0, 0, DemoForm.vpWidth, DemoForm.vpHeight, "TexBlend");
        }
    }
}
