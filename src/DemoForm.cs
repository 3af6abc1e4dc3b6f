/*
 * Builds the 800x600 demo window, prints adapter details to the console and creates one fullscreen
 * Direct3D device, stored in a static field. Each frame, render sets a 16:9 band viewport, sets
 * depth and cull states, clears, hands drawing to DemoImpl.render and presents. FRender, VidPl and
 * RenderTarget read the static d3dd and vp fields. The constructor runs init, so the order is:
 * construct, renderLoading, then render on every frame. Pressing Escape or passing 160 seconds
 * closes the window, which ends the loop in Main.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Linq;
using Microsoft.DirectX.Direct3D;


namespace Demo
{
    class DemoForm : Form
    {
        /// <summary>
        /// Holds the single device for all drawing. It stays null until init finds a supported
        /// combination, and later matches never replace it.
        /// </summary>
        public static Device d3dd = null;
        /// <summary>
        /// Holds the viewport last built by init or render. vpWidth and vpHeight read it, so
        /// helpers see the band size of the current frame.
        /// </summary>
        public static Viewport vp;
        public static int vpWidth { get { return vp.Width; } }
        public static int vpHeight { get { return vp.Height; } }

        public DemoForm()
        {
            Text = "F:";
            // init takes the back-buffer size from ClientSize, so this must be set before init
            // runs.
            this.ClientSize = new System.Drawing.Size(800, 600);
            // Creates the device inside the constructor, so it exists by the time Main calls
            // renderLoading.
            init();
            // KeyPreview lets the form receive key presses before any child control sees them.
            this.KeyPreview = true;
            this.KeyPress += new KeyPressEventHandler(keyPressed);
        }

        private void keyPressed(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                kill();
            }
        }

        public void kill()
        {
            // Closing destroys the window, so form.Created turns false and the loop in Main stops.
            Close();
        }
        // Initialize-Function
        public void init()
        {
            // This first pass only prints each adapter's details and display modes. It has no
            // effect on which device is chosen.
            foreach (AdapterInformation adapterInfo in Manager.Adapters)
            {
                if (adapterInfo.Equals(Manager.Adapters.Default))
                    Console.WriteLine("This is the default adapter\n");
                AdapterDetails currentAdapter = adapterInfo.Information;
                Console.WriteLine(currentAdapter.ToString() + "\n\nDisplay Modes:\n");


                foreach (DisplayMode dm in adapterInfo.SupportedDisplayModes)
                {
                    Console.WriteLine("{0}x{1} : {2} @ {3} Hz", dm.Width, dm.Height,
                    dm.Format, dm.RefreshRate);
                }


                Console.WriteLine("\nCurrent Display Mode: {0}x{1} : {2} @ {3} Hz",
                adapterInfo.CurrentDisplayMode.Width,
                adapterInfo.CurrentDisplayMode.Height,
                adapterInfo.CurrentDisplayMode.Format,
                adapterInfo.CurrentDisplayMode.RefreshRate);


                Console.WriteLine("\n\n");
            }

            // Search order is hardware, then software, then reference, each with the four formats
            // in the listed order. The earliest supported combination wins.
            DeviceType[] typesToCheck = { DeviceType.Hardware, DeviceType.Software, DeviceType.Reference };
            Format[] formatsToCheck = { Format.X8R8G8B8, Format.R5G6B5, Format.A1R5G5B5, Format.X1R5G5B5 };
            bool[] vsyncToCheck = { false };

            // First, enumerate all devices...
            foreach (AdapterInformation adapterInfo in Manager.Adapters)
            {
                // Get all of the formats supported by the adapters
                // connected to the system.
                ArrayList availableFormats = new ArrayList();
                // Collects each distinct format from the adapter's display modes.
                // ArrayList.Contains uses Equals, so the boxed enum values compare by value.
                foreach (DisplayMode displayMode in adapterInfo.SupportedDisplayModes)
                    if (!availableFormats.Contains(displayMode.Format))
                        availableFormats.Add(displayMode.Format);
                // For this adapter, go through each device type ...
                foreach (DeviceType d in typesToCheck)
                {
                    // Now placing the formats in the list...
                    foreach (Format backFormat in availableFormats)
                    {
                        // And finally go through each possible format
                        foreach (Format adapterFormat in formatsToCheck)
                        {
                            // Enumerate our possible different formats for the adapter...
                            foreach (bool v in vsyncToCheck)
                            {
                                // Checks each adapter, device type, back format and adapter format
                                // combination for fullscreen, as the device is made. The first one
                                // that passes both depth checks creates the device, and every later
                                // match is skipped because d3dd is no longer null.
                                if (!Manager.CheckDeviceType(adapterInfo.Adapter,
                                 d, backFormat, adapterFormat, v))
                                    // this combination is not supported
                                    continue;
                                // Next, enumerate the possible depth formats.
                                DepthFormat[] depthFormats =
                                 {
					DepthFormat.D16,
					DepthFormat.D15S1,
					DepthFormat.D24X8,
					DepthFormat.D24S8,
					DepthFormat.D24X4S4,
					DepthFormat.D32
				     };
                                // Capabilities ok...
                                foreach (DepthFormat df in depthFormats)
                                {
                                    if (Manager.CheckDeviceFormat(adapterInfo.Adapter,
                                     d, backFormat, Usage.DepthStencil, ResourceType.Surface, df)
                                     == false)
                                        continue;
                                    // backFormat goes in the adapter-format slot of both
                                    // CheckDeviceType and this call, while adapterFormat becomes
                                    // the back-buffer format that the depth format must pair with.
                                    if (!Manager.CheckDepthStencilMatch(adapterInfo.Adapter,
                                     d, backFormat, adapterFormat, df))
                                        // This format can't be used.
                                        continue;
                                    if (d3dd == null)
                                    {
                                        PresentParameters pp =
                                         new PresentParameters();
                                        pp.Windowed = false;
                                        pp.SwapEffect = SwapEffect.Discard;
                                        // Direct3D creates the depth buffer in this format, and
                                        // render clears it every frame through ClearFlags.ZBuffer.
                                        pp.AutoDepthStencilFormat = df;
                                        pp.BackBufferFormat = adapterFormat;
                                        Console.WriteLine(adapterFormat.ToString());
                                        pp.EnableAutoDepthStencil = true;
                                        // Uses the 800x600 client size. In fullscreen this must be
                                        // a display mode the adapter offers, or device creation
                                        // fails.
                                        pp.BackBufferWidth = ClientSize.Width;
                                        pp.BackBufferHeight = ClientSize.Height;
                                        // Successfully found a device to create...
                                        d3dd = new Device(adapterInfo.Adapter, d, this,
                                         CreateFlags.SoftwareVertexProcessing, pp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // default viewport, reinitialize after display mode change
            vp = new Viewport();
            // Width and Height are the outer form size. The height is replaced by the 16:9 value
            // two lines below.
            vp.Width = Width;
            vp.Height = Height;
            vp.MinZ = 0.0f;
            vp.MaxZ = 1.0f;
            // With a Width of 800 this gives 450, and with a Height of 600 the next lines centre
            // the band at Y = 75.
            vp.Height = (9 * Width) / 16;
            vp.X = 0;
            vp.Y = (Height - vp.Height) / 2;
            AdapterInformation ada = Manager.Adapters.Default;
            Caps caps = Manager.GetDeviceCaps(ada.Adapter, DeviceType.Hardware);
        }
        public void renderLoading()
        {
            // Clears only the colour target to blue and presents right away, so a blank frame
            // shows while di.init loads. It needs the device created by init.
            d3dd.Clear(ClearFlags.Target, System.Drawing.Color.Blue, 1.0f, 0);
            d3dd.Present();
        }
        // Render-Function
        public void render(float time, DemoImpl di)
        {
            // Ends the demo after 160 seconds. Close destroys the window at once, so nothing more is
            // drawn on it.
            if (time > 160)
            {
                Close();
                return;
            }
            if (d3dd == null)
                return;
            // setup init for rendering
            FRender.init();
            // Rebuilds the viewport every frame from the current form size, so the band follows a
            // resize on the next frame.
            vp = new Viewport();
            vp.Width = Width;
            vp.Height = Height;
            vp.MinZ = 0.0f;
            vp.MaxZ = 1.0f;
            vp.X = 0;
            vp.Y = 0;
            d3dd.Viewport = vp;
            vp.Height = (9 * Width) / 16;
            vp.Y = (Height - vp.Height) / 2;
            // This second assignment replaces the full-window one. Clear with no rectangles fills
            // the current viewport, so the blue and the depth reset cover only the band.
            d3dd.Viewport = vp;
            // end of setup-init
            d3dd.RenderState.ZBufferEnable = true;
            d3dd.RenderState.ZBufferWriteEnable = true;
            // With Less, a pixel is kept only if it is nearer than the stored depth. The buffer
            // starts each frame at 1.0 from the Clear below.
            d3dd.RenderState.ZBufferFunction = Compare.Less;
            // Drops triangles wound counterclockwise on screen. This also undoes the Cull.None
            // that FRender's tile effects leave set.
            d3dd.RenderState.CullMode = Cull.CounterClockwise;
            d3dd.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Blue, 1.0f, 0);
            di.render(time);
            d3dd.Present();
        }
    }
}
