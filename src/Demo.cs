using System;
using System.Windows.Forms;


namespace Demo
{

    class Demo
    {
        /// <summary>
        /// The main loop renders once per pass and pumps messages. It exits once the form is closed
        /// and destroyed.
        /// </summary>
        static void Main()
        {
            if (new DialogForm().ShowDialog() != DialogResult.OK)
                return;
            DemoForm fp1 = new DemoForm();
            DemoImpl di = new DemoImpl();
            fp1.Show();
            fp1.renderLoading();
            di.init(fp1);// this does the main init
            int srtTime = Environment.TickCount;
            while (fp1.Created)
            {
                // Time is seconds since init finished, so loading time is excluded.
                fp1.render(((Environment.TickCount - srtTime) / 1000.0f), di);
                Application.DoEvents();
            }
        }
    }
}
