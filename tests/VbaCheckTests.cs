using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CadSign.Tests
{
    // One class: xunit runs classes in parallel, and Mono's Windows Forms wants one thread.
    public class VbaCheckTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShowsPromptAndLinkByFlag(bool linkVisible)
        {
            VbaCheck dialog = new VbaCheck("未检测到 VBA", "link", linkVisible);
            bool shownLink = false;
            Control focused = null;
            Show(dialog, () =>
            {
                // Read while shown, because a child's Visible reports false once its form is
                // hidden.
                shownLink = Field<LinkLabel>(dialog, "lnkVbaDownload").Visible;
                focused = dialog.ActiveControl;
            });

            Assert.Equal("未检测到 VBA", Field<Label>(dialog, "labPrompt").Text);
            Assert.Equal(linkVisible, shownLink);
            // With no link, focus falls to the close button.
            Assert.Same(linkVisible ? (Control)Field<LinkLabel>(dialog, "lnkVbaDownload") : Field<Button>(dialog, "btnClose"), focused);
        }

        [Fact]
        public void ExitButtonAndEscCloseWithCancel()
        {
            VbaCheck dialog = new VbaCheck("prompt", "link", true);
            Assert.Equal(DialogResult.Cancel, Show(dialog, () => Field<Button>(dialog, "btnClose").PerformClick()));

            dialog = new VbaCheck("prompt", "link", true);
            Assert.Equal(DialogResult.Cancel, Show(dialog, () => Call(dialog, "ProcessDialogKey", Keys.Escape)));
        }

        [Fact]
        public void CloseIconSwapsImageUnderPointerAndCloses()
        {
            VbaCheck dialog = new VbaCheck("prompt", "link", true);
            Label icon = Field<Label>(dialog, "labCloseIcon");
            Color normal = Color.Empty;
            Color hover = Color.Empty;
            Color left = Color.Empty;
            DialogResult result = Show(dialog, () =>
            {
                normal = ((Bitmap)icon.Image).GetPixel(0, 0);
                Call(icon, "OnMouseEnter", EventArgs.Empty);
                hover = ((Bitmap)icon.Image).GetPixel(0, 0);
                Call(icon, "OnMouseLeave", EventArgs.Empty);
                left = ((Bitmap)icon.Image).GetPixel(0, 0);
                Click(icon, 10, 10);
            });

            Assert.NotEqual(normal, hover);
            Assert.Equal(normal, left);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void LinkClickStartsLinkOnceAndCloses()
        {
            string log = Path.GetTempFileName();
            string script = log + ".sh";
            // GetTempFileName leaves log empty, so its length stays 0 until the script runs.
            File.WriteAllText(script, "#!/bin/sh\necho started >> " + log + "\n");
            // The link target is started directly, so the script needs the execute bit.
            Process.Start("chmod", "+x " + script).WaitForExit();
            VbaCheck dialog = new VbaCheck("prompt", script, true);
            DialogResult result = Show(dialog, () => Click(Field<LinkLabel>(dialog, "lnkVbaDownload"), 10, 7));
            // Waits up to 100 × 100 ms = 10 s for the first start; the extra second then lets a
            // duplicate start show up as a second line.
            for (int i = 0; i < 100 && new FileInfo(log).Length == 0; i++)
            {
                System.Threading.Thread.Sleep(100);
            }

            System.Threading.Thread.Sleep(1000);
            Assert.Single(File.ReadAllLines(log));
            Assert.Equal(DialogResult.Cancel, result);
            File.Delete(log);
            File.Delete(script);
        }

        /// <summary>
        /// Shows the dialog as the host program does and runs act once it is up and has its first focus;
        /// a dialog that act leaves open is ended with DialogResult.Abort.
        /// </summary>
        private static DialogResult Show(VbaCheck dialog, Action act)
        {
            Exception error = null;
            bool closing = false;
            Timer timer = new Timer();
            timer.Interval = 500;
            timer.Tick += (sender, e) =>
            {
                // Stopped first so act runs only once, even if it pumps messages.
                timer.Stop();
                try
                {
                    act();
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                // If act already closed the dialog, its result stands; otherwise Abort ends
                // ShowDialog so a test never hangs.
                if (!closing && dialog.DialogResult == DialogResult.None)
                {
                    dialog.DialogResult = DialogResult.Abort;
                }
            };
            dialog.FormClosing += (sender, e) => closing = true;
            // Starting on Shown and waiting 500 ms lets the dialog take its first focus before act
            // runs.
            dialog.Shown += (sender, e) => timer.Start();
            DialogResult result = dialog.ShowDialog();
            timer.Dispose();
            // Rethrown only after ShowDialog returns, so a failure inside act reaches the test.
            if (error != null)
            {
                throw error;
            }

            return result;
        }

        /// <summary>
        /// A left click at (x, y) through the control's own window messages.
        /// </summary>
        private static void Click(Control control, int x, int y)
        {
            // The low word holds x and the high word y, so both must stay below 65536.
            IntPtr point = (IntPtr)((y << 16) | x);
            // 0x0201 and 0x0202 are left button down and up; wParam 1 marks the left button as
            // held during the down.
            Call(control, "WndProc", Message.Create(control.Handle, 0x0201, (IntPtr)1, point));
            Call(control, "WndProc", Message.Create(control.Handle, 0x0202, IntPtr.Zero, point));
        }

        private static T Field<T>(VbaCheck dialog, string name)
        {
            return (T)typeof(VbaCheck).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
        }

        private static void Call(object target, string name, object argument)
        {
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { argument });
        }
    }
}
