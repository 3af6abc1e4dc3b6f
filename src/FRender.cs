/*
 * Holds static drawing helpers on the shared device, written as extension methods on Texture and
 * Mesh. The helpers load two effect files on first use, build a view-projection from the static
 * cam and targ vectors, draw textured quads in viewport pixels through texEf, and draw meshes
 * through so. Every quad overload ends in the 13-argument draw, which fills a four-vertex buffer
 * per call. Sizes come from DemoForm.vpWidth and vpHeight, so drawing belongs after
 * DemoForm.render has set the viewport.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System;


namespace Demo
{
    public static class FRender
    {
        /// <summary>
        /// Camera position and target for getViewProj. init resets both to zero on each attempt
        /// made before the effects load, so values set before the first successful load are lost.
        /// </summary>
        public static Vector3 cam = new Vector3();
        public static Vector3 targ = new Vector3();
        /// <summary>
        /// Safe to call every frame, because it only loads the effects once. A failed load is
        /// written to the console and tried again on the next call; until then so or texEf stays
        /// null, and a draw through them throws.
        /// </summary>
        public static void init()
        {
            if (!inited)
            {
                // Both loads write into errors, so the printed log comes from the second file.
                string errors = "";
                try
                {


                    so = Effect.FromFile(DemoForm.d3dd, "data/SolidObject.fx", null, null, ShaderFlags.None, null, out errors);
                    texEf = Effect.FromFile(DemoForm.d3dd, "data/TexEf.fx", null, null, ShaderFlags.Debug, null, out errors);
                    Console.WriteLine("FFUUUU- :" + errors);
                }
                catch (Exception e) { Console.WriteLine("FFUUUU- :" + errors + e.Message); }

                // Becomes true only when both effects exist. Until then, every draw call retries
                // the load.
                inited = so != null && texEf != null;
                cam = new Vector3();
                targ = new Vector3();
            }
        }
        // get the viewProjection matrix
        public static Matrix getViewProj()
        {
            Matrix v = Matrix.LookAtLH(cam, targ, new Vector3(0, 1, 0));
            // Uses a 1.2 radian field of view, a 16/9 aspect matching the band viewport, and a
            // depth range of 0.1 to 100.
            Matrix p = Matrix.PerspectiveFovLH(1.2f, 16.0f / 9, 0.1f, 100.0f);
            // Row vectors: a point goes through the view matrix first, then the projection.
            return v * p;
        }

        public static void draw(this Texture tex)
        {
            draw(tex, 0, 0, DemoForm.vpWidth, DemoForm.vpHeight);
        }
        public static void draw(this Texture tex, float x0, float y0, float x1, float y1)
        {
            draw(tex, x0, y0, x1, y1, "TexRend");
        }
        public static void draw(this Texture tex, float x, float y)
        {
            // Callers give y measured from the top. The ortho projection in the 13-argument draw
            // puts the origin at the bottom left.
            y = 1 - y;
            float sx, sy, tw, th;
            sx = tex.GetLevelDescription(0).Width;
            sy = tex.GetLevelDescription(0).Height;
            tw = DemoForm.vpWidth;
            th = DemoForm.vpHeight;
            // Shows the texture at native size on a 640-wide viewport. A 128x32 texture on an
            // 800-wide viewport becomes 160x40 pixels.
            sx = sx * DemoForm.vpWidth / 640.0f;
            sy = sy * DemoForm.vpWidth / 640.0f;
            // For x=0.1, y=0.2 on an 800x450 viewport, the flipped y is 0.8 and the rectangle
            // spans x 80..240 and y 320..360. Its top edge lies 90 pixels below the top.
            draw(tex, x * tw, y * th - sy, x * tw + sx, y * th, "text");
        }
        public static void drawL(this Texture tex, float x, float y)
        {
            y = 1 - y;
            float sx, sy, tw, th;
            sx = tex.GetLevelDescription(0).Width;
            sy = tex.GetLevelDescription(0).Height;
            tw = DemoForm.vpWidth;
            th = DemoForm.vpHeight;
            sx = sx * DemoForm.vpWidth / 1000.0f;
            sy = sy * DemoForm.vpWidth / 1000.0f;
            // Same as the previous overload, but scaled for a 1000-wide viewport, and x sets the
            // right edge from the right side. x=0.1 on 800 puts the right edge at 720.
            draw(tex, tw - x * tw - sx, y * th - sy, tw - x * tw, y * th, "text");
        }

        public static void drawFucked(this Texture tex, float t, int seed)
        {
            // Displaced corners can reverse a tile's winding, so culling is turned off.
            // DemoForm.render restores it on the next frame.
            DemoForm.d3dd.RenderState.CullMode = Cull.None;
            float sizeF = 40;
            // On an 800-wide viewport, tiles are 50 pixels.
            sizeF *= DemoForm.vpWidth / 640.0f;
            for (int i = 0; i * sizeF < DemoForm.vpHeight; i++)
            {
                // Reseeding on every row makes the same columns move in every row. The same seed
                // gives the same pattern on each frame.
                Random rnd = new Random(seed);
                for (int j = 0; j * sizeF < DemoForm.vpWidth; j++)
                {
                    bool moveup = rnd.Next() % 10 < 5;

                    float yOffset = i * sizeF;
                    if (moveup)
                        yOffset += (float)Math.IEEERemainder(t * 6, 1) * 150;
                    // The corners are top right, bottom right, bottom left and top left. Only the
                    // left edge uses yOffset, so moving tiles shear while their right edge stays
                    // fixed. The UVs pick the tile's own patch of the texture, with v flipped.
                    draw(tex, j * sizeF + sizeF, i * sizeF + sizeF, j * sizeF + sizeF, i * sizeF, j * sizeF, yOffset, j * sizeF, yOffset + sizeF, j * sizeF / DemoForm.vpWidth, 1 - i * sizeF / DemoForm.vpHeight, (j * sizeF + sizeF) / DemoForm.vpWidth, 1 - (i * sizeF + sizeF) / DemoForm.vpHeight, "TexRend");
                }
            }
        }
        public static void drawFuckedMore(this Texture tex, float t, int seed)
        {
            DemoForm.d3dd.RenderState.CullMode = Cull.None;
            float sizeF = 40;
            sizeF *= DemoForm.vpWidth / 640.0f;
            // Created once per call, so it makes one moveup choice per row, while rnd repeats the
            // per-column moveside choices in every row.
            Random rnd1 = new Random(seed * seed);
            for (int i = 0; i * sizeF < DemoForm.vpHeight; i++)
            {
                Random rnd = new Random(seed);
                bool moveup = rnd1.Next() % 10 < 5;
                for (int j = 0; j * sizeF < DemoForm.vpWidth; j++)
                {
                    bool moveside = rnd.Next() % 10 < 5;

                    float yOffset = i * sizeF, xOffset = j * sizeF;
                    if (moveup)
                        xOffset += (float)Math.IEEERemainder(t * 6, 1) * 150;
                    if (moveside)
                        yOffset += (float)Math.IEEERemainder(t * 6, 1) * 150;
                    // moveup shifts the bottom edge (corners 1 and 2) sideways. moveside shifts
                    // the left edge (corners 2 and 3) vertically.
                    draw(tex, j * sizeF + sizeF, i * sizeF + sizeF, xOffset + sizeF, i * sizeF, xOffset, yOffset, j * sizeF, yOffset + sizeF, j * sizeF / DemoForm.vpWidth, 1 - i * sizeF / DemoForm.vpHeight, (j * sizeF + sizeF) / DemoForm.vpWidth, 1 - (i * sizeF + sizeF) / DemoForm.vpHeight, "TexRend");
                }
            }
        }
        /// <summary>
        /// Public so that VidPl can set extra parameters such as tex1 and blendFactor before a
        /// draw.
        /// </summary>
        public static Effect texEf = null;
        public static void draw(this Texture tex, float x0, float y0, float x1, float y1, string techn)
        {
            // Corners go (x0,y0), (x0,y1), (x1,y1), (x1,y0), and the UVs span the whole texture.
            // With the mapping below, the x0 edge gets u=1, the x1 edge gets u=0, and the y1 edge
            // gets v=0.
            draw(tex, x0, y0, x0, y1, x1, y1, x1, y0, 0, 0, 1, 1, techn);
        }
        struct Vert
        {
            /// <summary>
            /// The field order, position then UV, must match Position | Texture1.
            /// </summary>
            public Vector3 pos;
            public Vector2 tx;
        }


        public static void draw(this Texture tex, float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3, float u0, float v0, float u1, float v1, string techn)
        {
            init();
            // A new managed buffer is made on every call and disposed at the end, so nothing
            // carries over between draws.
            VertexBuffer buf = new VertexBuffer(typeof(Vert), 4, DemoForm.d3dd, Usage.WriteOnly, VertexFormats.Position | VertexFormats.Texture1, Pool.Managed);
            Vert[] verts = new Vert[4];
            verts[0].pos = new Vector3(x0, y0, 0);
            verts[1].pos = new Vector3(x1, y1, 0);
            verts[2].pos = new Vector3(x2, y2, 0);
            verts[3].pos = new Vector3(x3, y3, 0);
            verts[2].tx = new Vector2(u0, v0);
            verts[3].tx = new Vector2(u0, v1);
            verts[0].tx = new Vector2(u1, v1);
            verts[1].tx = new Vector2(u1, v0);
            buf.SetData(verts, 0, LockFlags.Discard);
            texEf.Technique = techn;
            texEf.SetValue("tex", tex);
            // Maps viewport pixels to clip space with y pointing up, from 0..vpWidth and
            // 0..vpHeight-1.
            texEf.SetValue("transf", Matrix.OrthoOffCenterLH(0, DemoForm.vpWidth, 0, DemoForm.vpHeight - 1, 0, 1));
            // Overlays leave the depth buffer untouched. Depth writes are turned back on after the
            // pass.
            DemoForm.d3dd.RenderState.ZBufferWriteEnable = false;
            DemoForm.d3dd.SetStreamSource(0, buf, 0);
            DemoForm.d3dd.VertexFormat = VertexFormats.Position | VertexFormats.Texture1;
            texEf.Begin(FX.None);
            texEf.BeginPass(0);
            // A fan of four vertices makes the two triangles (0,1,2) and (0,2,3).
            DemoForm.d3dd.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            texEf.EndPass();
            texEf.End();
            DemoForm.d3dd.RenderState.ZBufferWriteEnable = true;
            buf.Dispose();
        }
        private static bool inited = false;
        /// <summary>
        /// trans is the world matrix. Only subset 0 of the mesh is drawn.
        /// </summary>
        public static void render(this Mesh mesh, Matrix trans)
        {
            init();
            so.Technique = "SolidObject";
            so.SetValue("worldViewProjection", trans * getViewProj());
            so.Begin(FX.None);
            so.BeginPass(0);
            mesh.DrawSubset(0);
            so.EndPass();
            so.End();
        }
        private static Effect so = null;
    }
}
