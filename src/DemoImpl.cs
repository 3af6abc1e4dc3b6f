/*
 * Plays a timed demo synchronised to a music track. init loads the mesh, textures and song,
 * creates three render targets and starts playback, so it must run before render. Each frame,
 * render draws the rotating mesh into rt0 and the timed text overlays into rt1. It then composites
 * video and both targets into rt, and draws rt to the screen through the Dither effect. All timing
 * is read from the song position.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.AudioVideoPlayback;

namespace Demo {
	class DemoImpl {
		Mesh meshF;
		Mesh meshWorld;
		Audio biisi;
		Viewport rbViewport;

		VidPl vid;

		Texture noise;

		Texture txt2009;
		Texture txtBrave;
		Texture txtBurn;
		Texture txtFlo;
		Texture txtHth;
		Texture txtMake;
		Texture txtMust;
		Texture txtNosfe;
		Texture txtOutline;
		Texture txtPurify;
		Texture txtWorld;
		Texture txtThe;

		RenderTarget rt;
		RenderTarget rt0;
		RenderTarget rt1;

		/// <summary>
		/// Rotation angle passed to renderDemo; it advances in random bursts rather than
		/// continuously.
		/// </summary>
		public float demoTime=0;
		public float paskaAika=0;
		public float lastTime=0;

		void getMeshData(Mesh mesh) {
		}

		/// <summary>
		/// Seeds the per-frame Random in render and is also passed to the distortion draws, so the
		/// distortion pattern changes whenever the seed is replaced.
		/// </summary>
		public int seedi=232123;
		Random rndEf = new Random();

		public Texture generateNoise(int size) {
			Bitmap buffer = new Bitmap(size,size);
			Random rnd = new Random();
			int x, y;
			for (x=0;x<size;x++)
				for (y=0;y<size;y++) {
					buffer.SetPixel(y, x, Color.FromArgb(65535 & rnd.Next()));
				}
			buffer.Dispose();
			return TextureLoader.FromFile(DemoForm.d3dd, "data/paska.png");
		}

		/// <summary>
		/// Covers the whole DemoForm viewport size with the full 0 to 1 depth range.
		/// </summary>
		public void makeViewport() {
			rbViewport = new Viewport();
			rbViewport.X = 0;
			rbViewport.Y = 0;
			rbViewport.MinZ = 0;
			rbViewport.MaxZ = 1;
			rbViewport.Width = DemoForm.vpWidth;
			rbViewport.Height = DemoForm.vpHeight;
		}
		public void init(DemoForm d) {
			try {
				meshF = Mesh.FromFile("data/f.x", MeshFlags.Dynamic | MeshFlags.SystemMemory, DemoForm.d3dd);
				txt2009 = TextureLoader.FromFile(DemoForm.d3dd, "data/2009.png");
				txtBrave = TextureLoader.FromFile(DemoForm.d3dd, "data/brave.png");
				txtBurn = TextureLoader.FromFile(DemoForm.d3dd, "data/burn.png");
				txtFlo = TextureLoader.FromFile(DemoForm.d3dd, "data/flo.png");
				txtHth = TextureLoader.FromFile(DemoForm.d3dd, "data/hth.png");
				txtMake = TextureLoader.FromFile(DemoForm.d3dd, "data/make.png");
				txtMust = TextureLoader.FromFile(DemoForm.d3dd, "data/must.png");
				txtNosfe = TextureLoader.FromFile(DemoForm.d3dd, "data/nosfe.png");
				txtOutline = TextureLoader.FromFile(DemoForm.d3dd, "data/outline.png");
				txtPurify = TextureLoader.FromFile(DemoForm.d3dd, "data/purify.png");
				txtWorld = TextureLoader.FromFile(DemoForm.d3dd, "data/world.png");
				txtThe = TextureLoader.FromFile(DemoForm.d3dd, "data/the.png");
			}
			catch (DirectXException e) {
				MessageBox.Show("FUCK when loading resources. DirectX Says: \"" + e.ErrorString+"\" and that \""+e.Message+"\", what the hell that even means. ");
				d.Close();
				return;
			}
			noise = generateNoise(512);
			vid = new VidPl();

			rt = new RenderTarget();
			rt0 = new RenderTarget();
			rt1 = new RenderTarget();

			biisi = Audio.FromFile("data/biisi.mp3");
			// Normals are computed after loading so the mesh has them for lit rendering.
			meshF.ComputeNormals();
			biisi.Play();
		}
		public float sin(float a) { return (float)Math.Sin(a); }
		public float cos(float a) { return (float)Math.Cos(a); }

		/// <summary>
		/// Uses a fixed camera and target, and turns the mesh about the Y axis by time radians; the
		/// uniform scale of 70 makes the order of rotation and scaling irrelevant.
		/// </summary>
		public void renderDemo(float time) {
			FRender.cam.X = 0;
			FRender.cam.Z = 10;
			FRender.cam.Y = 10;
			FRender.targ.X = 13;
			FRender.targ.Y = -10;
			FRender.render(meshF, Matrix.RotationAxis(new Vector3(0, 1, 0), time) * Matrix.Scaling(new Vector3(70, 70, 70)));
		}

		public void render(float time) {
			// The time argument is replaced by the audio position, keeping visuals locked to the
			// song.
			time = (float)biisi.CurrentPosition;

			float deltaTime = time - lastTime;
			lastTime = time;
			paskaAika += deltaTime;
			// Because the Random is rebuilt from the same seed each frame, the threshold stays
			// fixed until the seed changes. For example, a draw of 0.4 gives a threshold of 0.1 s;
			// once 0.1 s has accumulated, demoTime jumps by up to 0.5 rad and a new seed is drawn.
			Random r = new Random(seedi);
			if(paskaAika>(float)r.NextDouble()*0.25f) {
				seedi = r.Next();
				demoTime += (float)r.NextDouble()*0.5f;
				paskaAika = 0;
			}
			DemoForm.d3dd.RenderState.AlphaBlendEnable = false;
			rt0.begin();
			// Cleared with zero alpha so only the mesh shows when this target is composited.
			DemoForm.d3dd.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.FromArgb(0, 0, 0, 0), 1f, 0);
			if (time > 5 && time < 45) {
				renderDemo(demoTime);
			}
			rt0.end();

			rt1.begin();
			DemoForm.d3dd.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.FromArgb(0, 0, 0, 0), 1f, 0);
			// Lines appear one by one, 8 s apart, each 0.2 lower than the previous one.
			if (time > 10 && time < 45)
				FRender.draw(txtThe, 0.05f, 0.05f);
			if (time > 18 && time < 45)
				FRender.draw(txtWorld, 0.05f, 0.05f + 0.2f);
			if (time > 26 && time < 45)
				FRender.draw(txtMust, 0.05f, 0.05f + 0.4f);
			if (time > 34 && time < 45)
				FRender.draw(txtBurn, 0.05f, 0.05f + 0.6f);
			if (time > 60 && time < 70)
				FRender.drawL(txtPurify, 0.01f, 0.01f);
			if (time > 90 && time < 100)
				FRender.drawL(txtMake, 0.01f, 0.01f);
			if (time > 110 && time < 120)
				FRender.drawL(txtBrave, 0.01f, 0.01f);
			if (time > 150 && time < 160) {
				FRender.drawL(txtFlo, 0.01f, 0.01f + 0.2f);
				FRender.drawL(txtOutline, 0.01f, 0.01f + 0.4f);
				FRender.drawL(txt2009, 0.01f, 0.6f);
				FRender.draw(txtHth, 0.01f, 0f);
				FRender.draw(txtNosfe, 0.01f, 0.2f);
			}
			rt1.end();

			rt.begin();
			DemoForm.d3dd.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1f, 0);

			// Video is drawn first so that both targets are layered over it.
			vid.render(time*8);
			if (time > 5 && time < 45)
				FRender.drawFucked(rt0.tex, time, seedi);
			FRender.drawFuckedMore(rt1.tex, time, seedi);
			rt.end();


			DemoForm.d3dd.BeginScene();
			FRender.texEf.SetValue("tex1", noise);
			FRender.texEf.SetValue("ditherF", 0.5f);
			FRender.texEf.SetValue("thre", 0.5f);
			// Noise scrolls horizontally with time and jumps vertically at random each frame,
			// animating the dither pattern.
			FRender.texEf.SetValue("nOfsX", time * 3);
			FRender.texEf.SetValue("nOfsY", (float)rndEf.NextDouble());
			FRender.draw(rt.tex, 0, 0, DemoForm.vpWidth, DemoForm.vpHeight, "Dither");
			DemoForm.d3dd.EndScene();
		}
	}
}
