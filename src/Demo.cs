/*
 * Runs the demo once the start dialog returns OK: it creates the window and its device,
 * initializes the scene content, and then renders on every loop pass until the window is
 * destroyed.
 */
using System;
using System.Windows.Forms;


namespace Demo
{

    class Demo
    {
        static void Main()
        {
            if (new DialogForm().ShowDialog() != DialogResult.OK)
                return;
            DemoForm form = new DemoForm();
            DemoImpl di = new DemoImpl();
            form.Show();
            form.renderLoading();
            di.init(form);// this does the main init
            int startTime = Environment.TickCount;
            while (form.Created)
            {
                // TickCount is in milliseconds, so 2500 ms elapsed gives 2.5 seconds.
                form.render(((Environment.TickCount - startTime) / 1000.0f), di);
                Application.DoEvents();
            }
        }
    }
}
