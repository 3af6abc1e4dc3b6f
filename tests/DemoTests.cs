/*
 * Drives the demo's forms, timeline and drawing helpers under xUnit; the DirectX classes here draw
 * nothing, so the tests read back effect values and techniques, the device's last vertex buffer,
 * or texture bytes. xUnit builds a new instance for each test, so the constructor resets the
 * working directory and the static device and makes a fresh form, which Dispose closes. Time moves
 * by seeking DemoImpl's track and then calling render, and private fields are reached through
 * reflection. Shared statics such as DemoForm.d3dd, DemoForm.vp and FRender.texEf are why parallel
 * runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.Direct3D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Demo
{
    public class DemoTests : IDisposable
    {
        /// <summary>
        /// Goes four folders up from the output folder, so from tests/bin/Debug plus a framework
        /// folder it lands on the folder that holds tests.
        /// </summary>
        static readonly string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        readonly DemoForm form;
        readonly StringWriter console = new StringWriter();

        // The program runs from the repository's root and makes its device with its first form.
        public DemoTests()
        {
            Directory.SetCurrentDirectory(root);
            // DemoForm.d3dd is static and outlives each test, so it is cleared before this test's
            // form is made.
            DemoForm.d3dd = null;
            TextWriter output = Console.Out;
            Console.SetOut(console);
            try
            {
                form = new DemoForm();
            }
            finally
            {
                Console.SetOut(output);
            }
        }

        public void Dispose()
        {
            form.Dispose();
        }

        // Shows the window and loads the demo as Demo.Main does after "go".
        DemoImpl Start()
        {
            form.Show();
            form.renderLoading();
            DemoImpl di = new DemoImpl();
            di.init(form);
            return di;
        }

        static FieldInfo Field(Type type, string name)
        {
            // NonPublic reaches private and internal members; a static field is read by passing
            // null as the owner, as is done for FRender's so.
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        }

        static T Get<T>(object owner, string name)
        {
            return (T)Field(owner.GetType(), name).GetValue(owner);
        }

        // The corners of the last quad handed to the device, as x, y pairs.
        static float[] LastQuad()
        {
            Array verts = DemoForm.d3dd.StreamSource.Vertices;
            // Each vertex is boxed in the Array and its pos field is read by reflection, so any
            // vertex type with a Vector3 pos works; a quad gives eight floats, x then y for each
            // corner.
            return verts.Cast<object>().Select(v => (Vector3)v.GetType().GetField("pos").GetValue(v))
                .SelectMany(p => new[] { p.X, p.Y }).ToArray();
        }

        static void AssertQuad(float[] expected)
        {
            Assert.Equal(expected, LastQuad().Select(c => (float)Math.Round(c, 2)).ToArray());
        }

        [Theory]
        [InlineData("button1", DialogResult.OK)]
        [InlineData("button2", DialogResult.Cancel)]
        public void GoAndDontGiveTheResultsThatMainActsOn(string button, DialogResult result)
        {
            using (DialogForm dialog = new DialogForm())
            {
                // Runs once the dialog is on screen; if the click set no result, Abort is forced,
                // so ShowDialog still returns and the assertion fails rather than the test
                // hanging.
                dialog.Shown += (s, e) =>
                {
                    ((Button)dialog.Controls[button]).PerformClick();
                    if (dialog.DialogResult == DialogResult.None)
                        dialog.DialogResult = DialogResult.Abort;
                };
                Assert.Equal(result, dialog.ShowDialog());
            }
        }

        [Fact]
        public void StartPicksTheDeviceLetterboxesAndPlaysTheTrack()
        {
            Assert.Contains("\nX8R8G8B8\n", console.ToString().Replace("\r", ""));
            Assert.NotNull(DemoForm.d3dd);
            // Letterboxing example: a form 1280 pixels wide gives a viewport 9 * 1280 / 16 = 720
            // high, in integer arithmetic.
            Assert.Equal(9 * form.Width / 16, DemoForm.vpHeight);
            // The bars are equal: a form 800 high gives (800 - 720) / 2 = 40 as the viewport's
            // top.
            Assert.Equal((form.Height - DemoForm.vpHeight) / 2, DemoForm.vp.Y);

            DemoImpl di = Start();
            Audio track = Get<Audio>(di, "biisi");
            double position = track.CurrentPosition;
            System.Threading.Thread.Sleep(50);
            Assert.True(track.CurrentPosition > position);
            Assert.True(form.Created);
        }

        [Fact]
        public void TheTimelineFollowsTheTrack()
        {
            DemoImpl di = Start();
            Audio track = Get<Audio>(di, "biisi");
            // Frames 0.3 s apart always pass the jitter's wait, so the model's clock moves on.
            float modelClock = di.demoTime;
            for (int i = 1; i <= 4; i++)
            {
                track.CurrentPosition = 3 + 0.3 * i;
                di.render(0);
            }
            Assert.True(di.demoTime > modelClock);
            Assert.Equal("Dither", FRender.texEf.Technique);
            Assert.Same(Get<RenderTarget>(di, "rt").tex, FRender.texEf.GetValue("tex"));

            // The model is drawn from 5 s on, turned by the jittered clock.
            Effect so = (Effect)Field(typeof(FRender), "so").GetValue(null);
            so.SetValue("worldViewProjection", null);
            track.CurrentPosition = 4.5;
            di.render(0);
            // It is still null at 4.5 s, so nothing set the model's matrix before 5 s.
            Assert.Null(so.GetValue("worldViewProjection"));
            track.CurrentPosition = 20;
            di.render(0);
            // The expected world matrix turns by demoTime radians about y and then scales by 70;
            // Matrix equality compares all sixteen fields.
            Matrix model = Matrix.RotationAxis(new Vector3(0, 1, 0), di.demoTime) * Matrix.Scaling(new Vector3(70, 70, 70));
            Assert.Equal(model * FRender.getViewProj(), so.GetValue("worldViewProjection"));
            // blendFactor must be the fractional part of lastTime * 8, e.g. 20.1 gives 160.8 and
            // so 0.8, checked to 4 decimals.
            float video = di.lastTime * 8;
            Assert.Equal(video - (float)Math.Floor(video), (float)FRender.texEf.GetValue("blendFactor"), 4);

            // A title is drawn only in its window: "World" from 18 s to 45 s, "Purify" from 60 s to 70 s.
            Field(typeof(DemoImpl), "txtWorld").SetValue(di, null);
            Field(typeof(DemoImpl), "txtPurify").SetValue(di, null);
            foreach (double quiet in new[] { 15, 50, 75 })
            {
                track.CurrentPosition = quiet;
                di.render(0);
            }
            foreach (double cue in new[] { 20, 65 })
            {
                track.CurrentPosition = cue;
                Assert.Throws<NullReferenceException>(() => di.render(0));
            }
        }

        [Fact]
        public void EscapeEndsTheDemo()
        {
            form.Show();
            MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            keyPress.Invoke(form, new object[] { new KeyPressEventArgs('a') });
            Assert.True(form.Created);
            // Character 27 is Escape; after it the form must no longer be created.
            keyPress.Invoke(form, new object[] { new KeyPressEventArgs((char)27) });
            Assert.False(form.Created);
        }

        [Fact]
        public void TheDemoEndsAfter160Seconds()
        {
            DemoImpl di = Start();
            // 160 s exactly keeps the form open and 160.1 s closes it, so the end is reached only
            // strictly past 160.
            form.render(160, di);
            Assert.True(form.Created);
            form.render(160.1f, di);
            Assert.False(form.Created);
        }

        [Fact]
        public void AMissingDataFileIsReportedAndClosesTheForm()
        {
            form.Show();
            string empty = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(empty);
            Directory.SetCurrentDirectory(empty);
            Form box = null;
            // The message box is modal and blocks init, so this WinForms timer, ticking on the
            // same thread inside the box's message loop, finds the first open form that is not the
            // demo's and closes it.
            Timer dismiss = new Timer { Interval = 100 };
            dismiss.Tick += (s, e) =>
            {
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                if (box != null)
                {
                    dismiss.Stop();
                    box.Close();
                }
            };
            dismiss.Start();
            new DemoImpl().init(form);
            dismiss.Dispose();
            Directory.Delete(empty);
            // The window that was closed must be a form type declared inside MessageBox, and the
            // error must also have closed the demo form.
            Assert.Equal(typeof(MessageBox), box.GetType().DeclaringType);
            Assert.False(form.Created);
        }

        [Fact]
        public void FloydSteinbergSquaresEachChannel()
        {
            Texture tex = new Texture(DemoForm.d3dd, 2, 1, 1, Usage.RenderTarget, Format.A8R8G8B8, Pool.Managed);
            tex.LockRectangle(0, LockFlags.None).Write(new byte[] { 128, 255, 0, 64, 1, 2, 3, 200 });
            tex.UnlockRectangle(0);
            FloydSteinberg.apply(tex);
            byte[] pixels = new byte[8];
            tex.LockRectangle(0, LockFlags.None).Read(pixels, 0, 8);
            // Each byte becomes v * v / 255 rounded down: 128 gives 16384 / 255 = 64.25, so 64;
            // 200 gives 156.86, so 156; 1, 2 and 3 all give 0.
            Assert.Equal(new byte[] { 64, 255, 0, 16, 0, 0, 0, 156 }, pixels);
        }

        [Fact]
        public void TitlesArePlacedInPixelsScaledByTheViewportWidth()
        {
            DemoForm.vp = new Viewport { Width = 1280, Height = 720 };
            Texture title = new Texture(DemoForm.d3dd, 256, 64, 1, Usage.RenderTarget, Format.A8R8G8B8, Pool.Managed);
            // draw: from the left and the top, 640 pixels wide at scale 1.
            title.draw(0.05f, 0.25f);
            // Scale is 1280 / 640 = 2, so the 256 x 64 texture spans 512 x 128: left 0.05 * 1280 =
            // 64 to 576, top 720 - 0.25 * 720 = 540, bottom 540 - 128 = 412, with y counting up.
            AssertQuad(new[] { 64f, 412, 64, 540, 576, 540, 576, 412 });
            Assert.Equal("text", FRender.texEf.Technique);
            // drawL: from the right and the top, 1000 pixels wide at scale 1.
            title.drawL(0.01f, 0.01f);
            // Scale 1280 / 1000 = 1.28 gives 327.68 x 81.92: right 1280 - 12.8 = 1267.2, left
            // 939.52, top 720 - 7.2 = 712.8, bottom 630.88.
            AssertQuad(new[] { 939.52f, 630.88f, 939.52f, 712.8f, 1267.2f, 712.8f, 1267.2f, 630.88f });
        }

        [Fact]
        public void TheVideoCrossFadesToTheNextFrameAndWraps()
        {
            VidPl video = new VidPl();
            Texture[] frames = Get<Texture[]>(video, "tex");
            video.render(3.25f);
            Assert.Same(frames[3], FRender.texEf.GetValue("tex"));
            Assert.Same(frames[4], FRender.texEf.GetValue("tex1"));
            Assert.Equal(0.25f, FRender.texEf.GetValue("blendFactor"));
            Assert.Equal("TexBlend", FRender.texEf.Technique);
            video.render(1268.5f);
            Assert.Same(frames[1268], FRender.texEf.GetValue("tex"));
            // Frame 1268 is the last, so its blend partner wraps to frame 0.
            Assert.Same(frames[0], FRender.texEf.GetValue("tex1"));
        }

        // Whether the n-th draw of a generator seeded with seed picks a sliding tile.
        static bool Slides(int seed, int n)
        {
            Random rnd = new Random(seed);
            bool slides = false;
            for (int i = 0; i < n; i++)
                slides = rnd.Next() % 10 < 5;
            return slides;
        }

        [Fact]
        public void GlitchTilesSlideByTheSawtooth()
        {
            // 40-pixel tiles: the last one is column 15 of row 8. At t = 1/16 the slide is 0.375 * 150.
            DemoForm.vp = new Viewport { Width = 640, Height = 360 };
            Texture layer = new Texture(DemoForm.d3dd, 640, 360, 1, Usage.RenderTarget, Format.A8R8G8B8, Pool.Default);
            for (int seed = 1; seed <= 6; seed++)
            {
                float column = Slides(seed, 16) ? 56.25f : 0, row = Slides(seed * seed, 9) ? 56.25f : 0;
                layer.drawFucked(0.0625f, seed);
                // drawFucked shifts only the two corners at x = 600 by the column slide; the tile
                // spans x 600 to 640 and y 320 to 360.
                AssertQuad(new[] { 640f, 360, 640, 320, 600, 320 + column, 600, 360 + column });
                layer.drawFuckedMore(0.0625f, seed);
                // drawFuckedMore also shifts the two corners first at y = 320 sideways by the row
                // slide, e.g. 640 + 56.25 = 696.25 when it slides.
                AssertQuad(new[] { 640f, 360, 640 + row, 320, 600 + row, 320 + column, 600, 360 + column });
            }
        }
    }
}
