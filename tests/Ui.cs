using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BelviRo.Tests
{
    /// <summary>
    /// Runs a test on an STA thread of its own, in a working folder of its own, and drives controls as the mouse does.
    /// </summary>
    static class Ui
    {
        public static void run(Action body)
        {
            // Each test gets a new temporary folder as its current directory, so configs, images
            // and files made by touch never meet those of another test.
            string folder = Path.Combine(Path.GetTempPath(), "belviro-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    Directory.SetCurrentDirectory(folder);
                    body();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                finally
                {
                    // Disposes every open form so none is left for the next test.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        form.Dispose();
                    }
                }
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                // Rethrows on the test thread and keeps the original stack trace.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>Runs the message loop until the condition holds or the time is up; returns the condition.</summary>
        public static bool pumpUntil(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // DoEvents runs timers and posted messages. The condition is checked once more at the
            // end, so a late success still counts.
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        public static void pump(int milliseconds)
        {
            pumpUntil(() => false, milliseconds);
        }

        /// <summary>Raises a control's event through its protected On method, as Windows Forms does for the mouse.</summary>
        public static void raise(Control control, string eventName, EventArgs e)
        {
            // The method is looked up by the exact runtime type of e. When none matches, Invoke is
            // called on null and throws. Exceptions from handlers arrive wrapped in
            // TargetInvocationException.
            control.GetType().GetMethod("On" + eventName, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        public static MouseEventArgs mouse(Point location)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0);
        }

        public static T field<T>(object owner, string name)
        {
            // Only fields declared on the runtime type itself are found, not private fields of
            // base classes.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Writes a PNG image of one colour.</summary>
        public static string image(string path, Color color, int width = 64, int height = 64)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(color);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            return Path.GetFullPath(path);
        }
    }
}
